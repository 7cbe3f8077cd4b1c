using System;
using System.Windows.Forms;

using Core;
using DataProvider;
using DataMgr;

using AcctObj;

namespace SyncMgr
{
	/// <summary>
	/// Performs validation of data. 
	/// 
	/// Takes care of situations that such as:
	/// 1. A payroll item is not set in a destination file
	/// 2. An item/service does not exist in the destination file. 
	/// 3. A class does not exist in the destination file
	/// 
	/// It will either be pwarned about these events in advance or handle it on an as-needed basis. 
	/// </summary>
	public class DataValidator
	{
		protected Config			m_config;
		protected DPFactory			m_dpFacDest;
		protected SyncUI			m_frmUI;
		protected bool				m_bCopyItemSettings = false;
		protected bool				m_bUsingExistingItem = false;
		/// <summary>
		/// Holds the item chosen in the first dialog when the user picked "use settings for all
		/// items". Later missing items reuse it without prompting.
		/// </summary>
		protected Item				m_itemSaved = new Item();



		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cfg">private copy of the config info</param>
		/// <param name="dpFacDest">data provider for the destination of the sync</param>
		/// <param name="syncUI">reference to the user interface</param>
		public DataValidator(Config cfg, DPFactory dpFacDest, SyncUI syncUI)
		{
			m_config	= cfg;
			m_dpFacDest	= dpFacDest;
			m_frmUI		= syncUI;
		}

		/// <summary>
		/// validates objects 
		/// </summary>
		/// <param name="obj">object to validate</param>
		/// <returns>true if successful</returns>
		public bool Validate(ref AcctObj.AcctObj obj)
		{
			// Only checks and project time entries are validated. For a check, the payee check is
			// the result; for time entries, the entity, customer and item checks all affect it.
			bool bSuccess = true;
			switch(obj.Type)
			{
				case eOperationType.eInvoice:
					break;
				
				case eOperationType.eCheck:
					{
						AcctObj.Check chk = obj as AcctObj.Check;
						AcctObj.AcctObjRef eRef = chk.PayeeEntityRef;
						// A check payee may be created as an employee, customer or vendor.
						bSuccess = ValidateEntity(ref eRef, true, true, true);
						chk.PayeeEntityRef = eRef;
					}
					break;

				case eOperationType.eTimeEntries:
					{
						AcctObj.TimeEntry te = obj as AcctObj.TimeEntry;

						// check the 'entity ref' object for the time entry
						AcctObj.AcctObjRef   acctObjRef = te.EntityRef;
						// Customers are disabled as an entity type for time entries, because the
						// customer is validated separately below.
						bSuccess = ValidateEntity(ref acctObjRef, true, false, true);
						te.EntityRef = acctObjRef;

						//check the customer info to make sure it will pass
						AcctObj.Customer c = te.Customer;
						bSuccess &= ValidateCustomer(ref c);
						te.Customer = c;

						//check the item info to ensure the item exists in the destination
						AcctObj.Item item = te.Service;
						bSuccess &= ValidateItem(ref item);
						te.Service = item;
					}
					break;

				default:
					break;
			}//switch
						
			return bSuccess;
		}//Validate
		

		/// <summary>
		/// Validate an AcctObj 
		/// </summary>
		/// <param name="obj">obj to validate</param>
		/// <returns></returns>
		protected bool ValidateCustomer(ref Customer obj)
		{
			bool bSuccess = true;
			// File-based destinations (Excel, delimited) skip customer validation entirely.
			if(m_config.DataDestination.DataProvider != eDataProvider.eCSV)
			{
				m_frmUI.AddProgressMsg(string.Format("Retrieving customer information"));
				DataProvider.DataProvider dp = m_dpFacDest.CreateCustomerDP();

				if(dp.Exists(obj))			
				{
					//Update the current customer: 
					m_frmUI.AddProgressMsg(string.Format("Updating customer information"));
					if(!dp.Update(obj))
					{
						m_frmUI.AddProgressMsg(string.Format("Could not update the information for customer. Details: {0}",dp.ErrorMsg));
					}
					
					// For an existing customer, LastInsertID fills the ID only when it is empty.
					if(String.Empty==obj.ID)
					{
						obj.ID = dp.LastInsertID;
					}
				}//if
				else 
				{
					// Otherwise insert a new customer: 
					m_frmUI.AddProgressMsg(string.Format("Creating customer record in {0}", EnumStr.eDataProviderToString(m_config.DataDestination.DataProvider)));
					
					if(!dp.Insert(obj))
					{
						m_frmUI.AddProgressMsg(string.Format("Could not create the customer {0}. Details: {1}", obj.FullName, dp.ErrorMsg));
						return false;
					}//if

					string sLastInsertID = dp.LastInsertID;
					// A new record ID goes into ID if that is empty, otherwise into ExternalID. If
					// both are already set, it is discarded.
					if(String.Empty == obj.ID)
					{
						obj.ID = sLastInsertID;
					}
					else if(String.Empty == obj.ExternalID)
					{
						obj.ExternalID = sLastInsertID;
					}

					//Insert a mapping for this new 
					if(m_config.UseIDMapping && String.Empty != obj.ID && String.Empty != obj.ExternalID)
					{
						IDMapper idMapper = new IDMapper(EnumStr.eOperationTypeToString(eOperationType.eCustomer));
						idMapper.AddItem(new DataMgr.IDMap(obj.ID, obj.ExternalID));
					}//if
				}//else
			}//if

			return bSuccess;

		}//ValidateCustomer
		
