using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
  /// <summary>
  /// Reference to another record by ID and full name. Empty incoming values never overwrite what is
  /// already set, so a partial field list keeps the existing data.
  /// </summary>
  public class AcctObjRef : AcctObj
  {
    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      dfList.Add(new DataField(sPrefix + "ID"));
      dfList.Add(new DataField(sPrefix + "Full Name"));
      return dfList;
    }
    
    /// <summary>
    /// Only non-empty values are applied. A present field with a null Value throws on ToString.
    /// </summary>
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      if (null != (df = GetDataField(dfList, "ID")))
      { 
        if ( (String.Empty != df.Value.ToString())) 
        { 
          ID = df.Value.ToString();
        }
      }
      if (null != (df = GetDataField(dfList, "Full Name")))
      { 
        if ( (String.Empty != df.Value.ToString())) 
        { 
          FullName = df.Value.ToString();
        }
      }
    }
    
    /// <summary>
    /// Fills only the fields the manager already holds and leaves unknown names alone. A null field
    /// list returns null, and callers merge that result back in.
    /// </summary>
    public override List<DataField> ConvertToFields(DataFieldMgr mgr)
    {
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (null != (df = GetDataField(mgr.Fields, "ID")))
      { 
        df.Value = ID;
      }
      if (null != (df = GetDataField(mgr.Fields, "Full Name")))
      { 
        df.Value = FullName;
      }

      return mgr.Fields;
    }
  }
    
  /// <summary>
  /// One debit or credit line of a journal entry. The side is not stored here: Amount is unsigned,
  /// and the caller picks debit or credit when converting.
  /// </summary>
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
    /// Field order is the account reference, then amounts, memo and billable flag, then the entity
    /// reference (named "Name") and the class reference. Each reference gets a prefix plus
    /// DataField.FieldDelimiter so FilterFieldList can split it out again.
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
    /// Debit is read before credit, and each is taken only while Amount is still 0. If both are
    /// non-zero, the debit wins. For example, debit 50 and credit 20 give Amount 50.
    /// </summary>
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      // A missing field makes df null, so df.Value throws inside the try. The exception is
      // swallowed and dTemp keeps its previous value.
      df = GetDataField(dfList, "Debit Amount");
      double dTemp = 0.0;
      try 
      { 
        dTemp = Convert.ToDouble(df.Value);
      } 
      catch {}
      if (0.0 == Amount && null != df && null != df.Value && 0.0 != dTemp)
      { 
        Amount = dTemp;
      }

      // dTemp is not reset here, so a failed credit conversion leaves the debit value in it. The
      // Amount == 0 guard only lets that value through when the debit was itself zero or absent.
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
        // Convert.ToBoolean throws on text that is not "True" or "False", and nothing here catches
        // it.
        IsBillable = Convert.ToBoolean(df.Value);
      }

      // extract the DataRefs that are part of this class.
      List<DataField> subList = FilterFieldList(dfList, "Account");
      this.Account.UpdateFromFields(subList);
      subList = FilterFieldList(dfList, "Name");
      this.Entity.UpdateFromFields(subList);
      subList = FilterFieldList(dfList, "Class");
      this.Class.UpdateFromFields(subList);
    }
    
    /// <summary>
    /// bIsCreditItem chooses which amount column gets Amount. The other column is cleared to null
    /// so one line never shows both sides.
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

  /// <summary>
  /// Credit and debit lines are kept in separate lists. Each call to UpdateFromFields adds at most
  /// one line.
  /// </summary>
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

    protected DateTime m_dtTxn = DateTime.MinValue;
    protected string m_sRefNumber = String.Empty;
    protected ArrayList m_listCredit = new ArrayList();
    protected ArrayList m_listDebit = new ArrayList();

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
    /// Reads the header fields, then builds one line from the "Line Item" subfields. A positive
    /// credit amount files the line under credits. Otherwise a positive debit amount files it under
    /// debits. A line with neither is dropped.
    /// </summary>
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      if (null != (df = GetDataField(dfList, "Txn Date")))
      { 
        // Convert.ToDateTime throws on text it cannot parse as a date.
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
      // The sign test is strict, so a negative or zero amount is not treated as a credit.
      if (null != df && 0.0 < dTemp)
      { CreditList.Add(jel); }
      else 
      {
        df = GetDataField(dfList, sPrefix + DataField.FieldDelimiter + "Debit Amount");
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
    /// Writes only the header fields. Lines in CreditList and DebitList are not turned into fields
    /// here.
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
  
  /// <summary>
  /// Item record mapped to flat fields. FullName falls back to Name after an update.
  /// </summary>
  public class Item : AcctObj
  {
    protected string    m_sName           = "";
    protected string    m_sDescription    = "";
    protected double    m_dItemPrice      = 0.0;
    protected string    m_sExpAcctRef     = "";
    protected double    m_dQuantityOnHand = 0;
    protected bool      m_bIsActive       = true;
    protected double    m_dItemCost       = 0.0;
    protected string    m_sClassRef       = "";
    protected bool      m_bIsTaxable      = false;
    protected AcctObjRef    m_SalesTaxCodeRef = new AcctObjRef();
    protected eItemType m_eItemType       = eItemType.eNonInventoryPart;

    protected AcctObjRef    m_refPreferredVendor = new AcctObjRef();
    protected string    m_sManufacturer = "";
    protected AcctObjRef    m_refCOGSAcct = new AcctObjRef();
    protected AcctObjRef    m_refAssetAcct = new AcctObjRef();
    protected Account   m_acctIncome = new Account();
    protected AcctObjRef    m_refParent = new AcctObjRef();
    protected List<DataExtField> m_listExtFields = new List<DataExtField>();

    public Item() {}
    
    // Copy constructor. FullName and ID are not copied: the copy is a new record, named by the
    // caller.
    public Item(Item rhs)
    {
      m_sName = rhs.m_sName;
      m_sDescription = rhs.m_sDescription;
      m_dItemPrice = rhs.m_dItemPrice;
      m_sExpAcctRef = rhs.m_sExpAcctRef;
      m_dQuantityOnHand = rhs.m_dQuantityOnHand;
      m_bIsActive = rhs.m_bIsActive;
      m_dItemCost = rhs.m_dItemCost;
      m_sClassRef = rhs.m_sClassRef;
      m_bIsTaxable = rhs.m_bIsTaxable;
      m_SalesTaxCodeRef.ID = rhs.m_SalesTaxCodeRef.ID;
      m_SalesTaxCodeRef.FullName = rhs.m_SalesTaxCodeRef.FullName;
      m_eItemType = rhs.m_eItemType;
      m_sManufacturer = rhs.Manufacturer;
      m_refAssetAcct.FullName = rhs.m_refAssetAcct.FullName;
      m_refCOGSAcct.FullName = rhs.m_refCOGSAcct.FullName;
    }
    
    public string ClassRef
    {
      get { return m_sClassRef; }
      set { m_sClassRef = value; }
    }
    
    public double ItemCost
    {
      get { return m_dItemCost; }
      set { m_dItemCost = value; }
    }

    public bool IsActive
    {
      get { return m_bIsActive; }
      set { m_bIsActive = value; }
    }
    
    public double QuantityOnHand
    {
      get { return m_dQuantityOnHand; }
      set { m_dQuantityOnHand = value; }
    }
    
    public string ExpAcctRef
    {
      get { return m_sExpAcctRef; }
      set { m_sExpAcctRef = value; }
    }
    
    public double ItemPrice
    {
      get { return m_dItemPrice; }
      set { m_dItemPrice = value; }
    }
    
    public string Description
    {
      get { return m_sDescription; }
      set { m_sDescription = value; }
    }

    public string Name
    {
      get { return m_sName; }
      set { m_sName = value; }
    }
    
    public bool IsTaxable
    {
      get { return m_bIsTaxable; }
      set { m_bIsTaxable = value; }
    }
    
    public AcctObjRef SalesTaxCode
    {
      get { return m_SalesTaxCodeRef; }
      set { m_SalesTaxCodeRef = value; }
    }
    
    public eItemType ItemType
    {
      get { return m_eItemType; }
      set { m_eItemType = value; }
    }
    
    public AcctObjRef PreferredVendor
    {
      get { return m_refPreferredVendor; }
      set { m_refPreferredVendor = value; }
    }
    
    public AcctObjRef COGSAcct
    {
      get { return m_refCOGSAcct; }
      set { m_refCOGSAcct = value; }
    }
    
    public AcctObjRef AssetAcct
    {
      get { return m_refAssetAcct; }
      set { m_refAssetAcct = value; }
    }
    
    public string Manufacturer
    {
      get { return m_sManufacturer; }
      set { m_sManufacturer = value; }
    }
    
    public Account IncomeAccount
    {
      get { return m_acctIncome; }
      set { m_acctIncome = value; }
    }
    
    public AcctObjRef Parent
    {
      get { return m_refParent; }
      set { m_refParent = value; }
    }
    
    public List<DataExtField> ExtFields
    {
      get { return m_listExtFields; }
      set { m_listExtFields = value; }
    }

    public override List<DataField> GetDataFields(string sPrefix)
    {
      List<DataField> dfList = new List<DataField>();
      dfList.Add(new DataField(sPrefix + "Full Name"));
      dfList.Add(new DataField(sPrefix + "Name"));
      dfList.Add(new DataField(sPrefix + "ID"));
      dfList.Add(new DataField(sPrefix + "Description"));
      dfList.Add(new DataField(sPrefix + "Item Price"));
      dfList.Add(new DataField(sPrefix + "Item Cost"));
      dfList.Add(new DataField(sPrefix + "Quantity On Hand"));
      dfList.Add(new DataField(sPrefix + "Is Active"));
      dfList.Add(new DataField(sPrefix + "Is Taxable"));
      dfList.Add(new DataField(sPrefix + "Manufacturer"));
      
      return dfList;
    }
    
    public override void UpdateFromFields(List<DataField> dfList)
    {
      DataField df = null;
      if (null != (df = GetDataField(dfList, "Full Name")))
      { 
        FullName = df.Value.ToString();
      }
      if (null != (df = GetDataField(dfList, "Name")))
      { 
        Name = df.Value.ToString();
      }
      if (null != (df = GetDataField(dfList, "ID")))
      { 
        ID = df.Value.ToString();
      }
      if (null != (df = GetDataField(dfList, "Description")))
      { 
        Description = df.Value.ToString();
      }
      if (null != (df = GetDataField(dfList, "Item Price")))
      { 
        if ( "" != df.Value.ToString()) 
        { 
          ItemPrice = Convert.ToDouble(df.Value.ToString());
        }
      }
      if (null != (df = GetDataField(dfList, "Item Cost")))
      { 
        if ( "" != df.Value.ToString()) 
        { 
          ItemCost = Convert.ToDouble(df.Value.ToString());
        }
      }
      if (null != (df = GetDataField(dfList, "Quantity On Hand")))
      { 
        if ( "" != df.Value.ToString()) 
        { 
          QuantityOnHand = Convert.ToDouble(df.Value.ToString());
        }
      }
      // An empty value resets IsActive to true, unlike the other flags, which keep their current
      // value when empty.
      if (null != (df = GetDataField(dfList, "Is Active")))
      { 
        if (String.Empty != df.Value.ToString()) 
        { 
          IsActive = Boolean.Parse(df.Value.ToString());
        }
        else 
        {
          IsActive = true;
        }
      }
      if (null != (df = GetDataField(dfList, "Is Taxable")))
      { 
        if ( "" != df.Value.ToString()) 
        { 
          IsTaxable = Convert.ToBoolean(df.Value.ToString());
        }
      }
      if (null != (df = GetDataField(dfList, "Manufacturer")))
      { 
        Manufacturer = df.Value.ToString();
      }
      
      // Runs last, so a Name read in this call can fill an empty FullName.
      if (FullName == "")
      { FullName = Name; }
    }

    public override List<DataField> ConvertToFields(DataFieldMgr mgr)
    {
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      if (null != (df = GetDataField(mgr.Fields, "Full Name")))
      { 
        df.Value = FullName;
      }
      if (null != (df = GetDataField(mgr.Fields, "Name")))
      { 
        df.Value = Name;
      }
      if (null != (df = GetDataField(mgr.Fields, "ID")))
      { 
        df.Value = ID;
      }
      if (null != (df = GetDataField(mgr.Fields, "Description")))
      { 
        df.Value = Description;
      }
      if (null != (df = GetDataField(mgr.Fields, "Item Price")))
      { 
        df.Value = ItemPrice;
      }
      if (null != (df = GetDataField(mgr.Fields, "Item Cost")))
      { 
        df.Value = ItemCost;
      }
      if (null != (df = GetDataField(mgr.Fields, "Quantity On Hand")))
      { 
        df.Value = QuantityOnHand;
      }
      if (null != (df = GetDataField(mgr.Fields, "Is Active")))
      { 
        df.Value = IsActive;
      }
      if (null != (df = GetDataField(mgr.Fields, "Is Taxable")))
      { 
        df.Value = IsTaxable;
      }
      if (null != (df = GetDataField(mgr.Fields, "Manufacturer")))
      { 
        df.Value = Manufacturer;
      }
      
      return mgr.Fields;
    }
  }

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
