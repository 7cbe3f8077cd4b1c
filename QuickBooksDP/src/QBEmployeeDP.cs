/*
 * Reads and writes QuickBooks employee records through QBFC. Each method gets the session from
 * QBSessionMgr.Instance(), appends one request to the message set returned by
 * GetLatestMsgSetRequest, sends it with DoRequests, and checks the first response's status code,
 * where zero means success. Update first calls GetID to turn the employee's full name into the
 * ListID and EditSequence that a modify request needs. SelectAll, SelectByModTime and Select turn
 * each returned record into an Employee through ParseEmployee. On failure, most methods fill
 * ErrorMsg with the short status message and ErrorMsgVerbose with the full details, which are also
 * logged through MsgLog.
 */
using System;
using System.Collections;

using Interop.QBFC6;

using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	public class QBEmployeeDP : QuickBooksDP
	{

		/// <summary>
		/// The InitDP flag is passed unchanged to the QuickBooksDP base constructor.
		/// </summary>
		public QBEmployeeDP(bool InitDP) : base(InitDP)
		{
		}

		/// <summary>
		/// Finds the employee whose full name equals obj.FullName and returns its ListID and
		/// EditSequence. On a non-zero status, both outputs stay empty strings and the result is
		/// false, and no ErrorMsg is set, so callers must supply their own message.
		/// </summary>
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			bool bSucceed = false;
			sListID = "";
			sEditSeq = "";

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IEmployeeQuery QBQuery = requestSet.AppendEmployeeQueryRq();
			// The lookup uses the full name only; obj.ID plays no part in finding the employee.
			QBQuery.ORListQuery.FullNameList.Add(obj.FullName);
			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			// Only the first response in the set is examined, matching the single query appended
			// above.
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode == 0)
			{
				IEmployeeRetList respList = response.Detail as IEmployeeRetList;
				// Only the first matching record is read, even if the query returned several.
				IEmployeeRet entityRet = respList.GetAt(0);
				sListID = entityRet.ListID.GetValue();
				sEditSeq = entityRet.EditSequence.GetValue();
				bSucceed = true;
			}
			return bSucceed;
		}

		/// <summary>
		/// Adds the object as a new QuickBooks employee; the cast throws InvalidCastException for
		/// any AcctObj that is not an Employee. On success, the ListID QuickBooks assigns is kept
		/// in m_sLastInsertID so callers can link to the new record.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bSucceed = true;
            AcctObj.Employee emp = (Employee)obj;

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IEmployeeAdd empAdd = requestSet.AppendEmployeeAddRq();

            // A string field is written only when it differs from String.Empty, so empty values
            // leave the QuickBooks field unset rather than sending a blank; Zip is sent as
            // PostalCode.
            if (String.Empty != emp.Address.Addr1)  empAdd.EmployeeAddress.Addr1.SetValue(emp.Address.Addr1);
            if (String.Empty != emp.Address.Addr2)  empAdd.EmployeeAddress.Addr2.SetValue(emp.Address.Addr2);
            if (String.Empty != emp.Address.Addr3)  empAdd.EmployeeAddress.Addr3.SetValue(emp.Address.Addr3);
            if (String.Empty != emp.Address.Addr4)  empAdd.EmployeeAddress.Addr4.SetValue(emp.Address.Addr4);
            if (String.Empty != emp.Address.City)   empAdd.EmployeeAddress.City.SetValue(emp.Address.City);
            if (String.Empty != emp.Address.State)  empAdd.EmployeeAddress.State.SetValue(emp.Address.State);
            if (String.Empty != emp.Address.Zip)    empAdd.EmployeeAddress.PostalCode.SetValue(emp.Address.Zip);

            if (String.Empty != emp.FirstName)      empAdd.FirstName.SetValue(emp.FirstName);
            if (String.Empty != emp.MiddleName)     empAdd.MiddleName.SetValue(emp.MiddleName);
            if (String.Empty != emp.LastName)       empAdd.LastName.SetValue(emp.LastName);
            if (String.Empty != emp.Phone)          empAdd.Phone.SetValue(emp.Phone);
            if (String.Empty != emp.Salutation)     empAdd.Salutation.SetValue(emp.Salutation);
            if (String.Empty != emp.Suffix)         empAdd.Suffix.SetValue(emp.Suffix);

            // Unlike the string fields, the payroll flag is always sent: true maps to
            // utcttUseTimeData and false to utcttDoNotUseTimeData.
            if (emp.UseTimeDataForPayroll)
                empAdd.EmployeePayrollInfo.UseTimeDataToCreatePaychecks.SetValue(ENUseTimeDataToCreatePaychecks.utcttUseTimeData);
            else
                empAdd.EmployeePayrollInfo.UseTimeDataToCreatePaychecks.SetValue(ENUseTimeDataToCreatePaychecks.utcttDoNotUseTimeData);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// Any non-zero status counts as failure; ErrorMsg gets just the status message, while
			// the verbose form with detail, code and severity goes to the log.
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("{0}", response.StatusMessage);
				this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Code={1}, Severity={2}, StatusMessage={3}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
				MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
				bSucceed = false;
                      
			}
			else
			{
                MsgLog.MsgLog.AddMessage(String.Format("customer successfully added"));
			}

			if (bSucceed)
			{
				// The Detail of an add response is a single IEmployeeRet, not a list, which is why
				// it is cast differently from the query methods.
				IEmployeeRet empRet = response.Detail as IEmployeeRet;
				this.m_sLastInsertID = empRet.ListID.GetValue();
			}
			return bSucceed;
		}

		/// <summary>
		/// Modifies an existing employee that is first located by full name through GetID. If no
		/// match is found, the method returns false with ErrorMsg set, and no modify request is
		/// built. As in Insert, only non-empty string fields are written, so this method cannot
		/// blank out a field, and the payroll flag is not sent at all.
		/// </summary>
		public override bool Update(AcctObj.AcctObj obj)
		{
            AcctObj.Employee emp = (Employee)obj;
			bool bSucceed = true;
			string sListID, sEditSeq;

			// check for existence of the employee
			if (false == this.GetID(obj, out sListID, out sEditSeq))
			{
				this.ErrorMsg = "Employee does not exist in QuickBooks";
				return false;
			}

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IEmployeeMod empMod = requestSet.AppendEmployeeModRq();
			// The modify is keyed by the ListID from the lookup just made, not by the object's ID.
			empMod.ListID.SetValue(sListID);
			// QuickBooks rejects a modify whose edit sequence is out of date, so a change made to
			// the employee between GetID and DoRequests makes this request fail with a non-zero
			// status.
			empMod.EditSequence.SetValue(sEditSeq);

			// now set requested fields
            if (String.Empty != emp.Address.Addr1)  empMod.EmployeeAddress.Addr1.SetValue(emp.Address.Addr1);
            if (String.Empty != emp.Address.Addr2)  empMod.EmployeeAddress.Addr2.SetValue(emp.Address.Addr2);
            if (String.Empty != emp.Address.Addr3)  empMod.EmployeeAddress.Addr3.SetValue(emp.Address.Addr3);
            if (String.Empty != emp.Address.Addr4)  empMod.EmployeeAddress.Addr4.SetValue(emp.Address.Addr4);
            if (String.Empty != emp.Address.City)   empMod.EmployeeAddress.City.SetValue(emp.Address.City);
            if (String.Empty != emp.Address.State)  empMod.EmployeeAddress.State.SetValue(emp.Address.State);
            if (String.Empty != emp.Address.Zip)    empMod.EmployeeAddress.PostalCode.SetValue(emp.Address.Zip);

            if (String.Empty != emp.FirstName)      empMod.FirstName.SetValue(emp.FirstName);
            if (String.Empty != emp.MiddleName)     empMod.MiddleName.SetValue(emp.MiddleName);
            if (String.Empty != emp.LastName)       empMod.LastName.SetValue(emp.LastName);
            if (String.Empty != emp.Phone)          empMod.Phone.SetValue(emp.Phone);
            if (String.Empty != emp.Salutation)     empMod.Salutation.SetValue(emp.Salutation);
            if (String.Empty != emp.Suffix)         empMod.Suffix.SetValue(emp.Suffix);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// ErrorMsg carries the short status message; ErrorMsgVerbose, which is also logged,
			// holds the detail, code and severity.
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("{0}", response.StatusMessage);
				this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
				bSucceed = false;
			}
			return bSucceed;
		}

		/// <summary>
		/// Delegates to SelectByModTime with a range from 1 January 1985 to the current time and
		/// bActiveOnly set to true, so inactive employees are never returned by this method.
		/// </summary>
		public override ArrayList SelectAll()
		{
			System.DateTime dtStart = System.DateTime.Parse("1/1/1985");
			System.DateTime dtEnd = System.DateTime.Now;
			return this.SelectByModTime(dtStart, dtEnd, true);
		}
        
		/// <summary>
		/// Queries employees whose modification time lies between dtStart and dtEnd; bActiveOnly
		/// picks asActiveOnly, otherwise asAll. On a non-zero status, the error is logged and an
		/// empty list is returned, so an empty result alone does not tell a caller whether the
		/// query failed; ErrorMsg has to be checked.
		/// </summary>
		public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
		{
			ArrayList empList = new ArrayList();
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IEmployeeQuery empQ = requestSet.AppendEmployeeQueryRq();
			empQ.ORListQuery.ListFilter.FromModifiedDate.SetValue(dtStart, false);
			empQ.ORListQuery.ListFilter.ToModifiedDate.SetValue(dtEnd, false);
            if (bActiveOnly)
            {
				empQ.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
            }
            else
            {
				empQ.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
            }

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("{0}", response.StatusMessage);
				this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
				return empList;
			}

			IEmployeeRetList respList = response.Detail as IEmployeeRetList;
			
			// Records are converted in the order QuickBooks returns them, one Employee per record.
			for (int i=0; i<respList.Count; i++)
			{
				IEmployeeRet empRet = respList.GetAt(i);
				empList.Add(this.ParseEmployee(empRet));
			}
			return empList;
		}
        /// <summary>
        /// Builds an Employee from a QBFC record. An optional field absent from the record is null
        /// in QBFC, so each field is copied only when present, and absent fields keep the values a
        /// new Employee starts with. The record's Name fills FullName and Mobile fills MobilePhone.
        /// </summary>
        protected Employee ParseEmployee(Interop.QBFC6.IEmployeeRet empSrc)
        {
			Employee emp = new Employee();
			if (null != empSrc.ListID)				emp.ID = empSrc.ListID.GetValue();
			if (null != empSrc.Name)				emp.FullName = empSrc.Name.GetValue();
			if (null != empSrc.FirstName)			emp.FirstName = empSrc.FirstName.GetValue();
			if (null != empSrc.MiddleName)			emp.MiddleName = empSrc.MiddleName.GetValue();
			if (null != empSrc.LastName)			emp.LastName = empSrc.LastName.GetValue();
			if (null != empSrc.Phone)				emp.Phone = empSrc.Phone.GetValue();
			if (null != empSrc.AltPhone)			emp.AltPhone = empSrc.AltPhone.GetValue();
			if (null != empSrc.Mobile)				emp.MobilePhone = empSrc.Mobile.GetValue();
			if (null != empSrc.Email)				emp.Email = empSrc.Email.GetValue();
			if (null != empSrc.IsActive)			emp.IsActive = empSrc.IsActive.GetValue();
			if (null != empSrc.Suffix)				emp.Suffix = empSrc.Suffix.GetValue();
            // Payroll details are read inside a try. Any exception here is logged and forces
            // UseTimeDataForPayroll to false instead of aborting the whole parse; payroll items
            // added before the exception remain in PayrollItems.
            try
            {
                if (null != empSrc.EmployeePayrollInfo)
                {
                    if (null != empSrc.EmployeePayrollInfo.UseTimeDataToCreatePaychecks)
                    {
                        // The flag is true only for utcttUseTimeData; any other enum value reads
                        // as false.
                        emp.UseTimeDataForPayroll =
                            (empSrc.EmployeePayrollInfo.UseTimeDataToCreatePaychecks.GetValue() == ENUseTimeDataToCreatePaychecks.utcttUseTimeData) ? true : false;
                    }
                    if ((null != empSrc.EmployeePayrollInfo.OREarnings) && (null != empSrc.EmployeePayrollInfo.OREarnings.EarningsList))
                    {
                        for (int i = 0; i < empSrc.EmployeePayrollInfo.OREarnings.EarningsList.Count; i++)
                        {
                            // Each earnings line becomes one AcctObjRef holding the wage payroll
                            // item's ListID and full name; the earnings amounts themselves are not
                            // copied.
                            AcctObjRef payrollRef = new AcctObjRef();
                            IEarnings earning = empSrc.EmployeePayrollInfo.OREarnings.EarningsList.GetAt(i);
                            payrollRef.ID = earning.PayrollItemWageRef.ListID.GetValue();
                            payrollRef.FullName = earning.PayrollItemWageRef.FullName.GetValue();
                            emp.PayrollItems.Add(payrollRef);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MsgLog.MsgLog.AddMessage(String.Format("Exception retrieving payroll info for emp. Details: {0}", exc.Message));
                emp.UseTimeDataForPayroll = false;
            }
			// The address is copied only when the record has one, field by field, with PostalCode
			// going to Zip.
			if (null != empSrc.EmployeeAddress)
			{
				if (null != empSrc.EmployeeAddress.Addr1)			emp.Address.Addr1 = empSrc.EmployeeAddress.Addr1.GetValue();
				if (null != empSrc.EmployeeAddress.Addr2)			emp.Address.Addr2 = empSrc.EmployeeAddress.Addr2.GetValue();
				if (null != empSrc.EmployeeAddress.Addr3)			emp.Address.Addr3 = empSrc.EmployeeAddress.Addr3.GetValue();
				if (null != empSrc.EmployeeAddress.Addr4)			emp.Address.Addr4 = empSrc.EmployeeAddress.Addr4.GetValue();
				if (null != empSrc.EmployeeAddress.City)			emp.Address.City = empSrc.EmployeeAddress.City.GetValue();
				if (null != empSrc.EmployeeAddress.State)			emp.Address.State = empSrc.EmployeeAddress.State.GetValue();
				if (null != empSrc.EmployeeAddress.PostalCode)		emp.Address.Zip = empSrc.EmployeeAddress.PostalCode.GetValue();
			}
            return emp;
        }

		/// <summary>
		/// Fetches one employee by ListID. It returns null on a non-zero status, the parsed first
		/// record on success, and a fresh empty Employee if Detail is not an employee list.
		/// </summary>
		public override AcctObj.AcctObj Select(string sID)
		{
			Employee emp = new Employee();
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IEmployeeQuery empQ = requestSet.AppendEmployeeQueryRq();
			empQ.ORListQuery.ListIDList.Add(sID);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("{0}", response.StatusMessage);
				this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
				return null;
			}

			IEmployeeRetList empList = response.Detail as IEmployeeRetList;
			if (null != empList)
			{
				IEmployeeRet empSrc = empList.GetAt(0);
                emp = this.ParseEmployee(empSrc);
			}
			return emp;
		}
	}
}
