/*
 * Item record that carries pricing, stock, tax and account settings, and maps a subset of them to
 * and from flat DataField columns. GetDataFields lists the ten mapped columns under a prefix.
 * UpdateFromFields parses whichever of them are present into the properties, and ConvertToFields
 * writes the properties back into a DataFieldMgr's existing columns. References, accounts,
 * ItemType, Parent and ExtFields are not mapped; they change only through their properties or the
 * copy constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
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
    /// <summary>
    /// A new Item is a non-inventory part until ItemType is set.
    /// </summary>
    protected eItemType m_eItemType       = eItemType.eNonInventoryPart;

    protected AcctObjRef    m_refPreferredVendor = new AcctObjRef();
    protected string    m_sManufacturer = "";
    protected AcctObjRef    m_refCOGSAcct = new AcctObjRef();
    protected AcctObjRef    m_refAssetAcct = new AcctObjRef();
    /// <summary>
    /// IncomeAccount is a full Account object, while the other accounts are AcctObjRef references
    /// or, for ExpAcctRef, a plain string.
    /// </summary>
    protected Account   m_acctIncome = new Account();
    protected AcctObjRef    m_refParent = new AcctObjRef();
    /// <summary>
    /// ExtFields is neither read by UpdateFromFields nor written by ConvertToFields.
    /// </summary>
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
      // Copies the ID and FullName into this item's own AcctObjRef, so editing the copy's sales
      // tax code leaves rhs untouched.
      m_SalesTaxCodeRef.ID = rhs.m_SalesTaxCodeRef.ID;
      m_SalesTaxCodeRef.FullName = rhs.m_SalesTaxCodeRef.FullName;
      m_eItemType = rhs.m_eItemType;
      m_sManufacturer = rhs.Manufacturer;
      // Only FullName is copied for the asset and COGS accounts, so their IDs stay empty.
      // PreferredVendor, IncomeAccount, Parent and ExtFields keep the copy's fresh defaults.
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

    /// <summary>
    /// Only these ten properties are mapped; each column name is the prefix plus a bare name that
    /// UpdateFromFields and ConvertToFields look up.
    /// </summary>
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
      // A present but empty Full Name column sets FullName to "", which the last step then fills
      // from Name, e.g. Name "Bolt" gives FullName "Bolt".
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
          // Boolean.Parse takes "true" or "false" in any letter case, ignoring surrounding spaces,
          // and throws FormatException on anything else such as "1" or "yes".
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
          // Convert.ToBoolean on a string follows the same rules as Boolean.Parse, so "Y" or "1"
          // also throws here.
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
      // Without a column list there is nothing to fill, so the method returns null before touching
      // any field.
      if (null == mgr.Fields)
      { return null; }
      
      DataField df = null;
      // Each value is stored as its typed value (string, double or bool), not as text, and a
      // column the manager lacks is skipped.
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
      // IsActive is written as a bool, and an empty value read back through UpdateFromFields gives
      // true.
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
      
      // Returns the manager's own list, now filled, rather than a copy.
      return mgr.Fields;
    }
  }
}