		/// <summary>
		/// Validate an item. If an item does not exist in the destination , we post a query to 
		/// the end-user asking them to create it. 
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		protected bool ValidateItem(ref Item item )
		{
			bool rc = true;
			bool bFoundItem = false;
		
			DataProvider.DataProvider dp = m_dpFacDest.CreateItemDP();

			//See if the item exists: 
			if(""!= item.ID)
			{
				if(dp.Exists(item))
				{
					bFoundItem = true;
					m_frmUI.AddProgressMsg(string.Format("Found item {0}", item.FullName));
				}
				else
				{
					// A stale ID is cleared so the second lookup below matches on the item's other
					// fields.
					item.ID = "";
				}
			}

			if(!bFoundItem)
			{
			
				if(dp.Exists(item))
				{
					bFoundItem = true;
					m_frmUI.AddProgressMsg(string.Format("Found item {0}", item.FullName));
					MsgLog.MsgLog.AddMessage(string.Format("Found item {0}", item.FullName));
				}//if
			}
			

			// If we can't find the item, let the user create it. 
			if(!bFoundItem && !m_config.SilentMode && m_config.DataDestination.DataProvider != eDataProvider.eCSV)
			{
				//let the user create the item if they want 
				DesktopWidgets.ItemDetailsDlg dlg = new DesktopWidgets.ItemDetailsDlg(item);
				dlg.UseSettingsForAllItems = m_config.CheckUseForAllItems;
					
				//Only display the dialog once for consistency
				if(!m_bCopyItemSettings)
				{
				
					DialogResult dr = DialogResult.Cancel;
					try
					{
						dr = dlg.ShowDialog();
					}
					catch
					{
						//do nothing
					}

					if(dr == DialogResult.OK)
					{
						item = dlg.Item;
						m_bCopyItemSettings = dlg.UseSettingsForAllItems;
						if(m_bCopyItemSettings)
						{
							m_itemSaved = item;
						}

						m_bUsingExistingItem = dlg.UsingExistingItem;

						//Insert the item
						if(!m_bUsingExistingItem)
						{
							m_frmUI.AddProgressMsg(string.Format("creating item '{0}'", item.FullName));
							//and insert into the destination file
							if(!dp.Insert(item))
							{
								m_frmUI.AddProgressMsg(string.Format("Could not create the item '{0}'. Details: {1}", item.FullName, dp.ErrorMsg));
								return false;
							}//if

							string sLastInsertID = dp.LastInsertID;
							if(String.Empty == item.ID)
							{
								item.ID = sLastInsertID;
							}//if
							else if(String.Empty == item.ExternalID)
							{
								item.ExternalID = sLastInsertID;
							}//else if
				
							//Insert a mapping for this new 
							if(m_config.UseIDMapping && String.Empty != item.ID && String.Empty != item.ExternalID)
							{
								IDMapper idMapper = new IDMapper(EnumStr.eOperationTypeToString(eOperationType.eItem));
								idMapper.AddItem(new DataMgr.IDMap(item.ID, item.ExternalID));
							}//if
						}//if
						else
						{
							//we are using an existing item, so return the item out
							//since we want the caller to receive the expenseaccount selected by the user
						}//else
					}//if
					else
					{
						string sMsg = string.Format("Creation of item '{0}' was cancelled", item.FullName);
						m_frmUI.AddProgressMsg(sMsg);
						rc = false;
					}

				}//if
				else // if we are copying settings 
				{
					if(!m_bUsingExistingItem)
					{
						// Copies the saved type and account names before inserting. The new item's
						// ID is read back and mapped as on the dialog path.
						item.ItemType = m_itemSaved.ItemType;
						item.ExpAcctRef = m_itemSaved.ExpAcctRef;
						item.IncomeAccount.FullName = m_itemSaved.IncomeAccount.FullName;
						item.COGSAcct.FullName		= m_itemSaved.COGSAcct.FullName;
						item.AssetAcct.FullName     = m_itemSaved.AssetAcct.FullName;
						
						m_frmUI.AddProgressMsg(string.Format("creating item '{0}'", item.FullName));
					
						//and insert into the destination file
						if(!dp.Insert(item))
						{
							m_frmUI.AddProgressMsg(string.Format("Could not create the item '{0}'. Details: {1}",item.FullName, dp.ErrorMsg));
							rc = false;
						}//if
						else
						{
							item.ID = dp.LastInsertID;
							if(m_config.UseIDMapping && String.Empty != item.ExternalID)
							{
								IDMapper idMapper = new IDMapper(EnumStr.eOperationTypeToString(eOperationType.eItem));
								idMapper.AddItem(new DataMgr.IDMap(item.ID, item.ExternalID));
							}//if
						}//else
					}//if
					else // we used an existing item
					{
						// Every later missing item is replaced by the single existing item the
						// user picked the first time.
						item = m_itemSaved;
					}
				}//else
			}//if

			return rc;
		}//ValidateItem


