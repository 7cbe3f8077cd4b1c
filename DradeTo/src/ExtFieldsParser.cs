/*
 * Turns ExtField elements into a list of DataExtField objects that all share the type the caller
 * passes in. ExtField elements are found at any depth below the iterator's current node, and each
 * one's Name and Value become FullName and Value. An empty ExtField gives an empty list entry.
 */
using System.Collections.Generic;
using System.Xml.XPath;

namespace DradeTo
{

    class ExtFieldsParser
    {
        /// <summary>
        /// Populates a list of DataExt objects provided xml is in this format:
        /// <ExtFields>
	        ///     <ExtField>
		    ///         <Name>ACTNAME</Name>
		    ///         <Value>Test Account</Value>
	        ///     </ExtField>
        ///</ExtFields>
        /// </summary>
        /// <param name="eType">Data ext type to be added to all the data ext objects in the generated list.</param>
        public static List<AcctObj.DataExtField> PopulateExtFieldList(XPathNodeIterator iter, AcctObj.DataExtField.eExtFieldType eType)
        {
            // read all data ext fields
            XPathNodeIterator extFields = iter.Current.SelectDescendants("ExtField", string.Empty, false);

            List<AcctObj.DataExtField> lExtFields = new List<AcctObj.DataExtField>();

            // Fields are added in document order; when no ExtField elements are found, the list
            // comes back empty, not null.
            while (extFields.MoveNext())
            {
                AcctObj.DataExtField dataExt = new AcctObj.DataExtField();
                dataExt.Type = eType;

                // Now set all the data ext field parameters
                XPathNodeIterator children = extFields.Current.SelectDescendants(XPathNodeType.Element, false);
                // An ExtField with no child nodes at all is skipped and not added to the list.
                if (extFields.Current.HasChildren)
                {
                    while (children.MoveNext())
                    {
                        string sTag = children.Current.Name;
                        string sVal = children.Current.Value.Trim();

                        // Other tags are ignored, and a repeated Name or Value overwrites the
                        // earlier one.
                        if ("Name" == sTag)
                        {
                            dataExt.FullName = sVal;
                        }
                        else if ("Value" == sTag)
                        {
                            dataExt.Value = sVal;
                        }
                    }

                    lExtFields.Add(dataExt);
                }
            }

            return lExtFields;
        }
    }
}
