/*
 * Static conversions between three enums (operation type, data provider and data location type)
 * and their display or stored text. Each ToString method maps a value through a switch, with a
 * fallback for undefined values. Each FromString method lowercases its input and compares it
 * against a fixed list of literals, returning at the first match. Plural operation names reuse the
 * singular text unless a type has its own plural case. Provider parsing also accepts extra aliases
 * that the ToString side never writes.
 */
using System;

namespace Core
{
  /// <summary>
  /// Every FromString method lowercases its input before matching, so matching ignores case and
  /// unmatched text maps to eNull. ToString texts must stay equal, ignoring case, to the FromString
  /// literals for values to round-trip.
  /// </summary>
  public class EnumStr
  {

    #region String conversions
    //convert from eOperationType to plural string
    public static string eOperationTypeToStringPlural( eOperationType opType )
    {
      // Seven types have their own plural text. For eCustom, eCoInfo and eNull it is the same as
      // the singular text, so those three never gain an "s". For eTimeEntries it is "Time
      // Entries", while the singular text is "Time Entry".
      switch( opType )
      {
        case eOperationType.eJournalEntry:
          return "Journal Entries";
        case eOperationType.eCreditCardEntry:
          return "Credit Card Entries";
        case eOperationType.eTxnSummary:
          return "Transaction Summaries";
        case eOperationType.eCustom:
          return "Custom";
        case eOperationType.eCoInfo:
          return "CoInfo";
        case eOperationType.eTimeEntries:
          return "Time Entries";
        case eOperationType.eNull:
          return "Null";
        default:
          // A type with no plural case takes its singular plus "s": eInvoice gives "Invoices" and
          // eSalesOrder gives "Sales Orders". A type with no singular text either gives just "s".
          return eOperationTypeToString( opType ) + "s";
      }
    }
    /// <summary>
    /// Each text here lowercases to a literal that eOperationTypeFromString accepts, so every
    /// listed value round-trips. "Null" is the exception in form only: it has no literal, but it
    /// still reads back as eNull through the unmatched fallback.
    /// </summary>
    public static string eOperationTypeToString( eOperationType opType )
    {
      switch( opType )
      {
        case eOperationType.eCreditMemo:
          return "Credit Memo";
        case eOperationType.eCustomer:
          return "Customer";
        case eOperationType.eDeposit:
          return "Deposit";
        case eOperationType.eEmployee:
          return "Employee";
        case eOperationType.eExpense:
          return "Expense";
        case eOperationType.eEstimate:
          return "Estimate";
        case eOperationType.eInvoice:
          return "Invoice";
        case eOperationType.ePayment:
          return "Payment";
        case eOperationType.ePurchaseOrder:
          return "Purchase Order";
        case eOperationType.eSalesOrder:
          return "Sales Order";
        case eOperationType.eSalesReceipt:
          return "Sales Receipt";
        case eOperationType.eSalesTaxItem:
          return "Sales Tax Item";
        case eOperationType.eVendor:
          return "Vendor";
        case eOperationType.eJournalEntry:
          return "Journal Entry";
        case eOperationType.eCreditCardEntry:
          return "Credit Card Entry";
        case eOperationType.eTxnSummary:
          return "Transaction Summary";
        case eOperationType.eCheck:
          return "Check";
        case eOperationType.eItem:
          return "Item";
        case eOperationType.eVendorCredit:
          return "Vendor Credit";
        case eOperationType.eAccount:
          return "Account";
        case eOperationType.eCustom:
          return "Custom";
        case eOperationType.eCoInfo:
          return "CoInfo";
        case eOperationType.eTimeEntries:
          // "Time Entry" is the text eOperationTypeFromString accepts back. "time entries" maps to
          // eNull.
          return "Time Entry";
        case eOperationType.eNull:
          return "Null";
        default:
          return "";
      }
    }
    /// <summary>
    /// The literals are all distinct whole strings and are compared for exact equality, so the
    /// order of the checks does not affect the result. For example, "Sales Order" lowercases to
    /// "sales order" and returns eSalesOrder. Surrounding spaces are not trimmed, so " invoice"
    /// returns eNull.
    /// </summary>
    public static eOperationType eOperationTypeFromString( string strOperationType )
    {
      // ToLower throws on null input and uses the current culture.
      strOperationType = strOperationType.ToLower();
      if( "estimate" == strOperationType )
      {
        return eOperationType.eEstimate;
      }
      if( "invoice" == strOperationType )
      {
        return eOperationType.eInvoice;
      }
      if( "sales order" == strOperationType )
      {
        return eOperationType.eSalesOrder;
      }
      if( "sales receipt" == strOperationType )
      {
        return eOperationType.eSalesReceipt;
      }
      if( "employee" == strOperationType )
      {
        return eOperationType.eEmployee;
      }
      if( "payment" == strOperationType )
      {
        return eOperationType.ePayment;
      }
      if( "customer" == strOperationType )
      {
        return eOperationType.eCustomer;
      }
      if( "vendor" == strOperationType )
      {
        return eOperationType.eVendor;
      }
      if( "sales tax item" == strOperationType )
      {
        return eOperationType.eSalesTaxItem;
      }
      if( "deposit" == strOperationType )
      {
        return eOperationType.eDeposit;
      }
      if( "credit card entry" == strOperationType )
      {
        return eOperationType.eCreditCardEntry;
      }
      if( "expense" == strOperationType )
      {
        return eOperationType.eExpense;
      }
      if( "check" == strOperationType )
      {
        return eOperationType.eCheck;
      }
      if( "journal entry" == strOperationType )
      {
        return eOperationType.eJournalEntry;
      }
      if( "credit memo" == strOperationType )
      {
        return eOperationType.eCreditMemo;
      }
      if( "purchase order" == strOperationType )
      {
        return eOperationType.ePurchaseOrder;
      }
      if( "transaction summary" == strOperationType )
      {
        return eOperationType.eTxnSummary;
      }
      if( "item" == strOperationType )
      {
        return eOperationType.eItem;
      }
      if( "vendor credit" == strOperationType )
      {
        return eOperationType.eVendorCredit;
      }
      if( "account" == strOperationType )
      {
        return eOperationType.eAccount;
      }
      if( "custom" == strOperationType )
      {
        return eOperationType.eCustom;
      }
      if( "coinfo" == strOperationType )
      {
        return eOperationType.eCoInfo;
      }
      if( "time entry" == strOperationType )
      {
        return eOperationType.eTimeEntries;
      }

      // Anything unmatched maps to eNull, including "null" and every plural form.
      return eOperationType.eNull;
    }

