/*
 * Models an expense transaction and maps it to a flat list of named DataField columns.
 * GetDataFields lists the column names: date, reference number and memo, then the vendor
 * reference's columns under "Vendor" and an empty ExpenseLineItem's columns under "Expense Line
 * Item". ConvertToFields fills the values of the columns found by GetDataField in a DataFieldMgr,
 * and has VendorRef fill the vendor subset before merging it back. ExpenseTxn is a separate holder
 * that pairs a reference number with an ID.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
  public class ExpenseTxn
  {
    public string m_sRefNumber = String.Empty;
    public string m_sID = String.Empty;
    
    public ExpenseTxn() {}
    public ExpenseTxn(string sRefNum, string sID)
    {
      m_sRefNumber = sRefNum;
      m_sID = sID;
    }
  }
  
  public class Expense : AcctObj
  {
    public string RefNumber
    {
      get { return m_sRefNumber; }
      set { m_sRefNumber = value; }
    }

    public string Memo
    {
      get { return m_sMemo; }
      set { m_sMemo = value; }
    }
    
    public List<ExpenseLineItem> ExpenseLineItems
    {
      get { return m_ExpenseLineItems; }
      set { m_ExpenseLineItems = value; }
    }

    public List<ItemLineItem> ItemLineItems
    {
      get { return m_ItemLineItems; }
      set { m_ItemLineItems = value; }
    }
    
    public AcctObjRef VendorRef
    {
      get { return m_refVendor; }
      set { m_refVendor = value; }
    }
    
    public DateTime TxnDate
    {
      get { return m_dtTxn; }
      set { m_dtTxn = value; }
    }

    protected List<ExpenseLineItem> m_ExpenseLineItems = new List<ExpenseLineItem>();
    protected List<ItemLineItem> m_ItemLineItems = new List<ItemLineItem>();
    protected AcctObjRef m_refVendor = new AcctObjRef();
    protected string m_sRefNumber = String.Empty;
    protected string m_sMemo = String.Empty;
    /// <summary>
    /// Defaults to the current date, so ConvertToFields writes a date unless TxnDate has been set
    /// to DateTime.MinValue.
    /// </summary>
    protected DateTime m_dtTxn = DateTime.Today;
    
    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      dfList.Add(new DataField(sPrefix + "Txn Date"));
      dfList.Add(new DataField(sPrefix + "Reference Number"));
      dfList.Add(new DataField(sPrefix + "Memo"));
      
      // for adding the DataRefs that are part of this class.
      string sLocPrefix = "Vendor" + DataField.FieldDelimiter;
      List<DataField> subList = m_refVendor.GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }
  
      sLocPrefix = "Expense Line Item" + DataField.FieldDelimiter;
      // A fresh ExpenseLineItem is used only to get column names, so the entries in
      // ExpenseLineItems and ItemLineItems add no columns here.
      subList = new ExpenseLineItem().GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }

      return dfList;
    }

    public override List<DataField> ConvertToFields(DataFieldMgr mgr)
    {
      // Returns null without writing anything when the manager has no field list.
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (null != (df = GetDataField(mgr.Fields, "Txn Date")))
      { 
        if (DateTime.MinValue != TxnDate)
        { 
          df.Value = TxnDate;
        }
      }
      if (null != (df = GetDataField(mgr.Fields, "Reference Number")))
      { 
        df.Value = RefNumber;
      }
      if (null != (df = GetDataField(mgr.Fields, "Memo")))
      { 
        df.Value = Memo;
      }
      
      // for adding the DataRefs that are part of this class.
      DataFieldMgr subMgr = new DataFieldMgr();
      // The vendor columns are filtered out, filled by VendorRef in a separate manager, then
      // merged back under the same prefix, and the merged list replaces mgr.Fields.
      subMgr.Fields = FilterFieldList(mgr.Fields, "Vendor");
      subMgr.Fields = VendorRef.ConvertToFields(subMgr);
      mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Vendor");
      return mgr.Fields;
    }
  }
}
