/*
 * Reads Class records from /Classes/Class nodes, taking ID and FullName from trimmed child element
 * text. Other child tags are ignored, and a repeated tag keeps its last value.
 */
using System.Collections;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Reads classes; TimeEntryDP reads its ClassRef through ParseData.
	/// </summary>
	public class ClassDP : DradeTo
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/Classes/Class");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			Class cls = new Class();
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				string sVal = children.Current.Value.Trim();
				if ("ID" == sTag)
					cls.ID = sVal;
				else if ("FullName" == sTag)
					cls.FullName = sVal;
			}
			return cls;
		}
	}
}
