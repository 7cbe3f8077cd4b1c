/*
 * Reads and writes delimited text files of accounting objects, one data row per line. The abstract
 * DelimitedDP renders rows as double-quoted values joined by Separator, with an optional header
 * row written once per instance. Its SelectAll parses the data file named by FileManager into
 * arrDFList, one field list per data row. Concrete subclasses call base.SelectAll and then walk
 * arrDFList, either grouping consecutive rows that share a key into one transaction (invoice,
 * purchase order, check, journal entry) or making one customer per row. Their Insert overrides
 * write one row per line item, with the transaction's own columns repeated on each row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core;
using AcctObj;
using MsgLog;
using DataProvider;

namespace DelimitedFileDP
{
    /// <summary>
    /// Header building and the base Insert read their field list from m_fieldMgr, and SelectAll
    /// reads it from FieldMgr, so one of these must be set on the provider before any of those
    /// calls.
    /// </summary>
    public abstract class DelimitedDP:DataProvider.DataProvider
    {
        #region Class Members

        /// <summary>
        /// Comma by default; it joins values when writing, while SelectAll splits columns through
        /// DataFieldMgr.SplitString with eColumn and does not read this field.
        /// </summary>
        protected string m_sSeparator = ",";
        /// <summary>
        /// Holds the row built by the most recent base Insert, exposed through Output; the subclass
        /// Insert overrides do not set it.
        /// </summary>
        protected string m_sOutput = string.Empty;
        /// <summary>
        /// Set once the header row is written, so a provider instance writes it at most once; clear
        /// it through HasWrittenHeaderRow to get another header.
        /// </summary>
        protected bool m_bHasWrittenHeaderRow;
        /// <summary>
        /// Field map supplied by the caller through FieldMap; the GetDataFields overrides size
        /// their result by it.
        /// </summary>
        protected List<DataField> m_mapField;
        protected abstract String[] GetDataFields(AcctObj.AcctObj obj);
        protected abstract AcctObj.AcctObj SetDataFields( String[] sArr );
        protected string[] m_sFields;
        /// <summary>
        /// When true, Insert writes a header row before the first data row and SelectAll treats the
        /// first line of the file as a header and skips it.
        /// </summary>
        protected bool m_bHasHeaderRow=false;
        /// <summary>
        /// SelectAll replaces this with a reader on FileManager's data file and closes it when
        /// parsing ends.
        /// </summary>
        protected TextReader m_TextReader;
        protected TextWriter m_writer;

        /// <summary>
        /// Filled by SelectAll with one field list per data row, in file order; the subclass
        /// SelectAll overrides read this array rather than the return value.
        /// </summary>
        protected List<DataField>[] arrDFList;
        /// <summary>
        /// When true, the base Insert only builds the row into Output and writes nothing to the
        /// writer.
        /// </summary>
        protected bool m_bSaveToString;

        #endregion

        #region Constructor|Initializer|Destructor
        protected DelimitedDP()
        {
        }

        public void Initialize()
        {

        }
        #endregion

        #region Interface Methods

        /// <summary>
        /// Reports false for every object; no lookup is made.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            return false;
        }

        /// <summary>
        /// Write-only, and SelectAll opens its own reader, so a reader set here is replaced there.
        /// </summary>
        public TextReader TextReader
        {
            set { m_TextReader = value; }
        }

        public TextWriter TextWriter
        {
            set { m_writer = value; }
        }

        public bool HasHeaderRow
        {
            get { return m_bHasHeaderRow; }
            set { m_bHasHeaderRow = value; }
        }
        #endregion

        public String Separator
        {
            get { return m_sSeparator; }
            set { m_sSeparator = value; }
        }

        public bool HasWrittenHeaderRow
        {
            get { return m_bHasWrittenHeaderRow; }
            set { m_bHasWrittenHeaderRow = value; }
        }

        public List<DataField> FieldMap
        {
            get { return m_mapField; }
            set { m_mapField = value; }
        }

        /// <summary>
        /// Wraps the Name of each field in m_fieldMgr in double quotes and joins them with
        /// Separator, leaving none after the last; names A, B, C with the default separator give
        /// "A","B","C". The list must hold at least one field, since the last name is read at index
        /// Count - 1.
        /// </summary>
        public string GetHeaderRow()
        {
            string row=string.Empty;
            for (int i = 0; i < m_fieldMgr.Fields.Count - 1; i++)
            {
                row+= string.Format( "\"{0}\"{1}", m_fieldMgr.Fields[i].Name, Separator );
            }
            row += string.Format("\"{0}\"", m_fieldMgr.Fields[m_fieldMgr.Fields.Count - 1].Name);
            return row;            
        }


        #region DataProvider Members

        /// <summary>
        /// Passes each element in order to the Insert of the concrete type and returns false
        /// whatever happens; an element that is not an AcctObj reaches Insert as null.
        /// </summary>
        public override bool InsertAll(System.Collections.ArrayList arrList)
        {
            bool rc = false;
            // Clearing HasHeaderRow here makes every Insert in this batch skip the header row.
            HasHeaderRow = false;

            // Checked before the loop, so nothing is written when no writer is set.
            if (m_writer == null)
            {
                throw new Exception("no text writer initialized");
            }

            for( int i=0; i<arrList.Count; i++)
            {
                Insert(arrList[i] as AcctObj.AcctObj);
            }
            return rc;
        }

        /// <summary>
        /// With SaveToString set, the row goes only to Output and no writer is needed; the header
        /// row is then left to the caller (GetHeaderRow).
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bRC = true;

            // A writer is needed unless the row is only being kept in Output.
            if( (m_writer == null)  && (!m_bSaveToString))
            {
                throw new Exception("no text writer initialized");
            }

            // The header goes out before the first data row, once per instance, and never in
            // SaveToString mode.
            if( (!HasWrittenHeaderRow)  && (m_bHasHeaderRow) && (!m_bSaveToString) )
            {
                m_writer.WriteLine(GetHeaderRow());
                HasWrittenHeaderRow = true;
            }

            // get the data fields from the object
            String row=string.Empty;
            // Values come from the object converted through m_fieldMgr, so columns follow its
            // field order; values 12, Smith and 4.5 become "12","Smith","4.5". The list must not
            // be empty, because the last value is read at Count - 1.
            List<DataField> list=obj.ConvertToFields(m_fieldMgr);
            
            for (int i = 0; i < list.Count-1; i++)
            {
                row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
            }
            row += string.Format("\"{0}\"", list[list.Count - 1].Value);
            
            // write the values separated by commas to the file

            m_sOutput = row;

            // Flushing after each row puts it on the underlying stream before Insert returns.
            if (!m_bSaveToString)
            {
                m_writer.WriteLine(row);
                m_writer.Flush();
            }

            return bRC;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Parses the csv file into columns and rows by
        /// splitting at ','
        /// </summary>
        public override System.Collections.ArrayList SelectAll()
        {
			// Reads the data file named by the FileManager singleton, whatever reader was set
			// through TextReader.
			FileManager fm=FileManager.Instance();

            // Because "\r\n" and lone "\n" both become "\r" before the split, the text
            // "a\r\nb\nc\r\n" turns into "a\rb\rc\r" and splits into a, b, c and a trailing empty
            // string, which gives three rows.
            m_TextReader = new StreamReader(fm.DataFile);

            //read it all into a string
			String sData = m_TextReader.ReadToEnd();
			
            //split by line ends: CR LF, LF alone or CR alone
			string[] sLines=DataFieldMgr.SplitString(sData.Replace("\r\n", "\r").Replace('\n', '\r'), "\r");
            //drop the trailing empty line, if any
            int iRows=sLines.Length;
            // A file ending in a line end splits into a final empty string, which would otherwise
            // become an all-blank data row.
            if ("" == sLines[sLines.Length-1])
            {
                iRows--;
            }

            // split each line by commas
            string[][] arrStr=new string[iRows][];
			// iRow indexes both sLines and arrStr; only the first iRows lines are parsed, so a
			// dropped trailing empty line is never split.
			int iRow;
            for( iRow=0; iRow<arrStr.Length; iRow++ )
            {
                // Trim removes the spaces around each line.
                sLines[iRow]=sLines[iRow].Trim();
                // Columns are split by DataFieldMgr.SplitString with eColumn, not by Separator;
                // quotes around values are still present here and are removed below.
                arrStr[iRow]=DataFieldMgr.SplitString( sLines[iRow], DataFieldMgr.eSplitType.eColumn);
            }

            // create an array of DFL, one per data row
            int iOffset=(HasHeaderRow)?1:0;       //skip header row if any
            // A file holding only a header row, or nothing, gives an empty array, and subclasses then
            // return an empty list.
            arrDFList=new List<DataField>[Math.Max(0, arrStr.Length - (iOffset))];
							
            // File row i becomes arrDFList[i - iOffset]; with a header, a five-line file yields
            // four entries, at indexes 0 to 3.
            for (int i = iOffset; i < arrStr.Length; i++)
			{					
                arrDFList[i-iOffset] = new List<DataField>();
				// Each data row gets one DataField per field of FieldMgr, in that order, carrying
				// that field's ID and Name.
				for (int iCount = 0; iCount < FieldMgr.Fields.Count; iCount++)
				{
					DataField df = new DataField(FieldMgr.Fields[iCount].ID);
					df.Name=FieldMgr.Fields[iCount].Name;

					//try to set the value by using the ordinal position, 
					// but if that fails then just copy the field
					if (null == FieldMgr.Fields[iCount].Value)
					{
						// A field with no preset Value is read by position: its Name must parse as
						// a 1-based column number, so Name "3" takes arrStr[i][2] with all double
						// quotes removed. A non-numeric name or a row that is too short throws;
						// the message is logged, the field keeps the value the DataField
						// constructor gave it, and the row is still added.
						try
						{
							df.Value=arrStr[i][Convert.ToInt32(df.Name)-1].Replace("\"","");
						}
						catch (Exception ex)
						{
							MsgLog.MsgLog.AddMessage(String.Format("In Del DP - failed to set val - {0}", ex.Message));
						}
					}
					else
					{
						// A preset Value is copied unchanged into every row, acting as a constant
						// column.
						df.Value=FieldMgr.Fields[iCount].Value;
					}

					arrDFList[i-iOffset].Add(df);
				}
			}

            // Closes the reader opened above; results go back through arrDFList, and the method
            // itself returns null.
            m_TextReader.Close();
            return null;
        }
        
        public override AcctObj.AcctObj Select(String sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Delete(String sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        /// <summary>
        /// Only the base Insert honours this flag; the Insert overrides in InvoiceDP,
        /// PurchaseOrderDP, CheckDP and JournalEntryDP always write to the writer.
        /// </summary>
        public bool SaveToString
        {
            get { return m_bSaveToString; }
            set { m_bSaveToString = value; }
        }

        /// <summary>
        /// Row text from the latest base Insert; empty until one runs.
        /// </summary>
        public string Output { get { return m_sOutput; } }
    }

    #region concrete Itemsalestaxdps
    public class ItemSalesTaxCodeDP : DelimitedDP
    {
        public ItemSalesTaxCodeDP()
            : base()
        {
            m_sFields = new String[] { "ID", "FullName", "TaxRate", "Description" };
            Initialize();
        }
        /// <summary>
        /// Returns an array of null strings with one slot per FieldMap entry, so FieldMap must be
        /// set before the call.
        /// </summary>
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            String[] sarr = new String[m_mapField.Count];


            return sarr;
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
    #endregion

    #region concrete invoice dp
    /// <summary>
    /// Handles invoices as one row per line item; the factory also hands it out for estimates,
    /// sales orders and sales receipts.
    /// </summary>
    public class InvoiceDP : DelimitedDP
    {
        public InvoiceDP()
            : base()
        {
            // Starts from the Invoice field list; the factory's DataFieldsMap is kept separately
            // as FieldMap.
            m_fieldMgr = new Invoice().FieldMgr;
        }

        /// <summary>
        /// Unlike the base Insert, this one always needs a writer, ignores SaveToString and leaves
        /// Output untouched.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bRC = true;
            if (m_writer == null)
            {
                throw new Exception("no text writer initialized");
            }

            if ((!HasWrittenHeaderRow) && (m_bHasHeaderRow))
            {
                m_writer.WriteLine(GetHeaderRow());
                HasWrittenHeaderRow = true;
            }

            // get the data fields from the object
            String row=string.Empty;
            Invoice invoice = obj as Invoice;
            List<DataField> list = invoice.ConvertToFields(m_fieldMgr);
            
            DataFieldMgr headerItemTaxfieldmgr = new DataFieldMgr();
            // The "Item Sales Tax" fields are picked out of the full list, filled from the
            // invoice's ItemSalesTax object and merged back under that group name before any line
            // item is handled.
            headerItemTaxfieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Item Sales Tax");
            headerItemTaxfieldmgr.Fields = invoice.ItemSalesTax.ConvertToFields(headerItemTaxfieldmgr);
            list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, headerItemTaxfieldmgr.Fields, "Item Sales Tax");

            // One row per line item: each pass fills the "Line Item" fields from item j and merges
            // them into the full list, so invoice-level columns repeat on every row. An invoice
            // with no line items writes nothing except a header row that is due.
            for (int j = 0; j < invoice.ItemsList.Count; j++)
            {
                row = String.Empty;
                DataFieldMgr linefieldmgr = new DataFieldMgr();
                linefieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields,"Line Item");                
                linefieldmgr.Fields = invoice.ItemsList[j].ConvertToFields(linefieldmgr);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, linefieldmgr.Fields, "Line Item");
                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
                }
                row += string.Format("\"{0}\"", list[list.Count - 1].Value);

                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }
            // A single flush covers all rows of this invoice.
            m_writer.Flush();

            return bRC;
        }

        /// <summary>
        /// Parses the csv file into columns and rows by
        /// splitting at ',' and groups the rows into invoices
        /// </summary>
        public override System.Collections.ArrayList SelectAll()
        {
            // Groups consecutive data rows into invoices; a row starts a new invoice when its key
            // differs from the invoice being built, so rows with the same key that are not
            // adjacent end up in separate invoices.
            System.Collections.ArrayList arrInv = new System.Collections.ArrayList();
            base.SelectAll();

            Invoice compObj = null;
            Boolean bNew = false;

            for (int iRow = 0; iRow < this.arrDFList.Length; iRow++)
            {
                // The first row only creates the invoice; nothing is compared against it.
                if (null == compObj)
                {
                    compObj = new Invoice();
                }
                else
                {
                    // A null result, taken as a row with no reference number, switches grouping to
                    // customer and shipping address. With reference numbers 100, 100, 101, the
                    // first two rows make one invoice and the third starts another.
                    DataField dFieldComp = compObj.GetDataField(arrDFList[iRow], "Reference Number");

                    if (null != dFieldComp)    //invoice txns
                    {
                        if (Convert.ToString(dFieldComp.Value) != compObj.RefNumber)
                        {
                            bNew = true;
                        }
                    }
                    else    //sales receipts
                    {
                        // Without a reference number, a change of customer full name starts a new
                        // invoice, and a row that has no customer full name is logged and stops
                        // the whole read with an exception.
                        dFieldComp = compObj.Cust.GetDataField(AcctObj.AcctObj.FilterFieldList(arrDFList[iRow], "Customer"), "Full Name");
                        if (null == dFieldComp)
                        {
                            MsgLog.MsgLog.AddMessage("Delimted InvoiceDP - no customer full name provided");
                            throw new Exception("This transaction requires a customer to be specified");
                        }
                        if (Convert.ToString(dFieldComp.Value) != compObj.Cust.FullName)
                        {
                            bNew = true;
                        }

                        // A changed shipping Address 1 also starts a new invoice; a row without
                        // that field leaves the decision to the name check.
                        dFieldComp = compObj.Cust.GetDataField(AcctObj.AcctObj.FilterFieldList(arrDFList[iRow], "Customer:Shipping Address"), "Address 1");
                        if (null != dFieldComp && Convert.ToString(dFieldComp.Value) != compObj.ShippingAddr.Addr1)
                        {
                            bNew = true;
                        }
                    }

                    // The finished invoice is stored here without the line-item check that is
                    // applied to the last one.
                    if (bNew)
                    {
                        arrInv.Add(compObj);
                        compObj = new Invoice();
                        bNew = false;
                    }
                }
                // Every row, including the first row of a new invoice, is merged into the current
                // invoice through UpdateFromFields.
                compObj.UpdateFromFields(arrDFList[iRow]);
            }

            // The last invoice is added only if it has line items; with no data rows there is none.
            if (null != compObj && compObj.ItemsList.Count > 0)
            {
                arrInv.Add(compObj);
            }

            return arrInv;
        }

        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion

    #region concrete customer dp
    public class CustomerDP : DelimitedDP
    {
        public CustomerDP()
            : base()
        {
            m_fieldMgr = new Customer().FieldMgr;
        }

        public override System.Collections.ArrayList SelectAll()
        {
            System.Collections.ArrayList arrCust = new System.Collections.ArrayList();
            base.SelectAll();

            Customer c = null;

            // Each data row becomes its own customer, in file order, with no grouping.
            for (int i = 0; i < this.arrDFList.Length; i++)
            {
                c = new Customer();
                c.UpdateFromFields(arrDFList[i]);
                arrCust.Add(c);
            }

            return arrCust;
        }

        protected override String[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion

    #region concrete purchase order dp
    public class PurchaseOrderDP : DelimitedDP
    {
        public PurchaseOrderDP()
            : base()
        {
            m_fieldMgr = new PurchaseOrder().FieldMgr;
        }

        protected override String[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Groups consecutive rows into purchase orders keyed on Reference Number; every row must
        /// carry that field with a value, since its text is read directly as the key.
        /// </summary>
        public override System.Collections.ArrayList SelectAll()
        {
            System.Collections.ArrayList arrPO = new System.Collections.ArrayList();
            base.SelectAll();

            PurchaseOrder curPO = new PurchaseOrder();

            String sLastPO = string.Empty;      //initial value != default

            for (int iRow = 0; iRow < this.arrDFList.Length; iRow++)
            {
                String sPO = curPO.GetDataField(arrDFList[iRow], "Reference Number").Value.ToString();

                // if we are now getting to a new PO, add curr PO to list, make a new one
                if (sLastPO != string.Empty && sLastPO != sPO)
                {
                    // curPo is now gauranteed to be complete, so add to array
                    arrPO.Add(curPO);
                    curPO = new PurchaseOrder();
                }

                // Recorded after the comparison, so the next row is compared with this one;
                // reference numbers 7, 7, 8 give two orders, the first built from two rows.
                sLastPO = sPO;

                // update the curr PO
                curPO.UpdateFromFields(arrDFList[iRow]);
            }

            // the last one will not have been added to the list
            if (0 < curPO.LineItems.Count)
            {
                arrPO.Add(curPO);
            }

            return arrPO;
        }

        /// <summary>
        /// Writes one row per line item with the order's columns repeated, but unlike the other
        /// Insert overrides the values are not quoted: values x, y, z give x,y,z.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bRC = true;
            if (m_writer == null)
            {
                throw new Exception("no text writer initialized");
            }

            if ((!HasWrittenHeaderRow) && (m_bHasHeaderRow))
            {
                m_writer.WriteLine(GetHeaderRow());
                HasWrittenHeaderRow = true;
            }

            // get the data fields from the object
            String row = string.Empty;
            PurchaseOrder PO = obj as PurchaseOrder;
            List<DataField> list = PO.ConvertToFields(m_fieldMgr);
            list = PO.Vendor.ConvertToFields(m_fieldMgr);
            for (int j = 0; j < PO.LineItems.Count; j++)
            {
                row = string.Empty;
                DataFieldMgr fieldmgr = new DataFieldMgr();
                fieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Line Item");
                fieldmgr.Fields = PO.LineItems[j].ConvertToFields(fieldmgr);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, fieldmgr.Fields, "Line Item");
                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("{0}{1}", list[i].Value, Separator);
                }
                row += list[list.Count - 1].Value;

                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }
            m_writer.Flush();
            
            return bRC;
        }
    }
    #endregion

    #region concrete check dp
    public class CheckDP : DelimitedDP
    {
        public CheckDP()
            : base()
        {
            m_fieldMgr = new Check().FieldMgr;
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new NotImplementedException("DelimitedFileDP.CheckDP.GetDataFields");
        }

        protected override AcctObj.AcctObj SetDataFields(string[] sArr)
        {
            throw new NotImplementedException("DelimitedFileDP.CheckDP.SetDataFields");
        }

        /// <summary>
        /// Groups consecutive rows into checks; a row starts a new check when its Reference Num,
        /// Txn Date or Payee:Full Name differs from the row before it.
        /// </summary>
        public override System.Collections.ArrayList SelectAll()
        {
            System.Collections.ArrayList arrCheck = new System.Collections.ArrayList();
            base.SelectAll();

            Check curCheck = new Check();

            String sLastRef = "";
            String sLastDate = "";
            String sLastVend = "";
            // True only for the first row, so that row never closes a check.
            Boolean bNew = true;

            for (int iRow = 0; iRow < this.arrDFList.Length; iRow++)
            {
                // Every row must hold all three fields with values, since together they form the
                // grouping key; two rows with reference 101 and the same payee but different dates
                // become two checks.
                String sRef = curCheck.GetDataField(arrDFList[iRow], "Reference Num").Value.ToString();
                String sDate = curCheck.GetDataField(arrDFList[iRow], "Txn Date").Value.ToString();
                String sVend = curCheck.GetDataField(arrDFList[iRow], "Payee:Full Name").Value.ToString();

                if (!bNew)
                {
                    if (sLastRef != sRef || sLastVend != sVend || sLastDate != sDate)
                    {
                        //curCheck is now gauranteed to be complete, so add to array
                        arrCheck.Add(curCheck);
                        curCheck = new Check();
                    }
                }

                sLastRef = sRef;
                sLastDate = sDate;
                sLastVend = sVend;

                //update the curr check
                curCheck.UpdateFromFields(arrDFList[iRow]);

                bNew = false;
            }

            // The last check is kept only if its RefNum is not empty; with no data rows, the blank
            // check created above is dropped.
            if ("" != curCheck.RefNum)
            {
                //the last one will not have been added to the list
                arrCheck.Add(curCheck);
            }

            return arrCheck;
        }

        /// <summary>
        /// Writes expense lines first and item lines after them, one row per line, filling the
        /// "Expense" or "Item" field group from that line and repeating the check's other columns.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bRC = true;
            if( m_writer==null )
            {
                throw new Exception("no text writer initialized");
            }
            
            if( (!HasWrittenHeaderRow)  && (m_bHasHeaderRow) )
            {
                m_writer.WriteLine(GetHeaderRow());
                HasWrittenHeaderRow = true;
            }
        
            // get the data fields from the object
            String row=string.Empty;
            Check check = obj as Check;
            List<DataField> list = check.ConvertToFields(m_fieldMgr);

            for( int j=0; j<check.ExpenseLineItems.Count; j++ )
            {
                row = String.Empty;
                DataFieldMgr fieldmgr = new DataFieldMgr();
                fieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Expense");
                fieldmgr.Fields = check.ExpenseLineItems[j].ConvertToFields(fieldmgr);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, fieldmgr.Fields, "Expense");
                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
                }
                row += string.Format("\"{0}\"", list[list.Count - 1].Value);
            
                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }
            for (int j = 0; j < check.ItemLineItems.Count; j++)
            {
                row = String.Empty;
                DataFieldMgr fieldmgr = new DataFieldMgr();
                fieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Item");
                fieldmgr.Fields = check.ItemLineItems[j].ConvertToFields(fieldmgr);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, fieldmgr.Fields, "Item");
                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
                }
                row += string.Format("\"{0}\"", list[list.Count - 1].Value);

                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }

            // No Flush is called here; the rows reach the stream when the writer is flushed or
            // closed, for example by the factory's Destroy.
            return bRC;
        }
    }
    #endregion

    #region concrete accountobjdp
    /// <summary>
    /// for read only
    /// </summary>
    public class AcctObjDP : DelimitedDP
    {
        public AcctObjDP() : base()
        {
            m_sFields = new String[] { "ID","FullName" };
            Initialize();
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            String[] sarr = new String[m_mapField.Count];


            return sarr;
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
    #endregion

    #region PAYMENT DP
    /// <summary>
    /// Sets no field list of its own; CreatePaymentDP in the factory assigns both FieldMap and
    /// FieldMgr.Fields.
    /// </summary>
    public class PaymentDP : DelimitedDP
    {
        public PaymentDP() : base()
        {
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override AcctObj.AcctObj SetDataFields(string[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }

    #endregion

    #region concrete journalentrydp
    public class JournalEntryDP : DelimitedDP
    {
        public JournalEntryDP()
            : base()
        {
            m_fieldMgr = new JournalEntry().FieldMgr;
        }

        /// <summary>
        /// Groups consecutive rows by Reference Number as InvoiceDP does, but a row without that
        /// field always joins the current entry.
        /// </summary>
        public override System.Collections.ArrayList SelectAll()
        {
            System.Collections.ArrayList arrJE = new System.Collections.ArrayList();
            base.SelectAll();

            JournalEntry compObj = null;
            Boolean bNew = false;

            for (int iRow = 0; iRow < this.arrDFList.Length; iRow++)
            {
                if (null == compObj)
                {
                    compObj = new JournalEntry();
                }
                else
                {
                    DataField dFieldComp = compObj.GetDataField(arrDFList[iRow], "Reference Number");

                    if (null != dFieldComp)
                    {
                        if (Convert.ToString(dFieldComp.Value) != compObj.RefNumber)
                        {
                            bNew = true;
                        }
                    }

                    if (bNew)
                    {
                        arrJE.Add(compObj);
                        compObj = new JournalEntry();
                        bNew = false;
                    }
                }
                compObj.UpdateFromFields(arrDFList[iRow]);
            }

            // Kept only if it has a credit or debit line; with no data rows there is none.
            if (null != compObj && (compObj.CreditList.Count > 0 || compObj.DebitList.Count > 0))
            {
                arrJE.Add(compObj);
            }

            return arrJE;
        }

        /// <summary>
        /// Writes debit lines first and then credit lines, one row per line, all through the "Line
        /// Item" group; ConvertToFields gets false for debit lines and true for credit lines.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bRC = true;
            if (m_writer == null)
            {
                throw new Exception("no text writer initialized");
            }

            if ((!HasWrittenHeaderRow) && (m_bHasHeaderRow))
            {
                m_writer.WriteLine(GetHeaderRow());
                HasWrittenHeaderRow = true;
            }

            // get the data fields from the object
            String row = string.Empty;
            JournalEntry journalEntry = obj as JournalEntry;
            List<DataField> list = journalEntry.ConvertToFields(m_fieldMgr);

            for (int j = 0; j < journalEntry.DebitList.Count; j++)
            {
                row = String.Empty;
                DataFieldMgr fieldmgr = new DataFieldMgr();
                fieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Line Item");
                // Elements of DebitList and CreditList must be JournalEntryLine, or the cast
                // throws.
                fieldmgr.Fields = ((JournalEntryLine)journalEntry.DebitList[j]).ConvertToFields(fieldmgr, false);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, fieldmgr.Fields, "Line Item");

                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
                }
                row += string.Format("\"{0}\"", list[list.Count - 1].Value);

                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }
            for (int j = 0; j < journalEntry.CreditList.Count; j++)
            {
                row = String.Empty;
                DataFieldMgr fieldmgr = new DataFieldMgr();
                fieldmgr.Fields = AcctObj.AcctObj.FilterFieldList(m_fieldMgr.Fields, "Line Item");
                fieldmgr.Fields = ((JournalEntryLine)journalEntry.CreditList[j]).ConvertToFields(fieldmgr, true);
                list = AcctObj.AcctObj.MergeFieldLists(m_fieldMgr.Fields, fieldmgr.Fields, "Line Item");
                for (int i = 0; i < list.Count - 1; i++)
                {
                    row += string.Format("\"{0}\"{1}", list[i].Value, Separator);
                }
                row += string.Format("\"{0}\"", list[list.Count - 1].Value);

                // write the values separated by commas to the file
                m_writer.WriteLine(row);
            }
            // A single flush after both loops covers every row of the entry.
            m_writer.Flush();

            return bRC;
        }

        protected override String[] GetDataFields(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    #endregion

    #region ITEM DP
    public class ItemDP : DelimitedDP
    {
        public ItemDP()
            : base()
        {
            m_sFields = new String[] { "ID" ,"FullName", "Name","Description","Price","Cost","ExpenseAcctID","ExpenseAcctFullName",
                "QtyOnHand","IsActive","ClassID","ClassFullName","IsTaxable","SalesTaxCodeID","SalesTaxCodeFullName",
                "Manufacturer","PreferredVendorID","PreferredVendorFullName","COGSAcctID","COGSAcctFullName",
                "AssetAcctID","AssetAcctFullName"
            };
            Initialize();
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            // Returns an array of nulls sized to FieldMap.
            String[] sarr = new String[m_mapField.Count];


            return sarr;
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
    #endregion

    #region SALES TAX CODE DP
    public class SalesTaxCodeDP : DelimitedDP
    {
        public SalesTaxCodeDP()
            : base()
        {
            m_sFields = new String[] { "ID","FullName","IsTaxable"};
            Initialize();
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            String[] sarr = new String[m_mapField.Count];


            return sarr;
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
    #endregion

    #region Term DP
    public class TermsDP : DelimitedDP
    {
        public TermsDP()
            : base()
        {
            m_sFields = new String[] { "ID","FullName","DueInDays","DiscountDay","DiscountPercent","DayDue","DueNextMonthDays"
    
                
            };
            Initialize();
        }
        protected override string[] GetDataFields(AcctObj.AcctObj obj)
        {
            String[] sarr = new String[m_mapField.Count];


            return sarr;
        }

        protected override AcctObj.AcctObj SetDataFields(String[] sArr)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
    #endregion
}
