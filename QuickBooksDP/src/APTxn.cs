/*
 * Shared base for QuickBooks accounts-payable transaction providers that converts between QBFC
 * line records and the AcctObj line types. The Parse methods read response lines into
 * ExpenseLineItem and ItemLineItem objects and copy only the elements that are present. The
 * CreateQB methods go the other way and fill request line objects from those same types. SelectAll
 * hands a fixed date range to the subclass's SelectByModTime, so a subclass must override that
 * method, or SelectAll throws from the QuickBooksDP base.
 */
using System;
using System.Collections;

using DataProvider;
using AcctObj;

using Interop.QBFC6;

namespace QuickBooksDP
{
	public abstract class APTxn : QuickBooksDP
	{
        /// <summary>
        /// Passes bInitDP to the base, which fetches a request message set only when it is true.
        /// </summary>
        public APTxn(bool bInitDP) : base(bInitDP)
        {
        }

        #region utility methods
		
        //This function selects all transactions
        public override System.Collections.ArrayList SelectAll()
        {
            // Selecting all is a modification-time query that runs from the start of 1985 through
            // the current moment, with bActiveOnly set to true.
            DateTime dtStart = DateTime.Parse("1/1/1985");
            DateTime dtEnd = DateTime.Now;
            return this.SelectByModTime(dtStart, dtEnd, true);
        }

        #endregion

        /// <summary>
        /// Builds an ExpenseLineItem from a response line. Each element is copied only when it is
        /// non-null, so missing elements leave the item's defaults. The code writes straight into
        /// AcctRef, CustomerRef and ClassRef, so it relies on the new item having created them.
        /// </summary>
        protected ExpenseLineItem ParseExpenseLineItem(IExpenseLineRet expenseLineRet)
        {
            ExpenseLineItem li = new ExpenseLineItem();

            if (expenseLineRet.AccountRef != null)
            {
                li.AcctRef.ID = expenseLineRet.AccountRef.ListID.GetValue();
                li.AcctRef.FullName = expenseLineRet.AccountRef.FullName.GetValue();
            }
            if (expenseLineRet.Amount != null)
            {
                li.Amount = expenseLineRet.Amount.GetValue();
            }
            if (expenseLineRet.Memo != null)
            {
                li.Memo = expenseLineRet.Memo.GetValue();
            }
            if (expenseLineRet.CustomerRef != null)
            {
                li.CustomerRef.ID = expenseLineRet.CustomerRef.ListID.GetValue();
                li.CustomerRef.FullName = expenseLineRet.CustomerRef.FullName.GetValue();
            }
            if (expenseLineRet.BillableStatus != null)
            {
                ENBillableStatus billStatus = expenseLineRet.BillableStatus.GetValue();
                // Both bsBillable and bsHasBeenBilled become IsBillable = true; any other status,
                // or a missing one, leaves the default. Writing the item back through
                // CreateQBExpLineItem then sends bsBillable, so a has-been-billed line goes back
                // out as billable.
                li.IsBillable = (billStatus == ENBillableStatus.bsBillable || billStatus == ENBillableStatus.bsHasBeenBilled);
            }
            if (expenseLineRet.ClassRef != null)
            {
                li.ClassRef.ID = expenseLineRet.ClassRef.ListID.GetValue();
                li.ClassRef.FullName = expenseLineRet.ClassRef.FullName.GetValue();
            }

            return li;
        }

        /// <summary>
        /// Same pattern as ParseExpenseLineItem, applied to item lines: present elements are
        /// copied, absent ones keep the ItemLineItem defaults, and the billable status collapses to
        /// a bool.
        /// </summary>
        protected ItemLineItem ParseItemLineItem(IItemLineRet itemLineRet)
        {
            ItemLineItem li = new ItemLineItem();

            if (itemLineRet.ItemRef != null)
            {
               li.ItemRef.ID = itemLineRet.ItemRef.ListID.GetValue();
               li.ItemRef.FullName = itemLineRet.ItemRef.FullName.GetValue();
            }
            if (itemLineRet.Desc != null)
                li.Description = itemLineRet.Desc.GetValue();
            
            if (itemLineRet.Quantity != null)
                li.Quantity = itemLineRet.Quantity.GetValue();
            
            if (itemLineRet.Cost != null)
                li.Cost = itemLineRet.Cost.GetValue();
            
            if (itemLineRet.BillableStatus != null)
            {
                ENBillableStatus billStatus = itemLineRet.BillableStatus.GetValue();
                li.IsBillable = (billStatus == ENBillableStatus.bsBillable || billStatus == ENBillableStatus.bsHasBeenBilled);
            }
            if (itemLineRet.ClassRef != null)
            {
                li.ClassRef.ID = itemLineRet.ClassRef.ListID.GetValue();
                li.ClassRef.FullName = itemLineRet.ClassRef.FullName.GetValue();
            }
            if (itemLineRet.CustomerRef != null)
            {
                li.CustomerRef.ID = itemLineRet.CustomerRef.ListID.GetValue();
                li.CustomerRef.FullName = itemLineRet.CustomerRef.FullName.GetValue();
            }

            return li;
        }

