using System;

namespace QuickBooksDP
{
    /// <summary>
    /// Every override throws, so no operation is supported through this provider.
    /// </summary>
    public class QBXmlDP : QuickBooksDP
    {

        ///<summary>
        /// Get the Quickbooks list id and edit sequence for an object.
        /// </summary>
        /// <param name="obj">the AcctObj </param>
        /// <param name="sListID">out parameter, will be resultant Quickbooks id or "" if not exists</param>
        /// <param name="sEditSeq">out parameter, will be resultant Quickbooks edit sequence or "" if not exists</param>
        /// <returns>true if operation was successful</returns>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Checkin an object to the QuickBooks
        /// </summary>
        /// <param name="obj">AcctObj to check in</param>
        /// <returns>success of action</returns>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Update an object in QuickBooks
        /// </summary>
        /// <param name="obj"></param>
        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retrieves all entries from QuickBooks and returns the resulting
        /// array list
        /// </summary>
        /// <returns>ArrayList with retrieved objects</returns>
        public override System.Collections.ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Retrieves the entry under the given id from QuickBooks
        /// </summary>
        /// <returns>AcctObj </returns>
        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
