/*
 * Bundles a customer, line item and transaction lists, a date and text fields as public members
 * without behavior; the customer and lists start null and the date is the construction time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
  public class CreditMemo_depr : AcctObj
  {
    public Customer m_cust;
    public List<LineItem> m_listItems;
    public List<Transaction> m_listTxns;
    public DateTime m_dtTxnDate = DateTime.Now;
    public string m_sRefNumber = "";
    public string m_sPONumber = "";

    public string m_sCustMessage = "";
    public bool m_bIsPaid = false;
    public string m_sMemo = "";
    public string m_sTermsID = "";
  }
}
