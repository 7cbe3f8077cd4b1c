using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	#region Summary
	///	<summary>
	///		Provides interaction support to QuickBooks for vendor (payee) list.
	///	</summary>
	#endregion
	/// <summary>Class providing data provider services to QuickBooks for vendor list</summary>
	public class QBVendorDP : QuickBooksDP
	{
		#region Constructor
		/// <summary>Default constructor</summary>
		public QBVendorDP( )
		{
		}

		/// <summary>Overloaded constructor</summary>
		/// <param name="InitDP"></param>
		public QBVendorDP( Boolean InitDP ) : base( InitDP )
		{
		}
		#endregion
		
		#region IQBDataProviderBase implementation

		#region Insert
		/// <summary>
		/// Creates a Vendor in QuickBooks 
		/// </summary>
		/// <param name="obj">Vendor object to create.</param>
		/// <returns>True if successful, false otherwise.</returns>
		public override Boolean Insert( AcctObj.AcctObj obj )
		{
			Boolean bRes = true;
			AcctObj.Vendor vendor = obj as AcctObj.Vendor;

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
	
			IMsgSetRequest reqSet = sessMgr.GetLatestMsgSetRequest();
			IVendorAdd reqAdd = reqSet.AppendVendorAddRq();
                      
			// Set name 
			reqAdd.Name.SetValue( vendor.Name );
      // The vendor name is written three times, as Name, CompanyName and the first address line.
      // The caller's address lines therefore move down one slot: Addr.Addr1 goes to Addr2 and
      // Addr.Addr2 goes to Addr3.
      reqAdd.CompanyName.SetValue( vendor.Name );
      reqAdd.VendorAddress.Addr1.SetValue( vendor.Name );
			reqAdd.AccountNumber.SetValue( vendor.AccountNumber );
			reqAdd.Phone.SetValue( vendor.Phone );
			reqAdd.VendorAddress.Addr2.SetValue( vendor.Addr.Addr1 ); 

			// Addr3 is only sent when there is a second street line. An empty value leaves the
			// element out of the request.
			if ( "" != vendor.Addr.Addr2 ) 
				reqAdd.VendorAddress.Addr3.SetValue( vendor.Addr.Addr2 );

			reqAdd.VendorAddress.City.SetValue( vendor.Addr.City );
			reqAdd.VendorAddress.State.SetValue( vendor.Addr.State );
			reqAdd.VendorAddress.PostalCode.SetValue( vendor.Addr.Zip );

			// Notes are only sent when non-empty, so an empty note never reaches QuickBooks.
			if ( String.Empty != vendor.Notes)
				reqAdd.Notes.SetValue( vendor.Notes );

			IMsgSetResponse respSet = sessMgr.m_SessionManager.DoRequests(reqSet);

			// The message set holds this single request, so its response is always at index 0.
			IResponse response = respSet.ResponseList.GetAt(0);
			int nStatus = response.StatusCode;

			// A status code of 0 is success. Any other code is copied into ErrorMsg and the log,
			// and the method returns false.
			if (nStatus != 0 )
			{
				ErrorMsg = String.Format("{0}", response.StatusMessage);
				ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);

				bRes = false;
			}

			return bRes;
		}
		#endregion 
		
		#region Update
    /// <summary>
    /// Updates vendor information in quickbooks
    /// </summary>
    /// <param name="obj">Vendor object to update.</param>
    /// <returns>True if successful, false otherwise.</returns>
		public override Boolean Update( AcctObj.AcctObj obj )
		{
			Boolean bRes = true;
			AcctObj.Vendor vendor = obj as AcctObj.Vendor;
			string sListID, sEditSeq;
            
			// The lookup supplies the ListID and EditSequence that the modify request must carry.
			// QuickBooks rejects a modify whose EditSequence no longer matches the stored record.
			if(!GetID( vendor, out sListID, out sEditSeq ))
			{
				// An unknown vendor fails here before any request is sent. This method never
				// creates a missing vendor.
				ErrorMsg = "Vendor does not exist in QuickBooks";
				return false;
			}

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
	
			IMsgSetRequest reqSet = sessMgr.GetLatestMsgSetRequest();
			IVendorMod reqMod = reqSet.AppendVendorModRq();
      
			// Set name 
			reqMod.ListID.SetValue( sListID );
			reqMod.EditSequence.SetValue( sEditSeq );
			reqMod.Name.SetValue( vendor.Name );
		    reqMod.CompanyName.SetValue( vendor.Name );
			// This uses the same layout as Insert: the name goes in address line 1, and the
			// caller's lines shift down one.
			reqMod.VendorAddress.Addr1.SetValue( vendor.Name );
            reqMod.AccountNumber.SetValue( vendor.AccountNumber );
			reqMod.Phone.SetValue( vendor.Phone );
			reqMod.VendorAddress.Addr2.SetValue( vendor.Addr.Addr1 ); 

			// Addr3 is left out when Addr2 is empty, so whatever Addr3 already holds in QuickBooks
			// is not cleared by this update.
			if ( "" != vendor.Addr.Addr2 ) 
				reqMod.VendorAddress.Addr3.SetValue( vendor.Addr.Addr2 );

			reqMod.VendorAddress.City.SetValue( vendor.Addr.City );
			reqMod.VendorAddress.State.SetValue( vendor.Addr.State );
			reqMod.VendorAddress.PostalCode.SetValue( vendor.Addr.Zip );

			// Notes are left out when empty, so existing notes are not cleared either.
			if ( String.Empty != vendor.Notes)
				reqMod.Notes.SetValue( vendor.Notes );

			IMsgSetResponse respSet = sessMgr.m_SessionManager.DoRequests(reqSet);

			IResponse response = respSet.ResponseList.GetAt(0);
			int nStatus = response.StatusCode;
	
			if (nStatus != 0 )
			{
				ErrorMsg = String.Format("{0}", response.StatusMessage);
				ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);

				bRes = false;
			}

			return bRes;
		}
        #endregion
        

		/// <summary>
		/// Determines whether a vendor is a valid qb entity by searching for
		/// the vendor name first in the vendor list, and then in customer list.
		/// </summary>
		/// <param name="vend">Vendor or payee name.</param>
		/// <returns>True if exists.</returns>
		public Boolean Exists( AcctObj.Vendor vend )
		{
			return Exists( vend, true );
		}

		/// <summary>
		/// Returns the QB ID of the payer.
		/// </summary>
		/// <param name="vend">Vendor whose ID we want.</param>
		/// <param name="sListID">ID to return.</param>
		/// <param name="sEditSeq">Edit seq to return (useful for updates).</param>
		/// <returns>True if the vendor was found.</returns>
		protected Boolean GetID( AcctObj.Vendor vend, out String sListID, out String sEditSeq )
		{
			Boolean bFound = false;
			sListID = "";
			sEditSeq = "";

			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			IMsgSetRequest reqSet = sessMgr.GetLatestMsgSetRequest();
			IVendorQuery reqQuery = reqSet.AppendVendorQueryRq();

			// Specify query filter.
			String sName = vend.Name;
			// FullName takes priority over Name whenever it is non-empty.
			if ( "" != vend.FullName)
				sName = vend.FullName;
			reqQuery.ORVendorListQuery.FullNameList.Add( sName );


			IMsgSetResponse respSet = sessMgr.m_SessionManager.DoRequests(reqSet);
      
			IResponse response = respSet.ResponseList.GetAt(0);

			int nStatus = response.StatusCode;
	    
			// Any non-zero status, including a name with no match, gives false with empty IDs.
			// ErrorMsg is not set on this path.
			if (nStatus == 0)
			{
				IVendorRetList list = response.Detail as IVendorRetList;
				// Only the first returned vendor is used.
				IVendorRet vendorRet = list.GetAt( 0 );
		
				sListID = vendorRet.ListID.GetValue();
				sEditSeq = vendorRet.EditSequence.GetValue();

				bFound = true;
			}

			return bFound;
		}

		/// <summary>Determines whether a vendor is a valid QB entity.</summary>
		/// <param name="vend">Vendor to check.</param>
		/// <param name="bCheckCustomers">Flag indicating whether we want to look for the vendor in the customer list, or only in the vendor list.</param>
		/// <returns>Boolean saying whether the vendor is valid.</returns>
		public Boolean Exists( AcctObj.Vendor vend, Boolean bCheckCustomers )
		{
			Boolean bFound = false;
			
			String sListID;
			String sEditSeq;

			// Check if vendor exists in the vendor list.
			if ( GetID( vend, out sListID, out sEditSeq ))
				bFound = true;

			// If vendor wasn't found in the vendor list,
			// check the customer list for the vendor.
			else if ( bCheckCustomers )
			{
				// The customer lookup copies FullName and Name, so a vendor with only Name set is
				// searched by that name.
				QBCustomerDP dpCust = new QBCustomerDP();
				AcctObj.Customer cust = new AcctObj.Customer();
				cust.FullName = vend.FullName;
				cust.Name = vend.Name;

				// The second argument is false here, so this customer lookup passes false in turn.
				if ( dpCust.Exists( cust, false ))
					bFound = true;
			}

			return bFound;
		}

		/// <summary>Retrieves all active vendors.</summary>
		/// <returns>Collection of Vendor objects.</returns>
		public override ArrayList SelectAll()
		{
			// The fixed start date acts as "from the beginning" so the range covers every modified
			// date up to now.
			System.DateTime dtStart = System.DateTime.Parse("1/1/1985");
			System.DateTime dtEnd = System.DateTime.Now;

			// Only active vendors are returned, which matches the summary.
			return this.SelectByModTime( dtStart, dtEnd, true );

		}

		/// <summary>
    /// Retrieves all vendor records from QuickBooks according to the supplied
		/// filter.
    /// </summary>
    /// <param name="dtStart">Beginning of modified time interval.</param>
    /// <param name="dtEnd">End of modified time interval.</param>
		/// <param name="bActiveOnly">Indicates whether non-active records should be included in the resultant dataset.</param>
    /// <returns>Collection of Vendor objects.</returns>
    public override ArrayList SelectByModTime( System.DateTime dtStart, System.DateTime dtEnd, Boolean bActiveOnly )
		{
			ArrayList list = new ArrayList();

			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			IMsgSetRequest reqSet = sessMgr.GetLatestMsgSetRequest();
			IVendorQuery reqQuery = reqSet.AppendVendorQueryRq();

			// Specify query filter.
			reqQuery.ORVendorListQuery.VendorListFilter.FromModifiedDate.SetValue( dtStart, false );
			reqQuery.ORVendorListQuery.VendorListFilter.ToModifiedDate.SetValue( dtEnd, false );
			// ActiveStatus chooses between active-only and all vendors. The modified-date range
			// applies in both cases.
			if ( bActiveOnly )
				reqQuery.ORVendorListQuery.VendorListFilter.ActiveStatus.SetValue( ENActiveStatus.asActiveOnly );
			else
				reqQuery.ORVendorListQuery.VendorListFilter.ActiveStatus.SetValue( ENActiveStatus.asAll );

			IMsgSetResponse respSet = sessMgr.m_SessionManager.DoRequests(reqSet);
      
			IResponse response = respSet.ResponseList.GetAt(0);

			int nStatus = response.StatusCode;
	    
			// On failure the list comes back empty, the same as a range with no vendors. Only
			// ErrorMsg tells the two apart.
			if (nStatus != 0)
			{
				ErrorMsg = String.Format("{0}", response.StatusMessage);
				ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);

				return list;
			}

			else
			{
				IVendorRetList vendList = response.Detail as IVendorRetList;

				// Records keep the order QuickBooks returns them, and each one is converted by
				// ParseVendor.
				for ( int i = 0; i < vendList.Count; i++ )
				{
					IVendorRet vendorRet = vendList.GetAt( i );

					list.Add( ParseVendor( vendorRet ));
				}
			}

			return list; 
		}


		/// <summary>
		/// Looks up vendor's QB ID.
		/// </summary>
		/// <param name="obj">Vendor to look up.</param>
		/// <param name="sListID">Vendor's QB ID.</param>
		/// <param name="sEditSeq">Vendor's last edit sequence</param>
		/// <returns>True if the vendor was found.</returns>
		public override bool GetID(AcctObj.AcctObj obj, out String sListID, out String sEditSeq )
		{
			AcctObj.Vendor vendor = (AcctObj.Vendor) obj;

			return GetID( vendor, out sListID, out sEditSeq );
		}

		/// <summary>Selects vendor with the given QB ID from QuickBooks.</summary>
		/// <param name="sID">List ID to look up vendors by.</param>
		/// <returns>Vendor object to whom the QB ID refers.</returns>
		public override AcctObj.AcctObj Select( String sID )
		{
			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			IMsgSetRequest reqSet = sessMgr.GetLatestMsgSetRequest();
			IVendorQuery reqQuery = reqSet.AppendVendorQueryRq();

			// Specify query filter.
			reqQuery.ORVendorListQuery.ListIDList.Add( sID );
      

			IMsgSetResponse respSet = sessMgr.m_SessionManager.DoRequests(reqSet);

			IResponse response = respSet.ResponseList.GetAt(0);
			int nStatus = response.StatusCode;
	    
			// Failure returns null, with the reason in ErrorMsg.
			if ( nStatus != 0 )
			{
				ErrorMsg = String.Format("{0}", response.StatusMessage);
				ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);

				return null;
			}

			else
			{
				IVendorRetList vendList = response.Detail as IVendorRetList;

				// A ListID query targets one record, so only the first result is read.
				IVendorRet vendorRet = vendList.GetAt( 0 );

				return ( ParseVendor( vendorRet ));
			}

		}
		#endregion
		
		#region Utility Functions
		/// <summary>
		/// Parses quickbooks vendor und returns an AcctObj.Vendor object.
		/// </summary>
		/// <param name="obj">QB vendor object to extract values from.</param>
		/// <returns>AcctObj.Vendor object, used for integration with non-QB app.</returns>
		protected AcctObj.Vendor ParseVendor( IVendorRet obj)
		{
			// QBFC leaves a property null when the response does not contain that element. Each
			// one is checked before GetValue, and absent fields keep the Vendor defaults.
			AcctObj.Vendor vendor = new AcctObj.Vendor();

			if (obj.ListID != null) 
				vendor.ID = obj.ListID.GetValue();

			if (obj.Name != null) 
				vendor.Name = obj.Name.GetValue();  
            
			if (obj.CompanyName != null) 
				vendor.CoName = obj.CompanyName.GetValue();  
            
			if (obj.Salutation != null) 
				vendor.Salutation = obj.Salutation.GetValue();  

			if (obj.FirstName != null) 
				vendor.FirstName = obj.FirstName.GetValue();  

			if (obj.MiddleName != null) 
				vendor.MiddleName = obj.MiddleName.GetValue();  

			if (obj.LastName != null) 
				vendor.LastName = obj.LastName.GetValue();  

			if (obj.Suffix != null) 
				vendor.Suffix = obj.Suffix.GetValue();  

			if (obj.Notes != null) 
				vendor.Notes = obj.Notes.GetValue();  

			if (obj.VendorAddress != null)
			{
				// No address shift is applied when reading. A vendor saved through Insert comes
				// back with its name in Addr.Addr1 and the caller's street lines in Addr2 and
				// Addr3.
				if (obj.VendorAddress.Addr1 != null)
					vendor.Addr.Addr1 = obj.VendorAddress.Addr1.GetValue();  

				if (obj.VendorAddress.Addr2 != null)
					vendor.Addr.Addr2 = obj.VendorAddress.Addr2.GetValue();  

				if (obj.VendorAddress.Addr3 != null)
					vendor.Addr.Addr3 = obj.VendorAddress.Addr3.GetValue();  

				if (obj.VendorAddress.Addr4 != null)
					vendor.Addr.Addr4 = obj.VendorAddress.Addr4.GetValue();  

				if (obj.VendorAddress.Addr5 != null)
					vendor.Addr.Addr5 = obj.VendorAddress.Addr5.GetValue();  

				if (obj.VendorAddress.City != null)
					vendor.Addr.City = obj.VendorAddress.City.GetValue();  

				if (obj.VendorAddress.State != null)
					vendor.Addr.State = obj.VendorAddress.State.GetValue();  

				if (obj.VendorAddress.PostalCode != null)
					vendor.Addr.Zip = obj.VendorAddress.PostalCode.GetValue();  
			}

			if (obj.Phone != null)
				vendor.Phone = obj.Phone.GetValue();  

			if (obj.Mobile != null)
				vendor.MobilePhone = obj.Mobile.GetValue();  
            
			if (obj.AltPhone != null)
				vendor.AltPhone = obj.AltPhone.GetValue();  
            
			if (obj.Email != null)
				vendor.Email = obj.Email.GetValue();  

			if (obj.Fax != null)
				vendor.Fax = obj.Fax.GetValue();  

			if (obj.Contact != null)
				vendor.Contact = obj.Contact.GetValue();  

			if (obj.AltContact != null)
				vendor.AltContact = obj.AltContact.GetValue();  

			if (obj.AccountNumber != null)
				vendor.AccountNumber = obj.AccountNumber.GetValue();  

			// IsActive is copied only when it is present, so inactive vendors returned by an
			// all-status query can be told apart.
			if (obj.IsActive != null)
				vendor.IsActive = obj.IsActive.GetValue();  

			return vendor;
		}
		#endregion
      
	}
}
