/*
 * Converts an address between XML child elements and the fields of an Address. WriteAddrXml emits
 * nine sibling elements, and PopulateAddr reads the same element names back from an iterator over
 * such siblings. The only renaming is Zip, which travels as PostalCode in both directions, so the
 * two methods must be changed together to keep round trips working.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
  using Address=AcctObj.Address;

  internal class AddrXmlParser
  {
    /// <summary>
    /// Writes into whatever element the caller has already opened and closes only the elements it
    /// starts, so the caller owns the enclosing start and end tags.
    /// </summary>
    public static void WriteAddrXml( XmlWriter writer, Address addr )
    {
      writer.WriteStartElement( "Addr1" );
      writer.WriteString( addr.Addr1 );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "Addr2" );
      writer.WriteString( addr.Addr2 );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "Addr3" );
      writer.WriteString( addr.Addr3 );
      writer.WriteEndElement();                                

      writer.WriteStartElement( "Addr4" );
      writer.WriteString( addr.Addr4 );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "Addr5" );
      writer.WriteString( addr.Addr5 );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "City" );
      writer.WriteString( addr.City );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "State" );
      writer.WriteString( addr.State );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "PostalCode" );
      writer.WriteString( addr.Zip );
      writer.WriteEndElement();                      

      writer.WriteStartElement( "Country" );
      writer.WriteString( addr.Country );
      writer.WriteEndElement();                                  
    }
    /// <summary>
    /// Consumes the iterator to its end and matches each node's name case-sensitively. Names it
    /// doesn't know are skipped, fields whose element is absent keep their previous value, and a
    /// repeated name leaves the last value read. Values are trimmed, so " Main St " is stored as
    /// "Main St".
    /// </summary>
    public static void PopulateAddr( XPathNodeIterator iter, ref Address addr )
    {
      while( iter.MoveNext()) 
      {
        string elementName = iter.Current.Name;             
        string nodeValue   = iter.Current.Value.Trim();     

        if( "Addr1" == elementName )
        {
          addr.Addr1 = nodeValue;
          continue;
        }
        if( "Addr2" == elementName )
        {
          addr.Addr2 = nodeValue;
          continue;
        }
        if( "Addr3" == elementName )
        {
          addr.Addr3 = nodeValue;
          continue;
        }
        if( "Addr4" == elementName )
        {
          addr.Addr4 = nodeValue;
          continue;
        }
        if( "Addr5" == elementName )
        {
          addr.Addr5 = nodeValue;
          continue;
        }
        if( "City" == elementName )
        {
          addr.City = nodeValue;
          continue;
        }
        if( "State" == elementName )
        {
          addr.State = nodeValue;
          continue;
        }
        if( "PostalCode" == elementName )
        {
          addr.Zip = nodeValue;
          continue;
        }
        if( "Country" == elementName )
        {
          addr.Country = nodeValue;
          continue;
        }
      }
    }
  }
}
