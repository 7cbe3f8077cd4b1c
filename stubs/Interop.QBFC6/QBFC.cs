// Stand-in for the QuickBooks SDK (Interop.QBFC6): only the types and members RaldaLio calls.
// Every interface is served by one property bag (Bag.cs); QBSessionManager is in Session.cs.
using System;
namespace Interop.QBFC6
{
public interface IAccountAdd { IQBENAccountTypeType AccountType { get; } IQBStringType Name { get; } IQBBaseRef ParentRef { get; } }
public interface IAccountListFilter { IAccountTypeList AccountTypeList { get; } IQBENActiveStatusType ActiveStatus { get; } IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } }
public interface IAccountQuery { IORAccountListQuery ORAccountListQuery { get; } }
public interface IAccountRet { IQBStringType AccountNumber { get; } IQBENAccountTypeType AccountType { get; } IQBAmountType Balance { get; } IQBStringType BankNumber { get; } IQBStringType Desc { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBBaseRef ParentRef { get; } }
public interface IAccountRetList { int Count { get; } IAccountRet GetAt(int a); }
public interface IAccountTypeList { void Add(ENAccountType a); }
public interface IAccountingPreferences { IQBBoolType IsUsingClassTracking { get; } }
public interface IAddress { IQBStringType Addr1 { get; } IQBStringType Addr2 { get; } IQBStringType Addr3 { get; } IQBStringType Addr4 { get; } IQBStringType Addr5 { get; } IQBStringType City { get; } IQBStringType Country { get; } IQBStringType PostalCode { get; } IQBStringType State { get; } }
public interface IAppliedToTxnAdd { IQBAmountType PaymentAmount { get; } IQBIdType TxnID { get; } }
public interface IAppliedToTxnAddList { IAppliedToTxnAdd Append(); }
public interface IAppliedToTxnMod { IQBAmountType PaymentAmount { get; } IQBIdType TxnID { get; } }
public interface IAppliedToTxnModList { IAppliedToTxnMod Append(); }
public interface IAppliedToTxnRet { IQBAmountType Amount { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface IAppliedToTxnRetList { int Count { get; } IAppliedToTxnRet GetAt(int a); }
public interface IBSTRList { void Add(string a); }
public interface IBillAdd { IExpenseLineAddList ExpenseLineAddList { get; } IQBStringType Memo { get; } IORItemLineAddList ORItemLineAddList { get; } IQBStringType RefNumber { get; } IQBBaseRef VendorRef { get; } }
public interface IBillFilter { IORDateRangeFilter ORDateRangeFilter { get; } }
public interface IBillQuery { IQBBoolType IncludeLineItems { get; } IQBBoolType IncludeLinkedTxns { get; } IORBillQuery ORBillQuery { get; } }
public interface IBillRet { IQBAmountType AmountDue { get; } IExpenseLineRetList ExpenseLineRetList { get; } IQBStringType Memo { get; } IORItemLineRetList ORItemLineRetList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBBaseRef VendorRef { get; } }
public interface IBillRetList { int Count { get; } IBillRet GetAt(int a); }
public interface IChargeFilter { IORDateRangeFilter ORDateRangeFilter { get; } }
public interface IChargeQuery { IORChargeTxnQuery ORChargeTxnQuery { get; } }
public interface IChargeRet { IQBAmountType Amount { get; } IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } }
public interface IChargeRetList { int Count { get; } IChargeRet GetAt(int a); }
public interface ICheckAdd { IQBBaseRef AccountRef { get; } IExpenseLineAddList ExpenseLineAddList { get; } IQBBoolType IsToBePrinted { get; } IQBStringType Memo { get; } IORItemLineAddList ORItemLineAddList { get; } IQBBaseRef PayeeEntityRef { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } }
public interface ICheckQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface ICheckRet { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBStringType EditSequence { get; } IExpenseLineRetList ExpenseLineRetList { get; } IQBStringType Memo { get; } IORItemLineRetList ORItemLineRetList { get; } IQBBaseRef PayeeEntityRef { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBIntType TxnNumber { get; } }
public interface ICheckRetList { int Count { get; } ICheckRet GetAt(int a); }
public interface IClassAdd { IQBStringType Name { get; } }
public interface IClassQuery { IORListQuery ORListQuery { get; } }
public interface IClassRet { IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IClassRetList { int Count { get; } IClassRet GetAt(int a); }
/// <summary>
/// This is empty here. The SDK's company query also has IncludeRetElementList.
/// </summary>
public interface ICompanyQuery {  }
public interface ICompanyRet { IAddress Address { get; } IQBStringType CompanyName { get; } IQBStringType CompanyWebSite { get; } IQBStringType EIN { get; } IQBStringType Email { get; } IQBStringType Fax { get; } IQBStringType LegalCompanyName { get; } IQBStringType Phone { get; } IQBStringType SSN { get; } }
public interface ICreditCardChargeQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface ICreditCardChargeRet { IQBBaseRef AccountRef { get; } IExpenseLineRetList ExpenseLineRetList { get; } IQBStringType Memo { get; } IORItemLineRetList ORItemLineRetList { get; } IQBBaseRef PayeeEntityRef { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBIntType TxnNumber { get; } }
public interface ICreditCardChargeRetList { int Count { get; } ICreditCardChargeRet GetAt(int a); }
public interface ICreditCardCreditQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface ICreditCardCreditRet { IQBBaseRef AccountRef { get; } IExpenseLineRetList ExpenseLineRetList { get; } IQBStringType Memo { get; } IORItemLineRetList ORItemLineRetList { get; } IQBBaseRef PayeeEntityRef { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBIntType TxnNumber { get; } }
public interface ICreditCardCreditRetList { int Count { get; } ICreditCardCreditRet GetAt(int a); }
public interface ICreditCardInfo { IQBStringType CreditCardAddress { get; } IQBStringType CreditCardNumber { get; } IQBStringType CreditCardPostalCode { get; } IQBIntType ExpirationMonth { get; } IQBIntType ExpirationYear { get; } IQBStringType NameOnCard { get; } }
public interface ICreditMemoAdd { IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBBaseRef ItemSalesTaxRef { get; } IORCreditMemoLineAddList ORCreditMemoLineAddList { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } }
public interface ICreditMemoLineAdd { IQBAmountType Amount { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBBaseRef SalesTaxCodeRef { get; } IQBDateType ServiceDate { get; } }
public interface ICreditMemoLineMod { IQBAmountType Amount { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface ICreditMemoLineRet { IQBAmountType Amount { get; } IQBBaseRef ClassRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBDateType ServiceDate { get; } IQBIdType TxnLineID { get; } }
public interface ICreditMemoMod { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORCreditMemoLineModList ORCreditMemoLineModList { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface ICreditMemoQuery { IQBBoolType IncludeLineItems { get; } IQBBoolType IncludeLinkedTxns { get; } IORTxnQuery ORTxnQuery { get; } }
public interface ICreditMemoRet { IAddress BillAddress { get; } IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } IQBBaseRef ItemSalesTaxRef { get; } ILinkedTxnList LinkedTxnList { get; } IORCreditMemoLineRetList ORCreditMemoLineRetList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBPercentType SalesTaxPercentage { get; } IQBAmountType SalesTaxTotal { get; } IAddress ShipAddress { get; } IQBAmountType Subtotal { get; } IQBBaseRef TermsRef { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface ICreditMemoRetList { int Count { get; } ICreditMemoRet GetAt(int a); }
public interface ICustomerAdd { IQBStringType AccountNumber { get; } IAddress BillAddress { get; } IQBStringType CompanyName { get; } IQBStringType Contact { get; } ICreditCardInfo CreditCardInfo { get; } IQBStringType Email { get; } IQBStringType Fax { get; } IQBBaseRef ItemSalesTaxRef { get; } IQBStringType JobDesc { get; } IQBDateType JobEndDate { get; } IQBDateType JobStartDate { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBBaseRef ParentRef { get; } IQBStringType Phone { get; } IQBBaseRef PreferredPaymentMethodRef { get; } IAddress ShipAddress { get; } }
public interface ICustomerListFilter { IQBENActiveStatusType ActiveStatus { get; } IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } }
public interface ICustomerMod { IAddress BillAddress { get; } IQBStringType CompanyName { get; } IQBStringType Contact { get; } ICreditCardInfo CreditCardInfo { get; } IQBStringType EditSequence { get; } IQBStringType Email { get; } IQBStringType Fax { get; } IQBBaseRef ItemSalesTaxRef { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBStringType Phone { get; } IQBBaseRef PreferredPaymentMethodRef { get; } IAddress ShipAddress { get; } }
public interface ICustomerMsgAdd { IQBStringType Name { get; } }
public interface ICustomerMsgQuery { IORListQuery ORListQuery { get; } }
public interface ICustomerMsgRet { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface ICustomerMsgRetList { int Count { get; } ICustomerMsgRet GetAt(int a); }
public interface ICustomerQuery { IORCustomerListQuery ORCustomerListQuery { get; } }
public interface ICustomerRet { IQBStringType AccountNumber { get; } IQBStringType AltContact { get; } IQBStringType AltPhone { get; } IQBAmountType Balance { get; } IAddress BillAddress { get; } IQBStringType CompanyName { get; } IQBStringType Contact { get; } IQBStringType EditSequence { get; } IQBStringType Email { get; } IQBStringType Fax { get; } IQBStringType FirstName { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBStringType JobDesc { get; } IQBBaseRef JobTypeRef { get; } IQBStringType LastName { get; } IQBIdType ListID { get; } IQBStringType MiddleName { get; } IQBStringType Mobile { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBBaseRef ParentRef { get; } IQBStringType Phone { get; } IQBStringType Salutation { get; } IAddress ShipAddress { get; } IQBStringType Suffix { get; } }
public interface ICustomerRetList { int Count { get; } ICustomerRet GetAt(int a); }
public interface IDataExt { IQBStringType DataExtName { get; } IQBStringType DataExtValue { get; } IQBGUIDType OwnerID { get; } }
public interface IDataExtList { IDataExt Append(); }
public interface IDataExtMod { IQBStringType DataExtName { get; } IQBStringType DataExtValue { get; } IORListTxn ORListTxn { get; } IQBGUIDType OwnerID { get; } }
public interface IDataExtRet { IQBStringType DataExtName { get; } IQBStringType DataExtValue { get; } }
public interface IDataExtRetList { int Count { get; } IDataExtRet GetAt(int a); }
public interface IDateDrivenTermsQuery { IORListQuery ORListQuery { get; } }
public interface IDateDrivenTermsRet { IQBIntType DayOfMonthDue { get; } IQBIntType DiscountDayOfMonth { get; } IQBPercentType DiscountPct { get; } IQBIntType DueNextMonthDays { get; } IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IDateDrivenTermsRetList { int Count { get; } IDateDrivenTermsRet GetAt(int a); }
public interface IDepositAdd { IDepositLineAddList DepositLineAddList { get; } IQBBaseRef DepositToAccountRef { get; } IQBStringType Memo { get; } IQBDateType TxnDate { get; } }
public interface IDepositFilter { IORDateRangeFilter ORDateRangeFilter { get; } }
public interface IDepositInfo { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBStringType CheckNumber { get; } IQBBaseRef ClassRef { get; } IQBBaseRef EntityRef { get; } IQBStringType Memo { get; } IQBBaseRef PaymentMethodRef { get; } }
public interface IDepositLineAdd { IORDepositLineAdd ORDepositLineAdd { get; } }
public interface IDepositLineAddList { IDepositLineAdd Append(); }
public interface IDepositLineRet { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBStringType CheckNumber { get; } IQBBaseRef ClassRef { get; } IQBStringType Memo { get; } IQBBaseRef PaymentMethodRef { get; } }
public interface IDepositLineRetList { int Count { get; } IDepositLineRet GetAt(int a); }
public interface IDepositQuery { IQBBoolType IncludeLineItems { get; } IORDepositQuery ORDepositQuery { get; } }
public interface IDepositRet { IDepositLineRetList DepositLineRetList { get; } IQBBaseRef DepositToAccountRef { get; } IQBStringType Memo { get; } IQBDateType TxnDate { get; } }
public interface IDepositRetList { int Count { get; } IDepositRet GetAt(int a); }
public interface IEarnings { IQBBaseRef PayrollItemWageRef { get; } }
public interface IEarningsList { int Count { get; } IEarnings GetAt(int a); }
public interface IEmployeeAdd { IAddress EmployeeAddress { get; } IEmployeePayrollInfo EmployeePayrollInfo { get; } IQBStringType FirstName { get; } IQBStringType LastName { get; } IQBStringType MiddleName { get; } IQBStringType Phone { get; } IQBStringType Salutation { get; } IQBStringType Suffix { get; } }
public interface IEmployeeMod { IQBStringType EditSequence { get; } IAddress EmployeeAddress { get; } IQBStringType FirstName { get; } IQBStringType LastName { get; } IQBIdType ListID { get; } IQBStringType MiddleName { get; } IQBStringType Phone { get; } IQBStringType Salutation { get; } IQBStringType Suffix { get; } }
public interface IEmployeePayrollInfo { IOREarnings OREarnings { get; } IQBENUseTimeDataToCreatePaychecksType UseTimeDataToCreatePaychecks { get; } }
public interface IEmployeeQuery { IORListQuery ORListQuery { get; } }
public interface IEmployeeRet { IQBStringType AltPhone { get; } IQBStringType EditSequence { get; } IQBStringType Email { get; } IAddress EmployeeAddress { get; } IEmployeePayrollInfo EmployeePayrollInfo { get; } IQBStringType FirstName { get; } IQBBoolType IsActive { get; } IQBStringType LastName { get; } IQBIdType ListID { get; } IQBStringType MiddleName { get; } IQBStringType Mobile { get; } IQBStringType Name { get; } IQBStringType Phone { get; } IQBStringType Suffix { get; } }
public interface IEmployeeRetList { int Count { get; } IEmployeeRet GetAt(int a); }
public interface IEntityFilter { IOREntityFilter OREntityFilter { get; } }
public interface IEntityQuery { IORListQuery ORListQuery { get; } }
public interface IEstimateAdd { IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBBaseRef ItemSalesTaxRef { get; } IOREstimateLineAddList OREstimateLineAddList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } }
public interface IEstimateLineAdd { IQBAmountType Amount { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IEstimateLineMod { IQBAmountType Amount { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface IEstimateLineRet { IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface IEstimateMod { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IOREstimateLineModList OREstimateLineModList { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface IEstimateQuery { IQBBoolType IncludeLineItems { get; } IQBBoolType IncludeLinkedTxns { get; } IORTxnQuery ORTxnQuery { get; } }
public interface IEstimateRet { IAddress BillAddress { get; } IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } ILinkedTxnList LinkedTxnList { get; } IQBStringType Memo { get; } IOREstimateLineRetList OREstimateLineRetList { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface IEstimateRetList { int Count { get; } IEstimateRet GetAt(int a); }
public interface IExpenseLineAdd { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType Memo { get; } }
public interface IExpenseLineAddList { IExpenseLineAdd Append(); }
public interface IExpenseLineRet { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType Memo { get; } }
public interface IExpenseLineRetList { int Count { get; } IExpenseLineRet GetAt(int a); }
public interface IGeneralSummaryReportQuery { IQBENGeneralSummaryReportTypeType GeneralSummaryReportType { get; } IQBENReturnColumnsType ReturnColumns { get; } IQBENReturnRowsType ReturnRows { get; } }
public interface IHostQuery {  }
public interface IHostRet { IQBStringType Country { get; } IQBStringType MajorVersion { get; } IQBStringType MinorVersion { get; } IQBStringType ProductName { get; } }
public interface IInvoiceAdd { IQBBaseRef ClassRef { get; } IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBDateType DueDate { get; } IQBStringType FOB { get; } IQBBoolType IsToBePrinted { get; } IQBBaseRef ItemSalesTaxRef { get; } IQBStringType Memo { get; } IORInvoiceLineAddList ORInvoiceLineAddList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IAddress ShipAddress { get; } IQBBaseRef TermsRef { get; } IQBDateType TxnDate { get; } }
public interface IInvoiceFilter { IORDateRangeFilter ORDateRangeFilter { get; } IQBENPaidStatusType PaidStatus { get; } }
public interface IInvoiceLineAdd { IQBAmountType Amount { get; } IQBBaseRef ClassRef { get; } IDataExtList DataExtList { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBBaseRef SalesTaxCodeRef { get; } IQBDateType ServiceDate { get; } }
public interface IInvoiceLineMod { IQBAmountType Amount { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface IInvoiceLineRet { IQBAmountType Amount { get; } IQBBaseRef ClassRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface IInvoiceMod { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORInvoiceLineModList ORInvoiceLineModList { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface IInvoiceQuery { IQBBoolType IncludeLineItems { get; } IQBBoolType IncludeLinkedTxns { get; } IORInvoiceQuery ORInvoiceQuery { get; } }
public interface IInvoiceRet { IQBAmountType BalanceRemaining { get; } IAddress BillAddress { get; } IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } IQBBoolType IsPaid { get; } IQBBaseRef ItemSalesTaxRef { get; } ILinkedTxnList LinkedTxnList { get; } IQBStringType Memo { get; } IORInvoiceLineRetList ORInvoiceLineRetList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBPercentType SalesTaxPercentage { get; } IQBAmountType SalesTaxTotal { get; } IAddress ShipAddress { get; } IQBAmountType Subtotal { get; } IQBBaseRef TermsRef { get; } IQBDateTimeType TimeCreated { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface IInvoiceRetList { int Count { get; } IInvoiceRet GetAt(int a); }
public interface IItemDiscountAdd { IQBBaseRef AccountRef { get; } IQBStringType ItemDesc { get; } IQBStringType Name { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemDiscountMod { IQBStringType EditSequence { get; } IQBStringType ItemDesc { get; } IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IItemDiscountRet { IQBStringType EditSequence { get; } IQBIdType ListID { get; } }
public interface IItemInventoryAdd { IQBBaseRef AssetAccountRef { get; } IQBBaseRef COGSAccountRef { get; } IQBBaseRef IncomeAccountRef { get; } IQBStringType Name { get; } IQBBaseRef ParentRef { get; } IQBPriceType PurchaseCost { get; } IQBStringType PurchaseDesc { get; } IQBStringType SalesDesc { get; } IQBPriceType SalesPrice { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemInventoryAssemblyRet { IQBBaseRef COGSAccountRef { get; } IDataExtRetList DataExtRetList { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IQBBaseRef ParentRef { get; } IQBBaseRef PrefVendorRef { get; } IQBPriceType PurchaseCost { get; } IQBQuanType QuantityOnHand { get; } IQBStringType SalesDesc { get; } IQBPriceType SalesPrice { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemInventoryMod { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBStringType PurchaseDesc { get; } IQBStringType SalesDesc { get; } }
public interface IItemInventoryRet { IQBBaseRef COGSAccountRef { get; } IDataExtRetList DataExtRetList { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IQBBaseRef ParentRef { get; } IQBBaseRef PrefVendorRef { get; } IQBPriceType PurchaseCost { get; } IQBQuanType QuantityOnHand { get; } IQBStringType SalesDesc { get; } IQBPriceType SalesPrice { get; } IQBBaseRef SalesTaxCodeRef { get; } IQBDateTimeType TimeCreated { get; } }
public interface IItemLineAdd { IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBPriceType Cost { get; } IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBQuanType Quantity { get; } }
public interface IItemLineRet { IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBPriceType Cost { get; } IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBQuanType Quantity { get; } }
public interface IItemNonInventoryAdd { IQBStringType Name { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemNonInventoryMod { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IORSalesPurchaseMod ORSalesPurchaseMod { get; } }
public interface IItemNonInventoryRet { IDataExtRetList DataExtRetList { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemOtherChargeAdd { IQBStringType Name { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemOtherChargeMod { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IORSalesPurchaseMod ORSalesPurchaseMod { get; } }
public interface IItemOtherChargeRet { IDataExtRetList DataExtRetList { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemQuery { IORListQuery ORListQuery { get; } IBSTRList OwnerIDList { get; } }
public interface IItemReceiptAdd { IQBStringType Memo { get; } IORItemLineAddList ORItemLineAddList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBBaseRef VendorRef { get; } }
public interface IItemSalesTaxAdd { IQBStringType Name { get; } IQBPercentType TaxRate { get; } IQBBaseRef TaxVendorRef { get; } }
public interface IItemSalesTaxQuery { IORListQuery ORListQuery { get; } }
public interface IItemSalesTaxRet { IQBStringType EditSequence { get; } IQBStringType ItemDesc { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBPercentType TaxRate { get; } }
public interface IItemSalesTaxRetList { int Count { get; } IItemSalesTaxRet GetAt(int a); }
public interface IItemServiceAdd { IQBStringType Name { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IItemServiceMod { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IORSalesPurchaseMod ORSalesPurchaseMod { get; } }
public interface IItemServiceRet { IDataExtRetList DataExtRetList { get; } IQBStringType EditSequence { get; } IQBStringType FullName { get; } IQBBoolType IsActive { get; } IQBIdType ListID { get; } IORSalesPurchase ORSalesPurchase { get; } IQBBaseRef ParentRef { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface IJournalCreditLine { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBBaseRef EntityRef { get; } IQBStringType Memo { get; } }
public interface IJournalDebitLine { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBBaseRef EntityRef { get; } IQBStringType Memo { get; } }
public interface IJournalEntryAdd { IORJournalLineList ORJournalLineList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } }
public interface IJournalEntryQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface IJournalEntryRet { IORJournalLineList ORJournalLineList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface IJournalEntryRetList { int Count { get; } IJournalEntryRet GetAt(int a); }
public interface ILinkedTxn { IQBAmountType Amount { get; } IQBStringType RefNumber { get; } }
public interface ILinkedTxnList { int Count { get; } ILinkedTxn GetAt(int a); }
public interface IListDataExt { IQBENListDataExtTypeType ListDataExtType { get; } IQBBaseRef ListObjRef { get; } }
public interface IListFilter { IQBENActiveStatusType ActiveStatus { get; } IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } }
public interface IModifiedDateRangeFilter { IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } }
/// <summary>
/// The SDK's message set request also has ToXMLString and ClearRequests, and many more Append
/// methods, such as AppendVendorCreditAddRq, than the ones listed here.
/// </summary>
public interface IMsgSetRequest { IAccountAdd AppendAccountAddRq(); IAccountQuery AppendAccountQueryRq(); IBillAdd AppendBillAddRq(); IBillQuery AppendBillQueryRq(); IChargeQuery AppendChargeQueryRq(); ICheckAdd AppendCheckAddRq(); ICheckQuery AppendCheckQueryRq(); IClassAdd AppendClassAddRq(); IClassQuery AppendClassQueryRq(); ICompanyQuery AppendCompanyQueryRq(); ICreditCardChargeQuery AppendCreditCardChargeQueryRq(); ICreditCardCreditQuery AppendCreditCardCreditQueryRq(); ICreditMemoAdd AppendCreditMemoAddRq(); ICreditMemoMod AppendCreditMemoModRq(); ICreditMemoQuery AppendCreditMemoQueryRq(); ICustomerAdd AppendCustomerAddRq(); ICustomerMod AppendCustomerModRq(); ICustomerMsgAdd AppendCustomerMsgAddRq(); ICustomerMsgQuery AppendCustomerMsgQueryRq(); ICustomerQuery AppendCustomerQueryRq(); IDataExtMod AppendDataExtModRq(); IDateDrivenTermsQuery AppendDateDrivenTermsQueryRq(); IDepositAdd AppendDepositAddRq(); IDepositQuery AppendDepositQueryRq(); IEmployeeAdd AppendEmployeeAddRq(); IEmployeeMod AppendEmployeeModRq(); IEmployeeQuery AppendEmployeeQueryRq(); IEntityQuery AppendEntityQueryRq(); IEstimateAdd AppendEstimateAddRq(); IEstimateMod AppendEstimateModRq(); IEstimateQuery AppendEstimateQueryRq(); IGeneralSummaryReportQuery AppendGeneralSummaryReportQueryRq(); IHostQuery AppendHostQueryRq(); IInvoiceAdd AppendInvoiceAddRq(); IInvoiceMod AppendInvoiceModRq(); IInvoiceQuery AppendInvoiceQueryRq(); IItemDiscountAdd AppendItemDiscountAddRq(); IItemDiscountMod AppendItemDiscountModRq(); IItemInventoryAdd AppendItemInventoryAddRq(); IItemInventoryMod AppendItemInventoryModRq(); IItemNonInventoryAdd AppendItemNonInventoryAddRq(); IItemNonInventoryMod AppendItemNonInventoryModRq(); IItemOtherChargeAdd AppendItemOtherChargeAddRq(); IItemOtherChargeMod AppendItemOtherChargeModRq(); IItemQuery AppendItemQueryRq(); IItemReceiptAdd AppendItemReceiptAddRq(); IItemSalesTaxAdd AppendItemSalesTaxAddRq(); IItemSalesTaxQuery AppendItemSalesTaxQueryRq(); IItemServiceAdd AppendItemServiceAddRq(); IItemServiceMod AppendItemServiceModRq(); IJournalEntryAdd AppendJournalEntryAddRq(); IJournalEntryQuery AppendJournalEntryQueryRq(); IPaymentMethodQuery AppendPaymentMethodQueryRq(); IPreferencesQuery AppendPreferencesQueryRq(); IPurchaseOrderAdd AppendPurchaseOrderAddRq(); IPurchaseOrderMod AppendPurchaseOrderModRq(); IPurchaseOrderQuery AppendPurchaseOrderQueryRq(); IReceivePaymentAdd AppendReceivePaymentAddRq(); IReceivePaymentMod AppendReceivePaymentModRq(); IReceivePaymentQuery AppendReceivePaymentQueryRq(); ISalesOrderAdd AppendSalesOrderAddRq(); ISalesOrderMod AppendSalesOrderModRq(); ISalesOrderQuery AppendSalesOrderQueryRq(); ISalesReceiptAdd AppendSalesReceiptAddRq(); ISalesReceiptMod AppendSalesReceiptModRq(); ISalesReceiptQuery AppendSalesReceiptQueryRq(); ISalesRepQuery AppendSalesRepQueryRq(); ISalesTaxCodeAdd AppendSalesTaxCodeAddRq(); ISalesTaxCodeQuery AppendSalesTaxCodeQueryRq(); IShipMethodQuery AppendShipMethodQueryRq(); IStandardTermsQuery AppendStandardTermsQueryRq(); ITimeTrackingAdd AppendTimeTrackingAddRq(); ITransactionQuery AppendTransactionQueryRq(); ITxnDel AppendTxnDelRq(); IVendorAdd AppendVendorAddRq(); IVendorCreditQuery AppendVendorCreditQueryRq(); IVendorMod AppendVendorModRq(); IVendorQuery AppendVendorQueryRq(); IMsgSetRequestAttributes Attributes { get; } }
public interface IMsgSetRequestAttributes { ENRqOnError OnError { get; set; } }
public interface IMsgSetResponse { IResponseList ResponseList { get; } string ToXMLString(); }
public interface IORAccountListQuery { IAccountListFilter AccountListFilter { get; } IBSTRList FullNameList { get; } }
public interface IORApplyPayment { IAppliedToTxnAddList AppliedToTxnAddList { get; } IQBBoolType IsAutoApply { get; } }
public interface IORBillQuery { IBillFilter BillFilter { get; } IBSTRList RefNumberList { get; } }
public interface IORChargeTxnQuery { IChargeFilter ChargeFilter { get; } }
public interface IORCreditMemoLineAdd { ICreditMemoLineAdd CreditMemoLineAdd { get; } }
public interface IORCreditMemoLineAddList { IORCreditMemoLineAdd Append(); }
public interface IORCreditMemoLineMod { ICreditMemoLineMod CreditMemoLineMod { get; } }
public interface IORCreditMemoLineModList { IORCreditMemoLineMod Append(); }
public interface IORCreditMemoLineRet { ICreditMemoLineRet CreditMemoLineRet { get; } }
public interface IORCreditMemoLineRetList { int Count { get; } IORCreditMemoLineRet GetAt(int a); }
public interface IORCustomerListQuery { ICustomerListFilter CustomerListFilter { get; } IBSTRList FullNameList { get; } IBSTRList ListIDList { get; } }
public interface IORDateRangeFilter { IModifiedDateRangeFilter ModifiedDateRangeFilter { get; } ITxnDateRangeFilter TxnDateRangeFilter { get; } }
public interface IORDepositLineAdd { IDepositInfo DepositInfo { get; } }
public interface IORDepositQuery { IDepositFilter DepositFilter { get; } }
public interface IOREarnings { IEarningsList EarningsList { get; } }
public interface IOREntityFilter { IBSTRList FullNameList { get; } IBSTRList ListIDList { get; } }
public interface IOREntityRet { ICustomerRet CustomerRet { get; } IEmployeeRet EmployeeRet { get; } IOtherNameRet OtherNameRet { get; } IVendorRet VendorRet { get; } ENOREntityRet ortype { get; } }
public interface IOREntityRetList { int Count { get; } IOREntityRet GetAt(int a); }
public interface IOREstimateLineAdd { IEstimateLineAdd EstimateLineAdd { get; } }
public interface IOREstimateLineAddList { IOREstimateLineAdd Append(); }
public interface IOREstimateLineMod { IEstimateLineMod EstimateLineMod { get; } }
public interface IOREstimateLineModList { IOREstimateLineMod Append(); }
public interface IOREstimateLineRet { IEstimateLineRet EstimateLineRet { get; } }
public interface IOREstimateLineRetList { int Count { get; } IOREstimateLineRet GetAt(int a); }
/// <summary>
/// There is only InvoiceLineAdd here. The SDK's version also has InvoiceLineGroupAdd.
/// </summary>
public interface IORInvoiceLineAdd { IInvoiceLineAdd InvoiceLineAdd { get; } }
public interface IORInvoiceLineAddList { IORInvoiceLineAdd Append(); }
public interface IORInvoiceLineMod { IInvoiceLineMod InvoiceLineMod { get; } }
public interface IORInvoiceLineModList { IORInvoiceLineMod Append(); }
/// <summary>
/// There is only InvoiceLineRet here. The SDK's version also has InvoiceLineGroupRet and an ortype
/// that tells which of the two is present.
/// </summary>
public interface IORInvoiceLineRet { IInvoiceLineRet InvoiceLineRet { get; } }
public interface IORInvoiceLineRetList { int Count { get; } IORInvoiceLineRet GetAt(int a); }
public interface IORInvoiceQuery { IInvoiceFilter InvoiceFilter { get; } IBSTRList RefNumberList { get; } }
public interface IORItemLineAdd { IItemLineAdd ItemLineAdd { get; } }
public interface IORItemLineAddList { IORItemLineAdd Append(); }
public interface IORItemLineRet { IItemLineRet ItemLineRet { get; } }
/// <summary>
/// There is only ItemLineRet here. The SDK's version also has ItemGroupLineRet and an ortype.
/// </summary>
public interface IORItemLineRetList { int Count { get; } IORItemLineRet GetAt(int a); }
/// <summary>
/// The SDK's item result also covers fixed asset, group, payment, sales tax, sales tax group and
/// subtotal items, which are missing here, as are the matching ENORItemRet values.
/// </summary>
public interface IORItemRet { IItemDiscountRet ItemDiscountRet { get; } IItemInventoryAssemblyRet ItemInventoryAssemblyRet { get; } IItemInventoryRet ItemInventoryRet { get; } IItemNonInventoryRet ItemNonInventoryRet { get; } IItemOtherChargeRet ItemOtherChargeRet { get; } IItemServiceRet ItemServiceRet { get; } ENORItemRet ortype { get; } }
public interface IORItemRetList { int Count { get; } IORItemRet GetAt(int a); }
public interface IORJournalLine { IJournalCreditLine JournalCreditLine { get; } IJournalDebitLine JournalDebitLine { get; } }
public interface IORJournalLineList { IORJournalLine Append(); int Count { get; } IORJournalLine GetAt(int a); }
public interface IORListQuery { IBSTRList FullNameList { get; } IListFilter ListFilter { get; } IBSTRList ListIDList { get; } }
public interface IORListTxn { IListDataExt ListDataExt { get; } ITxnDataExt TxnDataExt { get; } }
public interface IORPrice { IQBPriceType Price { get; } }
public interface IORPurchaseOrderLineAdd { IPurchaseOrderLineAdd PurchaseOrderLineAdd { get; } }
public interface IORPurchaseOrderLineAddList { IORPurchaseOrderLineAdd Append(); }
public interface IORPurchaseOrderLineMod { IPurchaseOrderLineMod PurchaseOrderLineMod { get; } }
public interface IORPurchaseOrderLineModList { IORPurchaseOrderLineMod Append(); }
public interface IORPurchaseOrderLineRet { IPurchaseOrderLineRet PurchaseOrderLineRet { get; } }
public interface IORPurchaseOrderLineRetList { int Count { get; } IORPurchaseOrderLineRet GetAt(int a); }
public interface IORRate { IQBPriceType Rate { get; } }
public interface IORRatePriceLevel { IQBPriceType Rate { get; } IQBPercentType RatePercent { get; } }
public interface IORSalesOrderLineAdd { ISalesOrderLineAdd SalesOrderLineAdd { get; } }
public interface IORSalesOrderLineAddList { IORSalesOrderLineAdd Append(); }
public interface IORSalesOrderLineMod { ISalesOrderLineMod SalesOrderLineMod { get; } }
public interface IORSalesOrderLineModList { IORSalesOrderLineMod Append(); }
public interface IORSalesOrderLineRet { ISalesOrderLineRet SalesOrderLineRet { get; } }
public interface IORSalesOrderLineRetList { int Count { get; } IORSalesOrderLineRet GetAt(int a); }
public interface IORSalesPurchase { ISalesAndPurchase SalesAndPurchase { get; } ISalesOrPurchase SalesOrPurchase { get; } }
public interface IORSalesPurchaseMod { ISalesAndPurchaseMod SalesAndPurchaseMod { get; } }
public interface IORSalesReceiptLineAdd { ISalesReceiptLineAdd SalesReceiptLineAdd { get; } }
public interface IORSalesReceiptLineAddList { IORSalesReceiptLineAdd Append(); }
public interface IORSalesReceiptLineMod { ISalesReceiptLineMod SalesReceiptLineMod { get; } }
public interface IORSalesReceiptLineModList { IORSalesReceiptLineMod Append(); }
public interface IORSalesReceiptLineRet { ISalesReceiptLineRet SalesReceiptLineRet { get; } }
public interface IORSalesReceiptLineRetList { int Count { get; } IORSalesReceiptLineRet GetAt(int a); }
public interface IORTransactionQuery { ITransactionFilter TransactionFilter { get; } }
public interface IORTxnDateRangeFilter { ITxnDateFilter TxnDateFilter { get; } }
public interface IORTxnQuery { IBSTRList RefNumberList { get; } ITxnFilter TxnFilter { get; } ITxnFilterNoAccount TxnFilterNoAccount { get; } IBSTRList TxnIDList { get; } }
public interface IORVendorListQuery { IBSTRList FullNameList { get; } IBSTRList ListIDList { get; } IVendorListFilter VendorListFilter { get; } }
public interface IOtherNameRet { IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IPaymentMethodQuery { IORListQuery ORListQuery { get; } }
public interface IPaymentMethodRet { IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IPaymentMethodRetList { int Count { get; } IPaymentMethodRet GetAt(int a); }
/// <summary>
/// This is empty here. The SDK's preferences query also has IncludeRetElementList.
/// </summary>
public interface IPreferencesQuery {  }
public interface IPreferencesRet { IAccountingPreferences AccountingPreferences { get; } IPurchasesAndVendorsPreferences PurchasesAndVendorsPreferences { get; } ISalesTaxPreferences SalesTaxPreferences { get; } }
public interface IPurchaseOrderAdd { IQBStringType Memo { get; } IORPurchaseOrderLineAddList ORPurchaseOrderLineAddList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBStringType VendorMsg { get; } IQBBaseRef VendorRef { get; } }
public interface IPurchaseOrderLineAdd { IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBQuanType Quantity { get; } IQBPriceType Rate { get; } }
public interface IPurchaseOrderLineMod { IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBQuanType Quantity { get; } IQBPriceType Rate { get; } IQBIdType TxnLineID { get; } }
public interface IPurchaseOrderLineRet { IQBBaseRef CustomerRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IQBQuanType Quantity { get; } IQBPriceType Rate { get; } }
public interface IPurchaseOrderMod { IQBStringType EditSequence { get; } IORPurchaseOrderLineModList ORPurchaseOrderLineModList { get; } IQBIdType TxnID { get; } }
public interface IPurchaseOrderQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface IPurchaseOrderRet { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORPurchaseOrderLineRetList ORPurchaseOrderLineRetList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBStringType VendorMsg { get; } IQBBaseRef VendorRef { get; } }
public interface IPurchaseOrderRetList { int Count { get; } IPurchaseOrderRet GetAt(int a); }
public interface IPurchasesAndVendorsPreferences { IQBBoolType IsUsingInventory { get; } }
public interface IQBAmountType { string GetAsString(); double GetValue(); void SetValue(double a); }
public interface IQBBase { IQBENObjectTypeType Type { get; } }
public interface IQBBaseRef { IQBStringType FullName { get; } IQBIdType ListID { get; } }
public interface IQBBoolType { bool GetValue(); void SetValue(bool a); }
public interface IQBDateTimeType { DateTime GetValue(); void SetValue(DateTime a, bool b); }
/// <summary>
/// Bag.Str stores the date with a time part in the sortable format, whereas qbXML writes a date
/// field as year, month and day only.
/// </summary>
public interface IQBDateType { DateTime GetValue(); void SetValue(DateTime a); }
public interface IQBENAccountTypeType { ENAccountType GetValue(); void SetValue(ENAccountType a); }
public interface IQBENActiveStatusType { void SetValue(ENActiveStatus a); }
public interface IQBENBillableStatusType { ENBillableStatus GetValue(); void SetValue(ENBillableStatus a); }
public interface IQBENGeneralSummaryReportTypeType { void SetValue(ENGeneralSummaryReportType a); }
public interface IQBENListDataExtTypeType { void SetValue(ENListDataExtType a); }
public interface IQBENObjectTypeType { ENObjectType GetValue(); }
public interface IQBENPaidStatusType { void SetValue(ENPaidStatus a); }
public interface IQBENResponseTypeType { ENResponseType GetValue(); }
public interface IQBENReturnColumnsType { void SetValue(ENReturnColumns a); }
public interface IQBENReturnRowsType { void SetValue(ENReturnRows a); }
public interface IQBENTransactionDetailLevelFilterType { void SetValue(ENTransactionDetailLevelFilter a); }
public interface IQBENTxnDataExtTypeType { void SetValue(ENTxnDataExtType a); }
public interface IQBENTxnDelTypeType { void SetValue(ENTxnDelType a); }
public interface IQBENTxnTypeType { ENTxnType GetValue(); }
public interface IQBENUseTimeDataToCreatePaychecksType { ENUseTimeDataToCreatePaychecks GetValue(); void SetValue(ENUseTimeDataToCreatePaychecks a); }
public interface IQBGUIDType { void SetValue(string a); }
public interface IQBIdType { string GetValue(); void SetValue(string a); }
public interface IQBIntType { int GetValue(); void SetValue(int a); }
public interface IQBPercentType { double GetValue(); void SetValue(double a); }
public interface IQBPriceType { double GetValue(); void SetValue(double a); }
public interface IQBQuanType { double GetValue(); void SetValue(double a); }
public interface IQBStringType { string GetValue(); void SetValue(string a); }
public interface IQBTimeIntervalType { void SetValue(short a, short b, short c, bool d); }
public interface IReceivePaymentAdd { IQBBaseRef CustomerRef { get; } IQBStringType Memo { get; } IORApplyPayment ORApplyPayment { get; } IQBBaseRef PaymentMethodRef { get; } IQBStringType RefNumber { get; } IQBAmountType TotalAmount { get; } IQBDateType TxnDate { get; } }
public interface IReceivePaymentMod { IAppliedToTxnModList AppliedToTxnModList { get; } IQBStringType EditSequence { get; } IQBIdType TxnID { get; } }
public interface IReceivePaymentQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface IReceivePaymentRet { IAppliedToTxnRetList AppliedToTxnRetList { get; } IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } IQBStringType Memo { get; } IQBBaseRef PaymentMethodRef { get; } IQBStringType RefNumber { get; } IQBAmountType TotalAmount { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBIntType TxnNumber { get; } IQBAmountType UnusedPayment { get; } }
public interface IReceivePaymentRetList { int Count { get; } IReceivePaymentRet GetAt(int a); }
/// <summary>
/// This is empty here. The SDK's report result carries the report title, column descriptions and
/// report data.
/// </summary>
public interface IReportRet {  }
/// <summary>
/// The SDK's response also has RequestID and retCount, which are missing here.
/// </summary>
public interface IResponse { IQBBase Detail { get; } int StatusCode { get; } string StatusMessage { get; } string StatusSeverity { get; } IQBENResponseTypeType Type { get; } }
/// <summary>
/// There is no Count here, unlike the SDK's list, so callers can reach responses only through GetAt
/// with an index they already know.
/// </summary>
public interface IResponseList { IResponse GetAt(int a); }
public interface ISalesAndPurchase { IQBBaseRef ExpenseAccountRef { get; } IQBBaseRef IncomeAccountRef { get; } IQBBaseRef PrefVendorRef { get; } IQBPriceType PurchaseCost { get; } IQBStringType PurchaseDesc { get; } IQBStringType SalesDesc { get; } IQBPriceType SalesPrice { get; } }
public interface ISalesAndPurchaseMod { IQBStringType PurchaseDesc { get; } IQBStringType SalesDesc { get; } }
public interface ISalesOrPurchase { IQBBaseRef AccountRef { get; } IQBStringType Desc { get; } IORPrice ORPrice { get; } }
public interface ISalesOrderAdd { IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType Memo { get; } IORSalesOrderLineAddList ORSalesOrderLineAddList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IAddress ShipAddress { get; } IQBBaseRef TermsRef { get; } IQBDateType TxnDate { get; } }
public interface ISalesOrderLineAdd { IQBAmountType Amount { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBBaseRef SalesTaxCodeRef { get; } }
public interface ISalesOrderLineMod { IQBAmountType Amount { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface ISalesOrderLineRet { IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface ISalesOrderMod { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORSalesOrderLineModList ORSalesOrderLineModList { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface ISalesOrderQuery { IQBBoolType IncludeLineItems { get; } IQBBoolType IncludeLinkedTxns { get; } IORTxnQuery ORTxnNoAccountQuery { get; } }
public interface ISalesOrderRet { IAddress BillAddress { get; } IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } ILinkedTxnList LinkedTxnList { get; } IQBStringType Memo { get; } IORSalesOrderLineRetList ORSalesOrderLineRetList { get; } IQBStringType Other { get; } IQBStringType PONumber { get; } IQBStringType RefNumber { get; } IQBAmountType SalesTaxTotal { get; } IQBAmountType Subtotal { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface ISalesOrderRetList { int Count { get; } ISalesOrderRet GetAt(int a); }
public interface ISalesReceiptAdd { IQBBaseRef CustomerMsgRef { get; } IQBBaseRef CustomerRef { get; } IQBBaseRef ItemSalesTaxRef { get; } IORSalesReceiptLineAddList ORSalesReceiptLineAddList { get; } IQBStringType Other { get; } IQBStringType RefNumber { get; } IAddress ShipAddress { get; } IQBDateType ShipDate { get; } IQBBaseRef ShipMethodRef { get; } IQBDateType TxnDate { get; } }
public interface ISalesReceiptLineAdd { IQBAmountType Amount { get; } IQBBaseRef ClassRef { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBBaseRef SalesTaxCodeRef { get; } IQBDateType ServiceDate { get; } }
public interface ISalesReceiptLineMod { IQBAmountType Amount { get; } IORRatePriceLevel ORRatePriceLevel { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface ISalesReceiptLineRet { IQBAmountType Amount { get; } IQBStringType Desc { get; } IQBBaseRef ItemRef { get; } IORRate ORRate { get; } IQBQuanType Quantity { get; } IQBIdType TxnLineID { get; } }
public interface ISalesReceiptMod { IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORSalesReceiptLineModList ORSalesReceiptLineModList { get; } IQBStringType RefNumber { get; } IQBIdType TxnID { get; } }
public interface ISalesReceiptQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface ISalesReceiptRet { IQBBaseRef CustomerRef { get; } IQBStringType EditSequence { get; } IQBStringType Memo { get; } IORSalesReceiptLineRetList ORSalesReceiptLineRetList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } }
public interface ISalesReceiptRetList { int Count { get; } ISalesReceiptRet GetAt(int a); }
public interface ISalesRepQuery { IORListQuery ORListQuery { get; } }
public interface ISalesRepRet { IQBStringType Initial { get; } IQBIdType ListID { get; } IQBBaseRef SalesRepEntityRef { get; } }
public interface ISalesRepRetList { int Count { get; } ISalesRepRet GetAt(int a); }
public interface ISalesTaxCodeAdd { IQBBoolType IsTaxable { get; } IQBStringType Name { get; } }
/// <summary>
/// This is empty here. The SDK's sales tax code query also takes list ID, full name and list
/// filters.
/// </summary>
public interface ISalesTaxCodeQuery {  }
public interface ISalesTaxCodeRet { IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface ISalesTaxCodeRetList { int Count { get; } ISalesTaxCodeRet GetAt(int a); }
/// <summary>
/// This is empty here. The SDK's sales tax preferences carry values such as the default sales tax
/// item.
/// </summary>
public interface ISalesTaxPreferences {  }
public interface IShipMethodQuery { IORListQuery ORListQuery { get; } }
public interface IShipMethodRet { IQBIdType ListID { get; } IQBStringType Name { get; } }
public interface IShipMethodRetList { int Count { get; } IShipMethodRet GetAt(int a); }
public interface IStandardTermsQuery { IORListQuery ORListQuery { get; } }
public interface IStandardTermsRet { IQBPercentType DiscountPct { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBIntType StdDiscountDays { get; } IQBIntType StdDueDays { get; } }
public interface IStandardTermsRetList { int Count { get; } IStandardTermsRet GetAt(int a); }
public interface ITimeTrackingAdd { IQBENBillableStatusType BillableStatus { get; } IQBBaseRef ClassRef { get; } IQBBaseRef CustomerRef { get; } IQBTimeIntervalType Duration { get; } IQBBaseRef EntityRef { get; } IQBBoolType IsBillable { get; } IQBBaseRef ItemServiceRef { get; } IQBStringType Notes { get; } IQBBaseRef PayrollItemWageRef { get; } IQBDateType TxnDate { get; } }
public interface ITimeTrackingRet { IQBIdType TxnID { get; } }
public interface ITransactionFilter { IQBENTransactionDetailLevelFilterType TransactionDetailLevelFilter { get; } ITransactionTypeFilter TransactionTypeFilter { get; } }
public interface ITransactionQuery { IORTransactionQuery ORTransactionQuery { get; } }
public interface ITransactionRet { IQBBaseRef AccountRef { get; } IQBAmountType Amount { get; } IQBBaseRef EntityRef { get; } IQBStringType Memo { get; } IQBStringType RefNumber { get; } IQBDateTimeType TimeCreated { get; } IQBDateTimeType TimeModified { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBIdType TxnLineID { get; } IQBENTxnTypeType TxnType { get; } IQBENObjectTypeType Type { get; } }
public interface ITransactionRetList { int Count { get; } ITransactionRet GetAt(int a); }
public interface ITransactionTypeFilter { ITxnTypeFilterList TxnTypeFilterList { get; } }
public interface ITxnDataExt { IQBENTxnDataExtTypeType TxnDataExtType { get; } IQBIdType TxnID { get; } }
public interface ITxnDateFilter { IQBDateType FromTxnDate { get; } IQBDateType ToTxnDate { get; } }
public interface ITxnDateRangeFilter { IORTxnDateRangeFilter ORTxnDateRangeFilter { get; } }
public interface ITxnDel { IQBENTxnDelTypeType TxnDelType { get; } }
public interface ITxnFilter { IEntityFilter EntityFilter { get; } IORDateRangeFilter ORDateRangeFilter { get; } }
public interface ITxnFilterNoAccount { IORDateRangeFilter ORDateRangeFilter { get; } }
public interface ITxnTypeFilterList { void Add(ENTxnTypeFilter a); }
public interface IVendorAdd { IQBStringType AccountNumber { get; } IQBStringType CompanyName { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBStringType Phone { get; } IAddress VendorAddress { get; } }
public interface IVendorCreditQuery { IQBBoolType IncludeLineItems { get; } IORTxnQuery ORTxnQuery { get; } }
public interface IVendorCreditRet { IExpenseLineRetList ExpenseLineRetList { get; } IQBStringType Memo { get; } IORItemLineRetList ORItemLineRetList { get; } IQBStringType RefNumber { get; } IQBDateType TxnDate { get; } IQBIdType TxnID { get; } IQBBaseRef VendorRef { get; } }
public interface IVendorCreditRetList { int Count { get; } IVendorCreditRet GetAt(int a); }
public interface IVendorListFilter { IQBENActiveStatusType ActiveStatus { get; } IQBDateTimeType FromModifiedDate { get; } IQBDateTimeType ToModifiedDate { get; } }
public interface IVendorMod { IQBStringType AccountNumber { get; } IQBStringType CompanyName { get; } IQBStringType EditSequence { get; } IQBIdType ListID { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBStringType Phone { get; } IAddress VendorAddress { get; } }
public interface IVendorQuery { IORVendorListQuery ORVendorListQuery { get; } }
public interface IVendorRet { IQBStringType AccountNumber { get; } IQBStringType AltContact { get; } IQBStringType AltPhone { get; } IQBStringType CompanyName { get; } IQBStringType Contact { get; } IQBStringType EditSequence { get; } IQBStringType Email { get; } IQBStringType Fax { get; } IQBStringType FirstName { get; } IQBBoolType IsActive { get; } IQBStringType LastName { get; } IQBIdType ListID { get; } IQBStringType MiddleName { get; } IQBStringType Mobile { get; } IQBStringType Name { get; } IQBStringType Notes { get; } IQBStringType Phone { get; } IQBStringType Salutation { get; } IQBStringType Suffix { get; } IAddress VendorAddress { get; } }
public interface IVendorRetList { int Count { get; } IVendorRet GetAt(int a); }
public enum ENAccountType { atAccountsPayable, atAccountsReceivable, atBank, atCostOfGoodsSold, atCreditCard, atEquity, atExpense, atFixedAsset, atIncome, atLongTermLiability, atNonPosting, atOtherAsset, atOtherCurrentAsset, atOtherCurrentLiability, atOtherExpense, atOtherIncome }
/// <summary>
/// The SDK also has asInactiveOnly.
/// </summary>
public enum ENActiveStatus { asActiveOnly, asAll }
public enum ENBillableStatus { bsBillable, bsHasBeenBilled, bsNotBillable }
/// <summary>
/// There is only one report type here. The SDK's enum names every general summary report, such as
/// the standard balance sheet.
/// </summary>
public enum ENGeneralSummaryReportType { gsrtProfitAndLossByClass }
/// <summary>
/// There is only customer here. The SDK also lets data extensions attach to other lists, such as
/// vendors, employees and items.
/// </summary>
public enum ENListDataExtType { ldetCustomer }
public enum ENOREntityRet { orCustomer, orEmployee, orOtherName, orVendor }
/// <summary>
/// This is missing the fixed asset, group, payment, sales tax, sales tax group and subtotal choices
/// that the SDK has.
/// </summary>
public enum ENORItemRet { orirItemDiscountRet, orirItemInventoryAssemblyRet, orirItemInventoryRet, orirItemNonInventoryRet, orirItemOtherChargeRet, orirItemServiceRet }
/// <summary>
/// With no members, Bag.Conv turns any stored value into 0. IQBENObjectTypeType.GetValue therefore
/// always returns 0 here, whereas the SDK names each object type.
/// </summary>
public enum ENObjectType {  }
/// <summary>
/// The SDK also has psAll and psPaidOnly.
/// </summary>
public enum ENPaidStatus { psNotPaidOnly }
/// <summary>
/// With no members, IQBENResponseTypeType.GetValue can only return 0 through Bag.Conv, whereas the
/// SDK's enum names each response type.
/// </summary>
public enum ENResponseType {  }
/// <summary>
/// The SDK also has rcAll and rcNonZero.
/// </summary>
public enum ENReturnColumns { rcActiveOnly }
/// <summary>
/// The SDK also has rrActiveOnly and rrAll.
/// </summary>
public enum ENReturnRows { rrNonZero }
/// <summary>
/// The SDK also has roeRollback.
/// </summary>
public enum ENRqOnError { roeContinue, roeStop }
public enum ENStatusCode { scInfo = 1, scSuccess = 0 }
/// <summary>
/// The SDK also has values for summary lines only and for all lines except the summary.
/// </summary>
public enum ENTransactionDetailLevelFilter { tdlfAll }
/// <summary>
/// There is only item receipt here. The SDK has a value for each transaction type that takes data
/// extensions, such as invoices and bills.
/// </summary>
public enum ENTxnDataExtType { tdetItemReceipt }
/// <summary>
/// There is only invoice here. The SDK has a value for each deletable transaction type, such as
/// bills and checks.
/// </summary>
public enum ENTxnDelType { tdtInvoice }
/// <summary>
/// These are only the six types listed here. The SDK's enum names every transaction type, invoices
/// and bills among them.
/// </summary>
public enum ENTxnType { ARRefundCreditCard, BillPaymentCreditCard, Charge, LiabilityAdjustment, SalesTaxPaymentCheck, Transfer }
/// <summary>
/// Only the filters listed here exist. The SDK has one filter for each transaction type.
/// </summary>
public enum ENTxnTypeFilter { tfARRefundCreditCard, tfAll, tfBillPaymentCreditCard, tfCharge, tfLiabilityAdjustment, tfSalesTaxPaymentCheck, tfTransfer }
/// <summary>
/// The SDK also has a not-set value.
/// </summary>
public enum ENUseTimeDataToCreatePaychecks { utcttDoNotUseTimeData, utcttUseTimeData }
}
