/*
 * Holds a name's company, contact, address, phone, fax, email and account number as public string
 * fields, each starting as an empty string rather than null, plus an active flag that starts true;
 * no behavior is added to AcctObj.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class OtherName : AcctObj
    {
        public String m_sName = "";
        public String m_sCoName = "";
        public String m_sContact = "";
        public String m_sAddr1 = "";
        public String m_sAddr2 = "";
        public String m_sAddr3 = "";
        public String m_sCity = "";
        public String m_sState = "";
        public String m_sZip = "";
        public String m_sPhone = "";
        public String m_sMobilePhone = "";
        public String m_sAltPhone = "";
        public String m_sFax = "";
        public String m_sEmail = "";
        public String m_sAccountNum = "";
        public Boolean m_bIsActive = true;
    }//end class OtherName
}
