using System;
using System.Collections;

using MsgLog;

namespace QuickBooksDP
{
    public class QBCustomerDP : QuickBooksDP
    {
        /// <summary>
        /// Jobs are included in listings by default; set IncludeJobs to false to list only
        /// top-level customers.
        /// </summary>
        protected bool m_bIncludeJobs = true;

        public QBCustomerDP()
        {
            m_fieldMgr = new AcctObj.Customer().FieldMgr;
        }

        public QBCustomerDP(bool InitDP)
            : base(InitDP)
        {
            m_fieldMgr = new AcctObj.Customer().FieldMgr;
        }

        public bool IncludeJobs
        {
            set
            {
                m_bIncludeJobs = value;
            }
            get
            {
                return m_bIncludeJobs;
            }
        }

        /// <summary>
        /// Updates the customer found by ID or full name. If no match is found, a "_cust" suffix is
        /// added to get round a clash with a vendor of the same name, and then the record is
        /// inserted or the update is retried. Returns false on a QuickBooks error or when no name
        /// can be derived.
        /// </summary>
        public override  bool  Update(AcctObj.AcctObj obj)
        {
            bool bRet = true;
            string sListID;
            string sEditSeq;
            AcctObj.Customer cust = obj as AcctObj.Customer;

            SetupCustomerNameFields(ref cust);
            MsgLog.MsgLog.AddMessage(String.Format("updating customer '{0}'", cust.FullName));

            // Success here means the customer was found by ID or full name; failure sends control
            // to the name-clash branch below, which may rename the customer and then insert or
            // retry the update.
            if (GetID(cust, out sListID, out sEditSeq))
            {
                //set the insert ID to empty, as we're doing an update..
                m_sLastInsertID = String.Empty;

                //perform some validations on the customer info
                Validate(ref cust);

                QBSessionMgr sessionMgr = QBSessionMgr.Instance();
                Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
                Interop.QBFC6.ICustomerMod custMod = msgSetRequest.AppendCustomerModRq();

                custMod.ListID.SetValue(sListID);
                custMod.EditSequence.SetValue(sEditSeq);


                // This is the second pass through the name setup, and its return value becomes the
                // Name; running it again on an already prepared object takes the Name branch, so
                // the job split is not repeated.
                cust.Name = SetupCustomerNameFields(ref cust);
                // An empty name means no name, full name, company or last name was supplied, and
                // the update is abandoned before any request is sent.
                if (String.Empty == cust.Name) //this happens when the customer object doesn't contain
                                               //any name data to use
                    return false;
                custMod.Name.SetValue(cust.Name);
                  

                //notes, contact,  
                //  are not available in qbcanada
                if (!m_session.IsQBOE && (String.Empty != cust.Notes))
                    custMod.Notes.SetValue(cust.Notes);
                if (!m_session.IsQBOE && (String.Empty != cust.Contact))
                    custMod.Contact.SetValue(cust.Contact);
                

                if (String.Empty != cust.CoName)
                    custMod.CompanyName.SetValue(cust.CoName);
                if (String.Empty != cust.Phone)
                    custMod.Phone.SetValue(cust.Phone);
                if (String.Empty != cust.Email)
                    custMod.Email.SetValue(cust.Email);
                if("" != cust.Fax)
                    custMod.Fax.SetValue(cust.Fax);

                //QB will automatically assume that the First address line is the customer or company name
                //this is somewhat of a hack, right now.  Our MAS apps send the street address
                //in the second address line of the address.  This causes problems for QuickBooks
                //because they assume that the first address line is the company address.  So, because we don't 
                //know how the app will be using us.  We're going to fix this by adjusting the first line.
                string sAddr1Ref;
                // The value chosen here goes into the first bill line, with the company name
                // preferred and the customer name as fallback; if both are empty the first line is
                // left unset.
                sAddr1Ref = cust.CoName;
                if(String.Empty == sAddr1Ref)
                    sAddr1Ref = cust.Name;
                if(String.Empty != sAddr1Ref)
                    custMod.BillAddress.Addr1.SetValue(sAddr1Ref);

                // When the caller's first bill line already equals the company or customer name,
                // lines 2 and 3 map straight across; otherwise every caller line shifts down one
                // slot so the name can take Addr1, and the caller's Addr4 and Addr5 are never
                // sent.
                if(sAddr1Ref == cust.AddrBill.Addr1)
                {
                    if((String.Empty != cust.AddrBill.Addr2))
                        custMod.BillAddress.Addr2.SetValue(cust.AddrBill.Addr2);

                    if ((String.Empty != cust.AddrBill.Addr3))
                        custMod.BillAddress.Addr3.SetValue(cust.AddrBill.Addr3);                   
                }
                else
                {
                    if ((String.Empty != cust.AddrBill.Addr1))
                        custMod.BillAddress.Addr2.SetValue(cust.AddrBill.Addr1);


                    if ((String.Empty != cust.AddrBill.Addr2))
                        custMod.BillAddress.Addr3.SetValue(cust.AddrBill.Addr2);

                    if ((String.Empty != cust.AddrBill.Addr3))
                        custMod.BillAddress.Addr4.SetValue(cust.AddrBill.Addr3);                   
                }

                if ((String.Empty != cust.AddrBill.City))
                    custMod.BillAddress.City.SetValue(cust.AddrBill.City);
                if ((String.Empty != cust.AddrBill.State))
                    custMod.BillAddress.State.SetValue(cust.AddrBill.State);
                if ((String.Empty != cust.AddrBill.Zip))
                    custMod.BillAddress.PostalCode.SetValue(cust.AddrBill.Zip);

                
                if (String.Empty != cust.AddrShip.Addr1)
                    custMod.ShipAddress.Addr1.SetValue(cust.AddrShip.Addr1);
                // Ship Addr3 is sent only when Addr2 is present, so lines are never sent with a
                // gap between them.
                if (String.Empty != cust.AddrShip.Addr2)
                {
                    custMod.ShipAddress.Addr2.SetValue(cust.AddrShip.Addr2);

                    if (String.Empty != cust.AddrShip.Addr3)
                        custMod.ShipAddress.Addr3.SetValue(cust.AddrShip.Addr3);
                }
                if (String.Empty != cust.AddrShip.City)
                    custMod.ShipAddress.City.SetValue(cust.AddrShip.City);
                if (String.Empty != cust.AddrShip.State)
                    custMod.ShipAddress.State.SetValue(cust.AddrShip.State);
                if (String.Empty != cust.AddrShip.Zip)
                    custMod.ShipAddress.PostalCode.SetValue(cust.AddrShip.Zip);

                //sales tax won't parse for qbcanada at the moment, so omit it
                if (!m_session.IsQBOE && ("" != cust.ItemSalesTax.FullName))
                    custMod.ItemSalesTaxRef.FullName.SetValue(cust.ItemSalesTax.FullName);

                //add in credit card information
                if (!m_session.IsQBOE)
                {
                    // The payment method is sent by ListID when one is known and by full name
                    // otherwise, never both.
                    if (String.Empty != cust.CCInfo.PaymentType.ID)
                        custMod.PreferredPaymentMethodRef.ListID.SetValue(cust.CCInfo.PaymentType.ID);
                    else if (String.Empty != cust.CCInfo.PaymentType.FullName)
                        custMod.PreferredPaymentMethodRef.FullName.SetValue(cust.CCInfo.PaymentType.FullName);

                    if (String.Empty != cust.CCInfo.CCInfo.CreditCardNum)
                        custMod.CreditCardInfo.CreditCardNumber.SetValue(cust.CCInfo.CCInfo.CreditCardNum);

                    // Expiration month and year are sent only when they are set: a month above
                    // zero, and a year after the year of DateTime.MinValue.
                    if (0 < cust.CCInfo.CCInfo.ExpirationMonth)
                        custMod.CreditCardInfo.ExpirationMonth.SetValue(cust.CCInfo.CCInfo.ExpirationMonth);

                    if (DateTime.MinValue.Year < cust.CCInfo.CCInfo.ExpirationYear)
                        custMod.CreditCardInfo.ExpirationYear.SetValue(cust.CCInfo.CCInfo.ExpirationYear);

                    if (String.Empty != cust.CCInfo.CCInfo.NameOnCard)
                        custMod.CreditCardInfo.NameOnCard.SetValue(cust.CCInfo.CCInfo.NameOnCard);

                    if(String.Empty != cust.CCInfo.CCInfo.CCAddress)
                        custMod.CreditCardInfo.CreditCardAddress.SetValue(cust.CCInfo.CCInfo.CCAddress);

                    if(String.Empty != cust.CCInfo.CCInfo.CCPostalCode)
                        custMod.CreditCardInfo.CreditCardPostalCode.SetValue(cust.CCInfo.CCInfo.CCPostalCode);
                }

                // Only the request and response handling is inside the try; a failure is turned
                // into ErrorMsg and a false result and is not rethrown.
                Interop.QBFC6.IMsgSetResponse msgSetResponse = null;

                try
                {
                    msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

                    Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
                    int nStatus = response.StatusCode;
                    if (0 != nStatus)
                    {
                        ErrorMsg = String.Format("{0}", response.StatusMessage);
                        ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={0}, Code={1}",
                            response.Detail, Convert.ToString(response.StatusCode),
                            response.StatusSeverity);
                        MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                        bRet = false;
                    }

                    if (bRet == true)
                    {
                        //retrieve the list id of the customer..
                        Interop.QBFC6.ICustomerRet custRet = response.Detail as Interop.QBFC6.ICustomerRet;
                        // The ListID comes back from the modify response, so after an update
                        // m_sLastInsertID holds the updated record's ID even though it was cleared
                        // earlier.
                        m_sLastInsertID = custRet.ListID.GetValue();
                    }

                    //////////////////////////////////////////////////////
                    //  update Ext fields
                    if (0 < cust.ExtFieldsList.Count)
                    {
                        CustomFieldDP customProvider;
                        foreach (AcctObj.DataExtField custField in cust.ExtFieldsList)
                        {
                            customProvider = new CustomFieldDP();
                            // The owner ID is written onto each field object the caller passed in,
                            // so the caller's list is changed as a side effect.
                            custField.ID = m_sLastInsertID;
                            customProvider.Update(custField);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMsg = String.Format("Exception thrown: message={0}", ex.Message);
                    bRet = false;
                }
            }
            else
            {
                //check to see empty names, if we can't allow an empty name
                if(String.Empty == cust.Name)
                    return false;

                //append a _cust onto the customer name
                //QuickBooks complains that a list already exists when we add a Customer w/
                //the same name as a Vendor.  The qbcanada store gets around this 
                //problem by using QBFC6.IMsgSetRequest.OnError = 
                //  ENRqOnError.roeContinue so that later and upper layers can examine
                //  the error code to determine the issue.  Since qbUK doesn't provide this
                //  error code, we'll simply modify the name so that the user doesn't have to
                //  make the decision.  This will obviously cause less than optimal names in
                //  dependent vendor fields and invoices can report that they see the 
                //  customer is missing, even though the _cust customer, the actual parent,
                //  is present.
                cust.Name = cust.Name + "_cust";

                // A job keeps its "Parent:Job" full name and gains the suffix at the end, so
                // "Acme:Roof" becomes "Acme:Roof_cust", while a plain customer with no full name
                // just reuses the suffixed name.
                if(cust.FullName == "")
                    cust.FullName = cust.Name;
                else
                    cust.FullName += "_cust";
                
                //recheck to ID
                if (!GetID(cust, out sListID, out sEditSeq))
                    return Insert(cust);
                else
                {
                    // Only one level of renaming is retried: a name already ending in "_cust_cust"
                    // means both the plain name and the "_cust" name were found by the earlier
                    // lookup and then failed it, so this throws instead of recursing again.
                    if (cust.Name.EndsWith("_cust_cust"))
                        throw new Exception("QBCustomerDP.Update was unable to find the customer (GetID returned false on recursive call)");
                        return Update(cust);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Chooses one short name in this order: Name, then the last segment of FullName, then
        /// company name, then "Last, First". The result is cut to 41 characters and written back to
        /// Name, and FullName is rebuilt from it. Returns an empty string when none of these is
        /// set.
        /// </summary>
        private string SetupCustomerNameFields(ref AcctObj.Customer cust)
        {
            //This looks funny, but it is ok.  This takes whatever name was
            //passed in, checks for a fullname and scrubs the string, if necessary.  After
            //the processing is done, set the name field of the customer, which will have the processes
            //string applied to it, hand it back to the caller.
            string sName = string.Empty;

            //if we're dealing with a customer
            if (String.Empty != cust.Name)
            {
                sName = cust.Name;
                // a job given by Name and job name lies under that Name, as Insert takes it
                if (String.Empty != cust.JobName && String.Empty == cust.ParentRef.FullName)
                    cust.ParentRef.FullName = cust.Name;
            }

            else if (String.Empty != cust.FullName)
            {
                //if we're dealing with a job
                sName = cust.FullName;

                //seperate job name
                if (sName.Contains(":"))
                {
                    cust.JobName = sName.Substring(sName.LastIndexOf(":") + 1);
                    cust.ParentRef.FullName = cust.FullName.Substring(0, cust.FullName.LastIndexOf(":"));
                    sName = cust.JobName;
                }
            }
            else if (String.Empty != cust.CoName)
            {
                sName = cust.CoName;
            }
            //see if we can put in an lastname, ','firstname name combination
            else if (String.Empty != cust.LastName)
            {
                sName = cust.LastName;
                if(String.Empty != cust.FirstName)
                    sName = String.Format("{0}, {1}", sName, cust.FirstName);
            }
            //else do nothing
            else
            {
                MsgLog.MsgLog.AddMessage("no name provided for customer.");
                sName = String.Empty;
            }

            // The cut is applied after the name is chosen, so a long "Last, First" combination can
            // lose the end of the first name.
            if (41 < sName.Length)
                sName = sName.Substring(0, 41);

            cust.Name = sName;
            cust.FullName = GetCustFullName(cust);

            return sName;
        }

        /// <summary>
        /// When a job name is set, builds "Parent:Job"; if there is no parent full name, the
        /// existing FullName is kept. Without a job name it falls back through FullName, Name,
        /// company name and "Last, First", and returns an empty string when none of them is set.
        /// </summary>
        protected string GetCustFullName(AcctObj.Customer cust)
        {
            string sVal = string.Empty;
            if (String.Empty != cust.JobName)
            {
                sVal = String.Format("{0}:{1}", cust.ParentRef.FullName,
                    cust.JobName);
                if (String.Empty == cust.ParentRef.FullName)
                    sVal = cust.FullName;       
            }
            else if (String.Empty != cust.FullName)
            {
                sVal = cust.FullName;
            }
            else if (String.Empty != cust.Name)
            {
                sVal = cust.Name;
            }
            else if (String.Empty != cust.CoName)
            {
                sVal = cust.CoName;
            }
            //see if we can put in an lastname, ','firstname name combination
            else if (String.Empty != cust.LastName)
            {
                sVal = cust.LastName;
                if (String.Empty != cust.FirstName)
                    sVal = String.Format("{0}, {1}", sVal, cust.FirstName);
            }
            //else do nothing
            else
            {
                MsgLog.MsgLog.AddMessage("cannot create full name provided for customer.");
                sVal = String.Empty;
            }

            return sVal;
        
        }

        /// <summary>
        /// Cuts the company name and every bill and ship address line to at most 41 characters, so
        /// a 50-character line keeps its first 41. The cut is made on the caller's object, and
        /// City, State and Zip are left as they are.
        /// </summary>
        protected void Validate(ref AcctObj.Customer cust)
        {
            if (41 < cust.CoName.Length)
                cust.CoName = cust.CoName.Substring(0, 41);

            //perform some last minute validations on the cust data
            if (41 < cust.AddrBill.Addr1.Length)
                cust.AddrBill.Addr1 = cust.AddrBill.Addr1.Substring(0, 41);
            if (41 < cust.AddrBill.Addr2.Length)
                cust.AddrBill.Addr2 = cust.AddrBill.Addr2.Substring(0, 41);
            if (41 < cust.AddrBill.Addr3.Length)
                cust.AddrBill.Addr3 = cust.AddrBill.Addr3.Substring(0, 41);
            if (41 < cust.AddrBill.Addr4.Length)
                cust.AddrBill.Addr4 = cust.AddrBill.Addr4.Substring(0, 41);
            if (41 < cust.AddrBill.Addr5.Length)
                cust.AddrBill.Addr5 = cust.AddrBill.Addr5.Substring(0, 41);

            if (41 < cust.AddrShip.Addr1.Length)
                cust.AddrShip.Addr1 = cust.AddrShip.Addr1.Substring(0, 41);
            if (41 < cust.AddrShip.Addr2.Length)
                cust.AddrShip.Addr2 = cust.AddrShip.Addr2.Substring(0, 41);
            if (41 < cust.AddrShip.Addr3.Length)
                cust.AddrShip.Addr3 = cust.AddrShip.Addr3.Substring(0, 41);
            if (41 < cust.AddrShip.Addr4.Length)
                cust.AddrShip.Addr4 = cust.AddrShip.Addr4.Substring(0, 41);
            if (41 < cust.AddrShip.Addr5.Length)
                cust.AddrShip.Addr5 = cust.AddrShip.Addr5.Substring(0, 41);
        }


        //obj is passed in as a customer.. to allow us to unhook from Acct.dll
        public override bool Insert(AcctObj.AcctObj obj)
        {
            AcctObj.Customer customer = obj as AcctObj.Customer;
            bool bRet = true;

            //QuickBooks will  complain when we try to add a Customer with a empty or null name.
            // So, we have to do a little tweaking of the data
            string sName = SetupCustomerNameFields(ref customer);
            if (String.Empty == sName) //this happens when the customer object doesn't contain
                                       //any name data to use
                return false;

            MsgLog.MsgLog.AddMessage(String.Format("adding customer '{0}'", customer.FullName));

            //if customer exists 
            if (this.Exists(customer))
            {
                //by convention, lets assume the data content was modified and
                //just truely want to update the customer

                MsgLog.MsgLog.AddMessage(String.Format("customer exists..updating"));
                 return Update(customer);
            }

            //check to see the customer we're going to add is actually a job.
            string sJobName;
            if ("" != customer.JobName)
            {
                MsgLog.MsgLog.AddMessage(String.Format("customer job name is: '{0}'", customer.JobObj.FullName));

                //save off jobname
                sJobName = customer.JobName;

                //clear the parent refs jobname
                customer.JobName = "";

                //the customer parent will be the Name, unless there's a parent ref with a fullname..
                if (String.Empty != customer.ParentRef.FullName)
                {
                    customer.Name = customer.ParentRef.FullName;
                    customer.FullName = customer.ParentRef.FullName;
                }     
               
                //check to see if the customer exists..
                if (!this.Exists(customer))
                {
                    //if the parent of the job is not present, recursively add a customer object here
                    this.Insert(customer);
                }

                //restore jobname
                customer.JobName = sJobName;

                //redo customer name field
                SetupCustomerNameFields(ref customer);
            }

            //set the insert ID to empty, as we're doing a new insert..
            m_sLastInsertID = String.Empty;

            //perform some validations on the customer info
            Validate(ref customer);

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ICustomerAdd custAdd = msgSetRequest.AppendCustomerAddRq();

            //fill customer data..
            if (String.Empty != customer.JobName)
            {
                // A parent ListID is preferred over the parent full name; with neither, the Name,
                // which the earlier parent handling set to the parent name, is used as the parent
                // reference.
                if (String.Empty != customer.ParentRef.ID)
                    custAdd.ParentRef.ListID.SetValue(customer.ParentRef.ID);
                else if (String.Empty != customer.ParentRef.FullName)
                    custAdd.ParentRef.FullName.SetValue(customer.ParentRef.FullName);
                else
                    custAdd.ParentRef.FullName.SetValue(customer.Name);

                sName = customer.JobName;
            }
            custAdd.Name.SetValue(sName);

            //notes, contact,  
            //  are not available in qbcanada
            if (!m_session.IsQBOE && (String.Empty != customer.Notes))
                custAdd.Notes.SetValue(customer.Notes);
            if (!m_session.IsQBOE)
                custAdd.Contact.SetValue(customer.Contact);


            //always set the company name - even if its empty
            string sCompanyName = customer.CoName;
            if (String.Empty == sCompanyName)
                sCompanyName = customer.Name;

            custAdd.CompanyName.SetValue(sCompanyName);

            custAdd.Phone.SetValue(customer.Phone);
            if (String.Empty != customer.Email)
                custAdd.Email.SetValue(customer.Email);
            if ("" != customer.Fax)
                custAdd.Fax.SetValue(customer.Fax);

            //QB will automatically assume that the First address line is the customer or company name
            //this is somewhat of a hack, right now.  Our MAS apps send the street address
            //in the second address line of the address.  This causes problems for QuickBooks
            //because they assume that the first address line is the company address.  So, because we don't 
            //know how the app will be using us.  We're going to fix this by adjusting the first line.
            string sAddr1Ref = String.Empty;
            // On insert, the first bill line is the parent name for a job and the customer's own
            // name otherwise; the caller's bill lines start at Addr2, and only the caller's Addr1
            // and Addr2 are sent.
            if(String.Empty == customer.Name)
                sAddr1Ref = customer.FullName;
            else if(String.Empty == customer.ParentRef.FullName)
                sAddr1Ref = customer.Name;
            else
                sAddr1Ref = customer.ParentRef.FullName;

            custAdd.BillAddress.Addr1.SetValue(sAddr1Ref);
            custAdd.BillAddress.Addr2.SetValue(customer.AddrBill.Addr1);
            if ("" != customer.AddrBill.Addr2)
                custAdd.BillAddress.Addr3.SetValue(customer.AddrBill.Addr2);
            custAdd.BillAddress.City.SetValue(customer.AddrBill.City);
            custAdd.BillAddress.State.SetValue(customer.AddrBill.State);
            custAdd.BillAddress.PostalCode.SetValue(customer.AddrBill.Zip);

            custAdd.ShipAddress.Addr1.SetValue(customer.AddrShip.Addr1);
            if (string.Empty != customer.AddrShip.Addr2)
            {
                custAdd.ShipAddress.Addr2.SetValue(customer.AddrShip.Addr2);

                if (String.Empty != customer.AddrShip.Addr3)
                    custAdd.ShipAddress.Addr3.SetValue(customer.AddrShip.Addr3);
            }
            custAdd.ShipAddress.City.SetValue(customer.AddrShip.City);
            custAdd.ShipAddress.State.SetValue(customer.AddrShip.State);
            custAdd.ShipAddress.PostalCode.SetValue(customer.AddrShip.Zip);


            //sales tax won't parse for qbcanada at the moment, so omit it
            if (!m_session.IsQBOE && ("" != customer.ItemSalesTax.FullName))
                custAdd.ItemSalesTaxRef.FullName.SetValue(customer.ItemSalesTax.FullName);

            //omit set account number for QBUC..will fail on synching..
            if (!m_session.IsQBOE && ("" != customer.AccountNumber))
                custAdd.AccountNumber.SetValue(customer.AccountNumber);

            if (!m_session.IsQBOE && ("" != customer.JobName))
            {
                // Job dates equal to DateTime.MinValue are treated as unset and left out.
                if(DateTime.MinValue != customer.JobObj.StartDate)
                    custAdd.JobStartDate.SetValue(customer.JobObj.StartDate);
                if(DateTime.MinValue != customer.JobObj.EndDate)
                    custAdd.JobEndDate.SetValue(customer.JobObj.EndDate);
                if ("" != customer.JobObj.Description)
                    custAdd.JobDesc.SetValue(customer.JobObj.Description);
            }

            //add in credit card information
            if (!m_session.IsQBOE)
            {
                if (String.Empty != customer.CCInfo.PaymentType.ID)
                    custAdd.PreferredPaymentMethodRef.ListID.SetValue(customer.CCInfo.PaymentType.ID);
                else if (String.Empty != customer.CCInfo.PaymentType.FullName)
                    custAdd.PreferredPaymentMethodRef.FullName.SetValue(customer.CCInfo.PaymentType.FullName);

                if (String.Empty != customer.CCInfo.CCInfo.CreditCardNum)
                    custAdd.CreditCardInfo.CreditCardNumber.SetValue(customer.CCInfo.CCInfo.CreditCardNum);

                if (0 < customer.CCInfo.CCInfo.ExpirationMonth)
                    custAdd.CreditCardInfo.ExpirationMonth.SetValue(customer.CCInfo.CCInfo.ExpirationMonth);

                if (DateTime.MinValue.Year < customer.CCInfo.CCInfo.ExpirationYear)
                    custAdd.CreditCardInfo.ExpirationYear.SetValue(customer.CCInfo.CCInfo.ExpirationYear);

                if (String.Empty != customer.CCInfo.CCInfo.NameOnCard)
                    custAdd.CreditCardInfo.NameOnCard.SetValue(customer.CCInfo.CCInfo.NameOnCard);

                if (String.Empty != customer.CCInfo.CCInfo.CCAddress)
                    custAdd.CreditCardInfo.CreditCardAddress.SetValue(customer.CCInfo.CCInfo.CCAddress);

                if (String.Empty != customer.CCInfo.CCInfo.CCPostalCode)
                    custAdd.CreditCardInfo.CreditCardPostalCode.SetValue(customer.CCInfo.CCInfo.CCPostalCode);
            }

            // Unlike Update, the insert does not catch exceptions from the request, so they reach
            // the caller.
            Interop.QBFC6.IMsgSetResponse msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

            Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
            int nStatus = response.StatusCode;
            if (0 != nStatus)
            {
                ErrorMsg = String.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = String.Format("Error info: Detail={0}, Code={1}, Severity={2}, StatusMessage={3}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity, response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRet = false;
            }
            else
            {
                MsgLog.MsgLog.AddMessage(String.Format("customer successfully added"));
            }

            if (bRet == true)
            {
                //retrieve the list id of the customer..
                Interop.QBFC6.ICustomerRet custRet = response.Detail as Interop.QBFC6.ICustomerRet;
                m_sLastInsertID = custRet.ListID.GetValue();
            }

            return bRet;
        }

        /// <summary>
        /// An ID that QuickBooks knows takes priority over the full name. With neither, this returns false
        /// without sending a request. The query reports whether a match was found; the ListID and
        /// EditSequence it returns are what a modify request needs.
        /// </summary>
        protected bool GetID(AcctObj.Customer cust, out string sListID, out string sEditSeq)
        {
            bool bRet = false;
            sListID = "";
            sEditSeq = "";

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ICustomerQuery custQuery = msgSetRequest.AppendCustomerQueryRq();

            //by ID is easiest, check that first
            if (String.Empty != cust.ID && Exists(cust.ID))
            {
                custQuery.ORCustomerListQuery.ListIDList.Add(cust.ID);
            }
            else
            {
                //everything else would require a match to the FullName
                string sFullName = cust.FullName;
                if (String.Empty == sFullName)
                    return false;

                custQuery.ORCustomerListQuery.FullNameList.Add(sFullName);
            }


            Interop.QBFC6.IMsgSetResponse msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

            Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
            int nStatus = response.StatusCode;
            if (0 == nStatus)
            {
                Interop.QBFC6.ICustomerRetList custRetList = response.Detail as Interop.QBFC6.ICustomerRetList;
                // Only the first match is used; a full name query is expected to match a single
                // customer.
                Interop.QBFC6.ICustomerRet custRet = custRetList.GetAt(0);

                //this gives is the sync-time of the customer, and the name..
                sListID = custRet.ListID.GetValue();
                sEditSeq = custRet.EditSequence.GetValue();
                bRet = true;
            }

            return bRet;
        }

        public override bool Exists(AcctObj.AcctObj obj)
        {
            AcctObj.Customer cust = obj as AcctObj.Customer;
            return Exists(cust, true);
        }

        /// <summary>
        /// Runs the name setup on the object first, so calling this also changes the caller's Name
        /// and FullName. An ID that QuickBooks knows counts as existing; otherwise the customer is
        /// looked up by its full name.
        /// </summary>
        public bool Exists(AcctObj.Customer cust, bool bCheckVendors)
        {
            SetupCustomerNameFields(ref cust);

            if (String.Empty != cust.ID && Exists(cust.ID))
                return true;

            bool bRet = false;
            string sLID;
            string sES;

            //check by FullName..this is the best identifier
            if (GetID(cust, out sLID, out sES))
            {
                bRet = true;
            }
            else if (bCheckVendors)
            {
                //if cust doesn't exist as a customer, check for a vendor of the same name,
                //QB will throw an error, if we try to insert a Cust or Vend with the same name
                //as an existing  Cust or Vend
                QBVendorDP vendDP = new QBVendorDP();
                AcctObj.Vendor vend = new AcctObj.Vendor();
                vend.FullName = cust.FullName;
                vend.Name = cust.Name;

                if (vendDP.Exists(vend, false))
                    bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Checks by ListID only; unlike the other Exists overloads, it does not look at names or
        /// vendors.
        /// </summary>
        public bool Exists(string sID)
        {
            bool bRet = false;

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ICustomerQuery custQuery = msgSetRequest.AppendCustomerQueryRq();

            //exists just requires the ListID
            custQuery.ORCustomerListQuery.ListIDList.Add(sID);

            Interop.QBFC6.IMsgSetResponse msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

            Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
            int nStatus = response.StatusCode;
            if (0 == nStatus)
            {
                Interop.QBFC6.ICustomerRetList custRetList = response.Detail as Interop.QBFC6.ICustomerRetList;
                Interop.QBFC6.ICustomerRet custRet = custRetList.GetAt(0);

                bRet = true;
            }

            return bRet;
        }

        //retrieve all the data, that we're supporting, for the customer
        protected AcctObj.Customer ParseCustomer(Interop.QBFC6.ICustomerRet custRet)
        {
            AcctObj.Customer cust = new AcctObj.Customer();

            if(null != custRet.ListID)
                cust.ID = custRet.ListID.GetValue();
            if (null != custRet.FullName) //customers are ID/full name addressable,
            {
                cust.FullName = custRet.FullName.GetValue();
            }
            if (null != custRet.Name)
            {
                 // For a job, Name holds the short job name and FullName holds the whole path, so
                 // the customer name is taken from the text before the first colon:
                 // "Acme:North:Roof" gives Name "Acme" and JobName "Roof".
                 if(null != custRet.ParentRef) //Name will always be the shortest string (i.e. the Jobname)
                {                                //FullName will always be the longest string (i.e, Jobs have all the 
                                            //    heirarchical names as a part of the string)
                    string s = custRet.FullName.GetValue();
                    cust.Name = s.Substring(0, s.IndexOf(":"));
                    cust.JobName = custRet.Name.GetValue();
                }
                else
                {
                    cust.Name = custRet.Name.GetValue();
                }
            }
            // ParentRef is set only for jobs, and here it keeps the direct parent's full name,
            // which for nested jobs can differ from the top-level Name above.
            if (null != custRet.ParentRef)
            {
                cust.ParentRef.FullName = custRet.ParentRef.FullName.GetValue();
                cust.ParentRef.ID = custRet.ParentRef.ListID.GetValue();
            }
            if (null != custRet.JobDesc)
            {
                cust.JobObj.Description = custRet.JobDesc.GetValue();
            }
            if (null != custRet.CompanyName)
                cust.CoName = custRet.CompanyName.GetValue();
            if (null != custRet.Salutation)
                cust.Salutation = custRet.Salutation.GetValue();
            if (null != custRet.FirstName)
                cust.FirstName = custRet.FirstName.GetValue();
            if (null != custRet.MiddleName)
                cust.MiddleName = custRet.MiddleName.GetValue();
            if (null != custRet.LastName)
                cust.LastName = custRet.LastName.GetValue();
            if (null != custRet.Suffix)
                cust.Suffix = custRet.Suffix.GetValue();
            if (null != custRet.IsActive)
                cust.IsActive = custRet.IsActive.GetValue();
            if (null != custRet.Notes)
                cust.Notes = custRet.Notes.GetValue();
            
            //fill address objects
            if (null != custRet.Balance)
                cust.Balance = Convert.ToString(custRet.Balance.GetValue());
            if (null != custRet.BillAddress)
            {
                if (null != custRet.BillAddress.Addr1)
                    cust.AddrBill.Addr1 = custRet.BillAddress.Addr1.GetValue();
                if (null != custRet.BillAddress.Addr2)
                    cust.AddrBill.Addr2 = custRet.BillAddress.Addr2.GetValue();
                if (null != custRet.BillAddress.Addr3)
                    cust.AddrBill.Addr3 = custRet.BillAddress.Addr3.GetValue();
                if (null != custRet.BillAddress.Addr4)
                    cust.AddrBill.Addr4 = custRet.BillAddress.Addr4.GetValue();
                if (null != custRet.BillAddress.Addr5)
                    cust.AddrBill.Addr5 = custRet.BillAddress.Addr5.GetValue();
                if (null != custRet.BillAddress.City)
                    cust.AddrBill.City = custRet.BillAddress.City.GetValue();
                if (null != custRet.BillAddress.State)
                    cust.AddrBill.State = custRet.BillAddress.State.GetValue();
                if (null != custRet.BillAddress.PostalCode)
                    cust.AddrBill.Zip = custRet.BillAddress.PostalCode.GetValue();
                if (null != custRet.BillAddress.Country)
                    cust.AddrBill.Country = custRet.BillAddress.Country.GetValue();
            }
            if (null != custRet.ShipAddress)
            {
                if (null != custRet.ShipAddress.Addr1)
                    cust.AddrShip.Addr1 = custRet.ShipAddress.Addr1.GetValue();
                if (null != custRet.ShipAddress.Addr2)
                    cust.AddrShip.Addr2 = custRet.ShipAddress.Addr2.GetValue();
                if (null != custRet.ShipAddress.Addr3)
                    cust.AddrShip.Addr3 = custRet.ShipAddress.Addr3.GetValue();
                if (null != custRet.ShipAddress.Addr4)
                    cust.AddrShip.Addr4 = custRet.ShipAddress.Addr4.GetValue();
                if (null != custRet.ShipAddress.Addr5)
                    cust.AddrShip.Addr5 = custRet.ShipAddress.Addr5.GetValue();
                if (null != custRet.ShipAddress.City)
                    cust.AddrShip.City = custRet.ShipAddress.City.GetValue();
                if (null != custRet.ShipAddress.State)
                    cust.AddrShip.State = custRet.ShipAddress.State.GetValue();
                if (null != custRet.ShipAddress.PostalCode)
                    cust.AddrShip.Zip = custRet.ShipAddress.PostalCode.GetValue();
                if (null != custRet.ShipAddress.Country)
                    cust.AddrShip.Country = custRet.ShipAddress.Country.GetValue();
            }

            //contact fields
            if (null != custRet.Phone)
                cust.Phone = custRet.Phone.GetValue();
            if (null != custRet.Mobile)
                cust.MobilePhone = custRet.Mobile.GetValue();
            if (null != custRet.AltPhone)
                cust.AltPhone = custRet.AltPhone.GetValue();
            if (null != custRet.Email)
                cust.Email = custRet.Email.GetValue();
            if (null != custRet.Fax)
                cust.Fax = custRet.Fax.GetValue();
            if (null != custRet.Contact)
                cust.Contact = custRet.Contact.GetValue();
            if(null != custRet.AltContact)
                cust.AltContact = custRet.AltContact.GetValue();

            //additional fields
            if(null != custRet.AccountNumber)
                cust.AccountNumber = custRet.AccountNumber.GetValue();

            if (null != custRet.JobTypeRef)
            {
                AcctObj.AcctObjRef jobType = new AcctObj.AcctObjRef();
                jobType.ID = custRet.JobTypeRef.ListID.GetValue();
                jobType.FullName = custRet.JobTypeRef.FullName.GetValue();
                cust.JobObj.JobType = jobType;
            }

            return cust;
        }

        //selects all the customer objects between the two date ranges.
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList aRec = new ArrayList();

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ICustomerQuery custQuery = msgSetRequest.AppendCustomerQueryRq();

            //select between two date ranges..
            custQuery.ORCustomerListQuery.CustomerListFilter.FromModifiedDate.SetValue(dtStart, false);
            custQuery.ORCustomerListQuery.CustomerListFilter.ToModifiedDate.SetValue(dtEnd, false);

            // The active-status filter is left off for QBOE sessions, so those sessions return
            // inactive records too.
            if (!m_session.IsQBOE)
            {
                if (bActiveOnly)
                    custQuery.ORCustomerListQuery.CustomerListFilter.ActiveStatus.SetValue(
                        Interop.QBFC6.ENActiveStatus.asActiveOnly);
                else
                    custQuery.ORCustomerListQuery.CustomerListFilter.ActiveStatus.SetValue(
                        Interop.QBFC6.ENActiveStatus.asAll);
            }

            Interop.QBFC6.IMsgSetResponse msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

            Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
            int nStatus = response.StatusCode;
            // When the query fails, the list returned is empty, so an error and a true empty
            // result look the same to the caller; ErrorMsg holds the difference.
            if (0 != nStatus)
            {
                ErrorMsg = String.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return aRec;
            }

            Interop.QBFC6.ICustomerRetList custRetList = response.Detail as Interop.QBFC6.ICustomerRetList;
            for (int i = 0; i < custRetList.Count; i++)
            {
                Interop.QBFC6.ICustomerRet custRet = custRetList.GetAt(i);

                //ignore jobs, if IncludeJobs is false
                if(IncludeJobs || null == custRet.ParentRef)
                    aRec.Add(ParseCustomer(custRet));
            }

            return aRec;
        }

         //selects all the customer objects
        public override ArrayList SelectAll()
        {
            //pass today's time
            DateTime dtStart = DateTime.Parse("1/1/1985");
            DateTime dtEnd = DateTime.Now;

            return SelectByModTime(dtStart, dtEnd, true);
        }

        //gets the ID of the customer by name
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            AcctObj.Customer cust = obj as AcctObj.Customer;

            return GetID(cust, out sListID, out sEditSeq);
        }


        public override bool Delete(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest msgSetRequest = sessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ICustomerQuery custQuery = msgSetRequest.AppendCustomerQueryRq();

            //select just requires the ListID
            custQuery.ORCustomerListQuery.ListIDList.Add(sID);

            Interop.QBFC6.IMsgSetResponse msgSetResponse = sessionMgr.m_SessionManager.DoRequests(msgSetRequest);

            Interop.QBFC6.IResponse response = msgSetResponse.ResponseList.GetAt(0);
            int nStatus = response.StatusCode;
            // Returns null when the query fails; ErrorMsg and ErrorMsgVerbose hold the reason.
            if (0 != nStatus)
            {
                ErrorMsg = String.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return null;
            }

            Interop.QBFC6.ICustomerRetList custRetList = response.Detail as Interop.QBFC6.ICustomerRetList;
            Interop.QBFC6.ICustomerRet custRet = custRetList.GetAt(0);

            return ParseCustomer(custRet);
        }


        
    }
}
