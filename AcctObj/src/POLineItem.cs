/*
 * Models one purchase-order line: an item, quantity, rate, description, a customer and two
 * free-text values, with the same three field-list methods as other records. GetDataFields nests
 * the customer's and item's own field names under "Customer" and "Item" prefixes, and
 * UpdateFromFields passes those subsets to the customer and the item to parse. ConvertToFields
 * fills only the customer and item ID and full name, plus the item's income account name, by their
 * full delimited names.
 */
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class POLineItem : AcctObj
    {
        protected Item m_item = new Item();
        /// <summary>
        /// Quantity defaults to 1 and rate to 0. A new line whose Quantity field is empty therefore
        /// keeps a quantity of one.
        /// </summary>
        protected double m_dQty = 1.0;
        protected double m_dRate = 0.0;
        protected string m_sDesc = string.Empty;

        /// <summary>
        /// Other1 and Other2 appear in no field list and are set and read only through their
        /// properties.
        /// </summary>
        protected string m_sOther1 = "";
        protected string m_sOther2 = "";
        protected Customer m_cust = new Customer();


        public override List<DataField> GetDataFields(string sPrefix)
        {
            List<DataField> fieldList = new List<DataField>();

            fieldList.Add(new DataField(sPrefix + "ID"));
            fieldList.Add(new DataField(sPrefix + "Full Name"));
            fieldList.Add(new DataField(sPrefix + "Quantity"));
            fieldList.Add(new DataField(sPrefix + "Rate"));
            fieldList.Add(new DataField(sPrefix + "Description"));

            // do the customer fields
            //
            string sPref = "Customer" + DataField.FieldDelimiter;
            // The nested names come from this line's current Customer and Item objects. Replacing
            // either one changes which object builds those names.
            List<DataField> dfList = m_cust.GetDataFields(sPrefix + sPref);
            if (null != dfList)
            {
                fieldList.AddRange(dfList);
            }

            // do the item fields
            //
            sPref = "Item" + DataField.FieldDelimiter;
            List<DataField> dfList2 = m_item.GetDataFields(sPrefix + sPref);
            if (null != dfList2)
            {
                fieldList.AddRange(dfList2);
            }

            return fieldList;
        }

        /// <summary>
        /// An empty Quantity or Rate keeps its default; a non-numeric one throws and stops the
        /// update.
        /// </summary>
        public override void UpdateFromFields(List<DataField> dfList)
        {
            DataField df = null;
            if (null != (df = GetDataField(dfList, "Quantity")))
            {
                if ("" != df.Value.ToString())
                {
                    // Uses the current culture's default number styles. For example, "1,000"
                    // parses as 1000 in cultures that use a comma to group thousands.
                    Qty = double.Parse(df.Value.ToString());
                }
            }

            if (null != (df = GetDataField(dfList, "Rate"))) 
            {
                if ("" != df.Value.ToString())
                {
                    Rate = double.Parse(df.Value.ToString());
                }
            }

            if (null != (df = GetDataField(dfList, "Description"))) 
            {
                // An empty Description clears any earlier text.
                Description = df.Value.ToString();
            }

            // The DataFieldMgr only carries the filtered list here. The customer and the item are
            // updated from that list directly.
            DataFieldMgr mgr = new DataFieldMgr();
            mgr.Fields = FilterFieldList(dfList, "Customer");
            Customer.UpdateFromFields(mgr.Fields);

            DataFieldMgr mgr2 = new DataFieldMgr();
            mgr2.Fields = FilterFieldList(dfList, "Item");
            Item.UpdateFromFields(mgr2.Fields);
        }

        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return (null);
            }

            DataField df = null;
            if (null != (df = GetDataField(mgr.Fields, "Quantity")))
            {
                df.Value = Qty;
            }
             if (null != (df = GetDataField(mgr.Fields, "Rate"))) 
            {
                df.Value = Rate;
            }

            if (null != (df = GetDataField(mgr.Fields, "Description"))) 
            {
                    df.Value = Description;
            }

            // Values are written by full delimited name ("Customer" plus the delimiter plus "ID"),
            // so only these few nested fields are filled. Any other customer or item fields in the
            // list keep their existing values.
            if (null != (df = GetDataField(mgr.Fields, "Customer" + DataField.FieldDelimiter + "ID"))) 
            {
                df.Value = this.Customer.ID;
            }

            if (null != (df = GetDataField(mgr.Fields, "Customer" + DataField.FieldDelimiter + "Full Name"))) 
            {
                df.Value = this.Customer.FullName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Item" + DataField.FieldDelimiter + "ID"))) 
            {
                df.Value = this.Item.ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Item" + DataField.FieldDelimiter + "Full Name"))) 
            {
                df.Value = this.Item.FullName;
            }
            if (null != (df = GetDataField(mgr.Fields, "Item" + DataField.FieldDelimiter + "IncomeAcctRef"))) 
            {
                // The income account field receives the account's full name, not its ID.
                df.Value = this.Item.IncomeAccount.FullName;
            }

            // Returns mgr.Fields after the values above have been set.
            return (mgr.Fields);
        }

        #region Properties

        public Item Item
        {
            get { return m_item; }
            set { m_item = value; }
        }
        public double Qty
        {
            get { return m_dQty; }
            set { m_dQty = value; }
        }
        public double Rate
        {
            get { return m_dRate; }
            set { m_dRate = value; }
        }
        public string Description
        {
            get { return m_sDesc; }
            set { m_sDesc = value; }
        }
        public Customer Customer
        {
            get { return m_cust; }
            set { m_cust = value; }
        }
        public string Other1
        {
            get { return m_sOther1; }
            set { m_sOther1 = value; }
        }
        public string Other2
        {
            get { return m_sOther2; }
            set { m_sOther2 = value; }
        }

        #endregion
    }
}