		/// <summary>
		/// Validate that a payroll item exists in the company.
		/// If it doesn't, prompt the user to create it. 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		protected bool ValidatePayrollItem(ref AcctObjRef obj)
		{
			//In the default case, do nothing. Derived classed can extend this method if necessary. 

			return true;
		}//ValidatePayrollItem


		/// <summary>
		/// Validate that a entity exists in the company.
		/// If it doesn't, prompt the user to create it. 
		/// </summary>
		/// <param name="obj">entity to check</param>
		/// <returns></returns>
		protected bool ValidateEntity(ref AcctObjRef obj, bool bEnableEmp, bool bEnableCust, bool bEnableVend)
		{
			bool bSuccess = true;

			//Only supported in quickbooks
			if(m_config.DataDestination.DataProvider == eDataProvider.eQuickBooks)
			{
				QuickBooksDP.DPFactoryQB fac = new QuickBooksDP.DPFactoryQB();
				QuickBooksDP.EntityDP e = new QuickBooksDP.EntityDP();
				string sID;
				string sOwnerID;

				//We need to prompt the user to create this error.
				//We have to turn off Quickbook's dialog so that it doesn't also prompt the user to create it.
				if(!e.GetID(obj, out sID, out sOwnerID))
				{
					// In silent mode a missing entity is not created, and the method still returns
					// true.
					if(!m_config.SilentMode)
					{
						//specify what we know... 
						DesktopWidgets.FrmNameQuickAdd frmName = new DesktopWidgets.FrmNameQuickAdd();
						frmName.EntityName			= obj.FullName;
						frmName.EnableEmployees		= bEnableEmp;
						frmName.EnableVendors		= bEnableVend;
						frmName.EnableCustomers		= bEnableCust;
					
						if(DialogResult.Cancel == frmName.ShowDialog())
						{
							return false;
						}

						//figure out what type we picked
						if(frmName.AddAsCustomer)
						{
							//create a customer
							AcctObj.Customer cust = new Customer();
							cust.FullName = obj.FullName;

							DataProvider.DataProvider dpCust = fac.CreateCustomerDP();
							// If the insert fails, obj.ID is left unchanged and the method returns
							// false. The same holds for the vendor and employee inserts.
							if(dpCust.Insert(cust))
							{
								obj.ID = dpCust.LastInsertID;
							}
							else
							{
								bSuccess = false;
							}
						}//if 
						else if(frmName.AddAsVendor)
						{
							//create a vendor
							AcctObj.Vendor v = new Vendor();
							v.Name = obj.FullName;

							DataProvider.DataProvider dpVend = fac.CreateVendorDP();
							if(dpVend.Insert(v))
							{
								obj.ID = dpVend.LastInsertID;
							}
							else
							{
								bSuccess = false;
							}

						}//if
						else if(frmName.AddAsEmployee)
						{
							//create an employee
							AcctObj.Employee emp = new Employee();
							MsgLog.MsgLog.AddMessage("assuming names are firstname lastname");
							// Splits at the first space, so "Mary Ann Smith" gives FirstName
							// "Mary" and LastName "Ann Smith". A name with no space becomes the
							// first name only.
							int iSpace = obj.FullName.IndexOf(" ");
							if(iSpace < 0)
							{
								emp.FirstName = obj.FullName;
							}
							else
							{
								emp.FirstName = obj.FullName.Substring(0, iSpace);
								emp.LastName  = obj.FullName.Substring(iSpace+1);
							}

							DataProvider.DataProvider dpEmp = fac.CreateEmployeeDP();
							if(dpEmp.Insert(emp))
							{
								obj.ID = dpEmp.LastInsertID;
							}
							else
							{
								bSuccess = false;
							}
						}//else
						else
						{
							MsgLog.MsgLog.AddMessage(string.Format("Need to add '{0}' as a payee", obj.FullName));
							return false;
						}
					}//if
					
				}//if
			}//if
			return bSuccess;
		}//ValidateEntity


	}//DataValidator
}//namespace