        /// <summary>
        /// Fills an expense line add request. Amount is always set, even when it is zero. The
        /// account goes by ListID when one is known and otherwise by FullName, which is sent even
        /// if it is empty. Customer and class also prefer ListID, but nothing is sent for them when
        /// both ID and FullName are empty.
        /// </summary>
        protected void CreateQBExpLineItem(ref IExpenseLineAdd itemAdd, ExpenseLineItem li)
        {
            itemAdd.Amount.SetValue(li.Amount);

            if (string.Empty != li.AcctRef.ID)
                itemAdd.AccountRef.ListID.SetValue(li.AcctRef.ID);
            else
                itemAdd.AccountRef.FullName.SetValue(li.AcctRef.FullName);
            
            if (string.Empty != li.Memo)
                itemAdd.Memo.SetValue(li.Memo);
            
            if ("" != li.CustomerRef.ID)
                itemAdd.CustomerRef.ListID.SetValue(li.CustomerRef.ID);
            else if (string.Empty != li.CustomerRef.FullName)
                itemAdd.CustomerRef.FullName.SetValue(li.CustomerRef.FullName);

            if ("" != li.ClassRef.ID)
                itemAdd.ClassRef.ListID.SetValue(li.ClassRef.ID);
            else if (string.Empty != li.ClassRef.FullName)
                itemAdd.ClassRef.FullName.SetValue(li.ClassRef.FullName);

            // Only true is written; a false IsBillable leaves BillableStatus unset in the request.
            if (li.IsBillable)
                itemAdd.BillableStatus.SetValue(ENBillableStatus.bsBillable);
        }

        /// <summary>
        /// Fills an item line add request from an ItemLineItem. Unlike CreateQBExpLineItem, every
        /// field here is optional, and a zero quantity or cost is treated as not given.
        /// </summary>
        protected void CreateQBItemLineItem(ref IItemLineAdd itemAdd, ItemLineItem li)
        {

            if (li.IsBillable)
                itemAdd.BillableStatus.SetValue(ENBillableStatus.bsBillable);
             // A quantity of 0 cannot be told apart from unset. For example, Quantity = 0 with
             // Cost = 12.5 sends only the cost.
             if (0d != li.Quantity)
                 itemAdd.Quantity.SetValue(li.Quantity);
                        
            if (0d != li.Cost)
                itemAdd.Cost.SetValue(li.Cost);

            if ("" != li.CustomerRef.ID)
                itemAdd.CustomerRef.ListID.SetValue(li.CustomerRef.ID);
            else if (string.Empty != li.CustomerRef.FullName)
                itemAdd.CustomerRef.FullName.SetValue(li.CustomerRef.FullName);

            if ("" != li.ClassRef.ID)
                itemAdd.ClassRef.ListID.SetValue(li.ClassRef.ID);
            else if (string.Empty != li.ClassRef.FullName)
                itemAdd.ClassRef.FullName.SetValue(li.ClassRef.FullName);
												
            if ("" != li.Description)
                itemAdd.Desc.SetValue(li.Description);

            // With a ListID both ListID and FullName are sent; without one, the FullName alone.
            if ("" != li.ItemRef.ID)
            {
                itemAdd.ItemRef.ListID.SetValue(li.ItemRef.ID);
                itemAdd.ItemRef.FullName.SetValue(li.ItemRef.FullName);
            }
            else if (string.Empty != li.ItemRef.FullName)
                itemAdd.ItemRef.FullName.SetValue(li.ItemRef.FullName);
        }
    }
}