    /// <summary>
    /// The name is set in the switch and returned once at the end. Each case must keep its break to
    /// avoid falling through to the next case.
    /// </summary>
    public static string eDataProviderToString( eDataProvider dataProvider )
    {
      string strName = string.Empty;

      switch( dataProvider )
      {
        case eDataProvider.eCSV:
          strName = "CSV";
          break;
        case eDataProvider.eQuickBooks:
          strName = "QuickBooks";
					break;
				case eDataProvider.eDRARITECXml:
					// This text must stay equal, ignoring case, to the literal checked in
					// eDataProviderFromString, or saved settings will read back as eNull.
					strName = "Valtator XML";
					break;
				case eDataProvider.eCustom:
					strName = "Custom";
					break;
				case eDataProvider.eFreshBooks:
					strName = "FreshBooks";
					break;	
        case eDataProvider.eQBOE:
          strName = "QuickBooks Online";
          break;	
        // An empty name reads back as eNull in eDataProviderFromString.
        default:
          strName = string.Empty;
          break;
      }
      return strName;
    }

    public static eDataProvider eDataProviderFromString( string strDataProvider )
    {
      strDataProvider = strDataProvider.ToLower();
      // Three inputs map to eQuickBooks, but eDataProviderToString writes only "QuickBooks". A
      // value read as "sdk" or "sdk9" is therefore saved back as "QuickBooks".
      if( "quickbooks" == strDataProvider || "sdk" == strDataProvider || "sdk9" == strDataProvider )
      {
        return eDataProvider.eQuickBooks;
      }
      if( "csv" == strDataProvider )
      {
        return eDataProvider.eCSV;
      }
			if( "valtator xml" == strDataProvider )
			{
				return eDataProvider.eDRARITECXml;
			}
      if( "custom" == strDataProvider )
      {
				return eDataProvider.eCustom;
      }
      if( "freshbooks" == strDataProvider )
      {
        return eDataProvider.eFreshBooks;
      }
      // Equality is exact rather than prefix-based, so "quickbooks online" does not match the
      // earlier "quickbooks" check and reaches this branch. For example, "QuickBooks Online"
      // lowercases to "quickbooks online" and returns eQBOE.
      if( "quickbooks online" == strDataProvider )
      {
        return eDataProvider.eQBOE;
      }

      return eDataProvider.eNull;
    }

    public static bool eDataProviderIsAcctPackage( eDataProvider dataProvider )
    {
      // Only eQuickBooks counts here. eQBOE does not.
      return ( dataProvider == eDataProvider.eQuickBooks );
    }

    /// <summary>
    /// Only the exact lowercase words "ftp", "local" and "url" are recognised. Input such as "Local
    /// " with a trailing space, or "file", falls to eNull. Config.GetExportFileName throws when the
    /// destination location is eNull or URL.
    /// </summary>
    public static eDataLocationType eDataLocationTypeFromString( string strDataLocationType )
    {
      strDataLocationType = strDataLocationType.ToLower();
      if( "ftp" == strDataLocationType )
      {
        return eDataLocationType.FTP;
      }
      else if( "local" == strDataLocationType )
      {
        return eDataLocationType.Local;
      }
      else if( "url" == strDataLocationType )
      {
        return eDataLocationType.URL;
      }
      else
      {
        // eNull is also the result for "null", so eDataLocationTypeToString output round-trips for
        // all four values.
        return eDataLocationType.eNull;
      }
    }

    /// <summary>
    /// These four texts lowercase to exactly the words eDataLocationTypeFromString checks, with
    /// "Null" matching only through that method's fallback.
    /// </summary>
    public static string eDataLocationTypeToString( eDataLocationType dataLocationType )
    {
      switch( dataLocationType )
      {
        case eDataLocationType.eNull:
          return "Null";
        case eDataLocationType.FTP:
          return "FTP";
        case eDataLocationType.URL:
          return "URL";
        case eDataLocationType.Local:
          return "Local";
        default:
          // Undefined values give "", which reads back as eNull.
          return "";
      }
    }
    #endregion

  }
}
