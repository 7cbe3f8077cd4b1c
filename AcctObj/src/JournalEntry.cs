/*
 * Models a journal entry made of header fields and lines, where each line holds one Amount and its
 * side, debit or credit, is kept outside the line. JournalEntryLine reads its columns back in
 * UpdateFromFields and writes them in ConvertToFields, which takes a credit flag that picks the
 * column for Amount. JournalEntry lists its header columns plus one line's columns under "Line
 * Item". Each UpdateFromFields call parses one line and appends it to CreditList or DebitList,
 * depending on which amount is positive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
  public class JournalEntryLine : AcctObj
  {
    public double Amount
    {
      get { return m_dAmount; }
      set { m_dAmount = value; }
    }

    public string Memo
    {
      get { return m_sMemo; }
      set { m_sMemo = value; }
    }
    
    public bool IsBillable
    {
      get { return m_bIsBillable; }
      set { m_bIsBillable = value; }
    }

    // DataRefs
    public AcctObjRef Account
    {
      get { return m_refAcct; }
      set { m_refAcct = value; }
    }

    public AcctObjRef Entity
    {
      get { return m_refEntity; }
      set { m_refEntity = value; }
    }
    
    public AcctObjRef Class
    {
      get { return m_refClass; }
      set { m_refClass = value; }
    }
    
    protected AcctObjRef m_refAcct = new AcctObjRef();
    protected double m_dAmount = 0;
    protected string m_sMemo = String.Empty;
    protected AcctObjRef m_refEntity = new AcctObjRef();
    protected bool m_bIsBillable = false;
    protected AcctObjRef m_refClass = new AcctObjRef();

    /// <summary>
    /// Columns come in this order: the account reference's columns, the two amount columns, memo
    /// and billable flag, then the Name and Class references; Entity is read from and written to
    /// the "Name" prefix.
    /// </summary>
    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      
      string sLocPrefix = sPrefix + "Account" + DataField.FieldDelimiter;
      List<DataField> subList = new AcctObjRef().GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }

      dfList.Add(new DataField(sPrefix + "Debit Amount"));
      dfList.Add(new DataField(sPrefix + "Credit Amount"));
      dfList.Add(new DataField(sPrefix + "Memo"));
      dfList.Add(new DataField(sPrefix + "Is Billable"));
    
      // adding the DataRefs that are part of this class.
      sLocPrefix = sPrefix + "Name" + DataField.FieldDelimiter;
      subList = new AcctObjRef().GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }
      sLocPrefix = sPrefix + "Class" + DataField.FieldDelimiter;
      subList = new AcctObjRef().GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }
      
      return dfList;
    }
    
    /// <summary>
    /// Debit Amount is tried before Credit Amount, and each is taken only while Amount is still 0
    /// and the parsed value is nonzero, so a debit wins over a credit and an Amount already set is
    /// kept; debit "0" with credit "25.5" gives Amount 25.5.
    /// </summary>
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      df = GetDataField(dfList, "Debit Amount");
      double dTemp = 0.0;
      // A missing column or a value that cannot be parsed throws inside the try and is swallowed,
      // leaving dTemp unchanged.
      try 
      { 
        dTemp = Convert.ToDouble(df.Value);
      } 
      catch {}
      if (0.0 == Amount && null != df && null != df.Value && 0.0 != dTemp)
      { 
        Amount = dTemp;
      }

      df = GetDataField(dfList, "Credit Amount");
      try 
      { 
        dTemp = Convert.ToDouble(df.Value);
      } 
      catch {}
      if (0.0 == Amount && null != df && null != df.Value && 0.0 != dTemp)
      { 
        Amount = dTemp;
      }

      if (null != (df = GetDataField(dfList, "Memo")))
      { 
        Memo = df.Value.ToString();
      }

      if (null != (df = GetDataField(dfList, "Is Billable")))
      { 
        IsBillable = Convert.ToBoolean(df.Value);
      }

      // extract the DataRefs that are part of this class.
      List<DataField> subList = FilterFieldList(dfList, "Account");
      // Each reference is updated from the columns FilterFieldList selects by its prefix: Account,
      // Name for Entity, and Class.
      this.Account.UpdateFromFields(subList);
      subList = FilterFieldList(dfList, "Name");
      this.Entity.UpdateFromFields(subList);
      subList = FilterFieldList(dfList, "Class");
      this.Class.UpdateFromFields(subList);
    }
    
    /// <summary>
    /// The caller states the side: Amount goes into that column and the other column's value is set
    /// to null, so a credit line of 40 yields Credit Amount 40 and a null Debit Amount.
    /// </summary>
    public List<DataField> ConvertToFields(DataFieldMgr mgr, bool bIsCreditItem)
    {
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (!bIsCreditItem)
      { 
        if (null != (df = GetDataField(mgr.Fields, "Debit Amount")))
        { 
          df.Value = Amount;
        }
        if (null != (df = GetDataField(mgr.Fields, "Credit Amount")))
        { 
          df.Value = null;
        }
      }
      else
      { 
        if (null != (df = GetDataField(mgr.Fields, "Credit Amount")))
        { 
          df.Value = Amount;
        }
        if (null != (df = GetDataField(mgr.Fields, "Debit Amount")))
        { 
          df.Value = null;
        }
      }
      if (null != (df = GetDataField(mgr.Fields, "Memo")))
      { 
        df.Value = Memo;
      }
      if (null != (df = GetDataField(mgr.Fields, "Is Billable")))
      { 
        df.Value = IsBillable;
      }

      // for building the DataRefs that are part of this class.
      DataFieldMgr subMgr = new DataFieldMgr();
      // Each reference gets its own DataFieldMgr holding only its prefixed columns, and the merged
      // list is assigned back to mgr.Fields before the next prefix is filtered, so later steps see
      // the earlier results.
      subMgr.Fields = FilterFieldList(mgr.Fields, "Account");
      subMgr.Fields = this.Account.ConvertToFields(subMgr);
      mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Account");

      subMgr = new DataFieldMgr();
      subMgr.Fields = FilterFieldList(mgr.Fields, "Class");
      subMgr.Fields = this.Class.ConvertToFields(subMgr);
      mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Class");

      subMgr = new DataFieldMgr();
      subMgr.Fields = FilterFieldList(mgr.Fields, "Name");
      subMgr.Fields = this.Entity.ConvertToFields(subMgr);
      mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Name");

      return mgr.Fields;
    }
  }

  public class JournalEntry : AcctObj
  {
    public DateTime TxnDate
    {
      get { return m_dtTxn; }
      set { m_dtTxn = value; }
    }
    
    public string RefNumber
    {
      get { return m_sRefNumber; }
      set { m_sRefNumber = value; }
    }

    public ArrayList CreditList
    {
      get { return m_listCredit; }
    }

    public ArrayList DebitList
    {
      get { return m_listDebit; }
    }

    /// <summary>
    /// Starts at DateTime.MinValue, and ConvertToFields writes that value unchanged when no date
    /// has been read.
    /// </summary>
    protected DateTime m_dtTxn = DateTime.MinValue;
    protected string m_sRefNumber = String.Empty;
    protected ArrayList m_listCredit = new ArrayList();
    protected ArrayList m_listDebit = new ArrayList();

    /// <summary>
    /// Only one set of line columns is listed, under "Line Item" and without sPrefix, so one row of
    /// fields describes the header plus a single line.
    /// </summary>
    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      dfList.Add(new DataField(sPrefix + "Txn Date"));
      dfList.Add(new DataField(sPrefix + "Reference Number"));
      
      // for adding the DataRefs that are part of this class.
      string sLocPrefix = "Line Item" + DataField.FieldDelimiter;
      List<DataField> subList = new JournalEntryLine().GetDataFields(sLocPrefix);
      if (null != subList)
      { dfList.AddRange(subList); }

      return dfList;
    }
    
    /// <summary>
    /// Each call parses the header and exactly one line from dfList; repeated calls accumulate
    /// lines in CreditList and DebitList, while the header keeps the last values read.
    /// </summary>
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      if (null != (df = GetDataField(dfList, "Txn Date")))
      { 
        TxnDate = Convert.ToDateTime(df.Value);
      }
      if (null != (df = GetDataField(dfList, "Reference Number")))
      { 
        RefNumber = df.Value.ToString();
      }

      string sPrefix = "Line Item";
      List<DataField> subList = FilterFieldList(dfList, sPrefix);
      JournalEntryLine jel = new JournalEntryLine();
      jel.UpdateFromFields(subList);
      
      df = GetDataField(dfList, sPrefix + DataField.FieldDelimiter + "Credit Amount");
      double dTemp = 0.0;
      try 
      { 
        dTemp = Convert.ToDouble(df.Value);
      } 
      catch {}
      // Credit is checked first. A positive credit sends the line to CreditList; otherwise a
      // positive debit sends it to DebitList. A line with neither, such as credit "0" and debit
      // "-5", is parsed but added to neither list.
      if (null != df && 0.0 < dTemp)
      { CreditList.Add(jel); }
      else 
      {
        df = GetDataField(dfList, sPrefix + DataField.FieldDelimiter + "Debit Amount");
        // Reset so that a failed debit parse does not reuse the credit value.
        dTemp = 0.0;
        try 
        { 
          dTemp = Convert.ToDouble(df.Value);
        } 
        catch {}
        if (null != df && 0.0 < dTemp)
        { DebitList.Add(jel); }
      }
    }
    
    /// <summary>
    /// Writes only the header columns; CreditList and DebitList are not converted here.
    /// </summary>
    public override List<DataField> ConvertToFields(DataFieldMgr mgr)
    {
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (null != (df = GetDataField(mgr.Fields, "Txn Date")))
      { 
        df.Value = TxnDate;
      }
      if (null != (df = GetDataField(mgr.Fields, "Reference Number")))
      { 
        df.Value = RefNumber;
      }
      
      return mgr.Fields;
    }    
  }
}
