/*
 * Reads summary rows for chosen transaction types from QuickBooks through a TransactionQuery and
 * turns each returned row into a TxnSummary. SelectAll gathers every eTxnSummaryType value and
 * passes the list to Select(List). That method runs one query per type through Select(eType) and
 * joins the results in list order. GetQBTxnType maps each type to a QBFC filter, and
 * CreateTxnSummary copies the fields that are present. Insert, Update, InsertAll, GetID and
 * Select(string) throw.
 */
using System;
using System.Collections.Generic;
using AcctObj;
using System.Collections;
using Interop.QBFC6;

namespace QuickBooksDP
{
    public class QBTxnSummaryDP : QuickBooksDP
    {

        /// <summary>
        /// Every eTxnSummaryType name is parsed back to its value, so a member added to the enum is
        /// included here with no change to this method.
        /// </summary>
        public override ArrayList SelectAll()
        {
            //transaction types options:
            //array should contain every transaction possible
            List<eTxnSummaryType> lstTypes = new List<eTxnSummaryType>();
            string[] sValues = Enum.GetNames(typeof(eTxnSummaryType));
            eTxnSummaryType eType;
            foreach(string sV in sValues)
            {
                eType = (eTxnSummaryType)Enum.Parse(typeof(eTxnSummaryType), sV);
                lstTypes.Add(eType);
            }
            return Select(lstTypes);
        }

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.GetID");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.Select");
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.Update");
        }

        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.Insert");
        }

        /// <summary>
        /// An exception from one type's query stops the loop and reaches the caller, so results
        /// gathered for earlier types are lost.
        /// </summary>
        public ArrayList Select(List<eTxnSummaryType> lstTypes)
        {
            ArrayList arrList = new ArrayList();
            foreach(eTxnSummaryType eType in lstTypes)
            {
                arrList.AddRange(Select(eType));
            }
            return arrList;
        }


        /// <summary>
        /// Retrieves the summary data for a specified type (not all fields are filled)
        /// </summary>
        /// <returns>ArrayList of TxnSummary </returns>
        public ArrayList Select(eTxnSummaryType eType)
        {
            ArrayList arrList = new ArrayList();
            //Create QB Session
            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            ITransactionQuery qbTxnQuery = msgSet.AppendTransactionQueryRq();
            //query with filter for Txn Type
            qbTxnQuery.ORTransactionQuery.TransactionFilter.TransactionTypeFilter.TxnTypeFilterList.Add(GetQBTxnType(eType));
            // tdlfAll requests summary and line rows alike, so one transaction can yield several
            // entries. The LineID read in CreateTxnSummary tells them apart.
            qbTxnQuery.ORTransactionQuery.TransactionFilter.TransactionDetailLevelFilter.SetValue(ENTransactionDetailLevelFilter.tdlfAll);

            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);
            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            // scInfo is accepted along with scSuccess because QuickBooks reports a query with no
            // matches as info. Any other status throws, with m_sErrMsg as the message.
            if (!(clientResponse.StatusCode == (int)ENStatusCode.scSuccess ||
                clientResponse.StatusCode == (int)ENStatusCode.scInfo))
            {
                m_sErrMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    clientResponse.StatusMessage,
                    Convert.ToString(clientResponse.StatusCode),
                    clientResponse.StatusSeverity);
                throw new Exception(m_sErrMsg);
            }

            ITransactionRetList txnRetList = clientResponse.Detail as ITransactionRetList;
            // A detail that is not a transaction list, as with an info status that found nothing,
            // gives an empty list.
            if (txnRetList == null)
            {
                return arrList;
            }
            //Loop thru the returned transactions

            for (int idx = 0; idx < txnRetList.Count; ++idx)
            {
                ITransactionRet qbTxnRet = txnRetList.GetAt(idx);
                arrList.Add(CreateTxnSummary(qbTxnRet));
            }
            return arrList;
        }


        /// <summary>
        /// Fields absent from the row leave the TxnSummary's defaults. Type holds the name of the
        /// TxnType enum value as a string.
        /// </summary>
        protected TxnSummary CreateTxnSummary(ITransactionRet txnRet)
        {
            TxnSummary txn = new TxnSummary();
            if(txnRet.AccountRef != null)
            {
                txn.AcctRef.ID = txnRet.AccountRef.ListID.GetValue();
                txn.AcctRef.FullName = txnRet.AccountRef.FullName.GetValue();
            }
            if (txnRet.Amount != null)
                txn.Amount = txnRet.Amount.GetValue();
            if(txnRet.EntityRef != null)
            {
                txn.EntityRef.ID = txnRet.EntityRef.ListID.GetValue();
                txn.EntityRef.FullName = txnRet.EntityRef.FullName.GetValue();
            }

            if (txnRet.Memo != null)
                txn.Memo = txnRet.Memo.GetValue();
            if (txnRet.RefNumber != null)
                txn.RefNumber = txnRet.RefNumber.GetValue();
            if (txnRet.TimeCreated != null)
                txn.TimeCreated = txnRet.TimeCreated.GetValue();
            if (txnRet.TimeModified != null)
                txn.TimeModified = txnRet.TimeModified.GetValue();
            if (txnRet.TxnDate != null)
                txn.TxnDate = txnRet.TxnDate.GetValue();
            if (txnRet.TxnID != null)
                txn.ID = txnRet.TxnID.GetValue();
            if (txnRet.TxnLineID != null)
                txn.LineID = txnRet.TxnLineID.GetValue();
            if (txnRet.Type != null)
                txn.Type = txnRet.TxnType.GetValue().ToString();
                
            return txn;
        }
        
        /// <summary>
        /// Maps six summary types to QBFC filters. Any other value falls back to tfAll, so a new
        /// enum member queries every transaction type until a case is added here.
        /// </summary>
        protected ENTxnTypeFilter GetQBTxnType(eTxnSummaryType eType)
        {
            ENTxnTypeFilter eFilter = ENTxnTypeFilter.tfAll;
            switch (eType)
            {
                case eTxnSummaryType.eRefundCreditCard: { eFilter = ENTxnTypeFilter.tfARRefundCreditCard; break; }
                case eTxnSummaryType.eBillPaymentCreditCard: { eFilter = ENTxnTypeFilter.tfBillPaymentCreditCard; break; }
                case eTxnSummaryType.eCharge: { eFilter = ENTxnTypeFilter.tfCharge; break; }
                case eTxnSummaryType.eLiabilityAdjustment: { eFilter = ENTxnTypeFilter.tfLiabilityAdjustment; break; }
                case eTxnSummaryType.eSalesTaxPaymentCheck: { eFilter = ENTxnTypeFilter.tfSalesTaxPaymentCheck; break; }
                case eTxnSummaryType.eAccountTransfers: { eFilter = ENTxnTypeFilter.tfTransfer; break; }
            }
            return eFilter;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        /// <param name="arrList"></param>
        /// <returns></returns>
        public override bool InsertAll(ArrayList arrList)
        {
            throw new Exception("The method or operation is not implemented - SelectAll()");
        }



    }
}
