/*
 * Maps deposits to and from XML. InsertAll writes a Deposits root holding one Deposit element per
 * object, each with its nested DepositLineItems, and SelectAll hands the base class the XPath of
 * those Deposit elements. ParseData builds one Deposit from an iterator on such an element,
 * delegating each line item to ParseLineItem and each reference element to the inherited
 * ParseReference. Writing and reading agree on element names, not order, since the parsers
 * dispatch by name. Dates and amounts go through the current culture's text formats in both
 * directions, so a file must be read under the culture it was written with.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.IO;
using DataProvider;
using AcctObj;

namespace DradeTo
{
  using Account=AcctObj.Account;
  using Deposit=AcctObj.Deposit;
 
  /// <summary>
  /// Serializes deposits and their line items to XML, written either to the data file or, when
  /// saving as a string, to an in-memory UTF-8 writer whose text is kept in Xml.
  /// </summary>
  internal class DepositDP : DradeTo 
  {
    /// <summary>
    /// Reads back the deposits and line items that InsertAll writes.
    /// </summary>
    public override ArrayList SelectAll()
    {
      return base.SelectAll( "/Deposits/Deposit" );
    }

    /// <summary>
    /// Expects iter to be positioned on one Deposit element and reads only its direct children.
    /// Unknown tags are ignored, and an empty TxnDate leaves the Deposit's default date in place.
    /// Each child of DepositLineItems becomes a line item whatever its own name, in document order.
    /// </summary>
    public override AcctObj.AcctObj ParseData( XPathNodeIterator iter )
    {
      Deposit deposit = new Deposit();
      XPathNodeIterator children = iter.Current.SelectChildren( XPathNodeType.Element );
      while( children.MoveNext() )
      {
        string sTag = children.Current.Name;
        string sVal = children.Current.Value.Trim();
        if( "ID" == sTag )
          deposit.ID = sVal;
        else if( "AcctObjID" == sTag )
          deposit.AppObjID = sVal;
        else if( "AccountRef" == sTag )
          deposit.DepositToAcctRef = ParseReference( children );
        else if( "Memo" == sTag )
          deposit.Memo = sVal;
        else if( "TxnDate" == sTag && "" != sVal )
          deposit.TxnDate = Convert.ToDateTime( sVal );
        else if( "DepositLineItems" == sTag )
        {
          XPathNodeIterator lines = children.Current.SelectChildren( XPathNodeType.Element );
          while( lines.MoveNext() )
            deposit.LineItems.Add( ParseLineItem( lines ) );
        }
      }
      return deposit;
    }

    protected DepositLineItem ParseLineItem( XPathNodeIterator iter )
    {
      DepositLineItem li = new DepositLineItem();
      XPathNodeIterator children = iter.Current.SelectChildren( XPathNodeType.Element );
      while( children.MoveNext() )
      {
        string sTag = children.Current.Name;
        string sVal = children.Current.Value.Trim();
        if( "ReceivedFromRef" == sTag )
          li.ReceivedFrom = ParseReference( children );
        else if( "AccountRef" == sTag )
          li.AccountRef = ParseReference( children );
        else if( "Memo" == sTag )
          li.Memo = sVal;
        else if( "CheckNum" == sTag )
          li.CheckNum = sVal;
        else if( "PaymentMethodRef" == sTag )
          li.PaymentMethodRef = ParseReference( children );
        else if( "ClassRef" == sTag )
          li.ClassRef = ParseReference( children );
        else if( "Amount" == sTag && "" != sVal )
          li.Amount = Convert.ToDouble( sVal );
      }
      return li;
    }

    /// <summary>
    /// Overwrites the target in full rather than appending. In string mode the output goes
    /// unindented into the StringWriter; otherwise it goes to the data file path with indented
    /// formatting. Every element of arrList must be a Deposit with non-null reference objects on it
    /// and on each line item, because the as cast yields null for any other type and the next
    /// member access throws. The result is always true when the method completes.
    /// </summary>
    public override bool InsertAll(ArrayList arrList)
    {
      bool bRetVal = true;      
      XmlTextWriter writer = null;
      StringWriter sw = null;

      if( m_bSaveAsString )
      {
        sw = new StringWriterWithEncoding( System.Text.Encoding.UTF8 );
        writer = new XmlTextWriter( sw );
      }
      else
      {
        writer = new XmlTextWriter( FileManager.Instance().DataFile, System.Text.Encoding.UTF8 );
        writer.Formatting = Formatting.Indented;
      }


      // When the flag is off, no XML declaration or comment is written, which leaves the Deposits
      // element as the first content.
      if( m_bInsertXmlStartEndDocTags )
      { 
        writer.WriteStartDocument();
        writer.WriteComment( "Deposits" );
      }
      
          writer.WriteStartElement( "Deposits" );
          for( int i = 0; i < arrList.Count; i ++ )
          {
            Deposit deposit = arrList[ i ] as Deposit;
            writer.WriteStartElement( "Deposit" );

              writer.WriteStartElement( "ID" );
              writer.WriteString( deposit.ID );
              writer.WriteEndElement();

              writer.WriteStartElement( "AcctObjID" );
              writer.WriteString( deposit.AppObjID );
              writer.WriteEndElement();
                      
              // A reference is written as an ID and FullName pair, and ParseData passes that
              // element to ParseReference on reading.
              writer.WriteStartElement( "AccountRef" );
                writer.WriteStartElement( "ID" );
                writer.WriteString( deposit.DepositToAcctRef.ID );
                writer.WriteEndElement();
                writer.WriteStartElement( "FullName" );
                writer.WriteString( deposit.DepositToAcctRef.FullName );
                writer.WriteEndElement();
              writer.WriteEndElement();

              writer.WriteStartElement( "Memo" );
              writer.WriteString( deposit.Memo );
              writer.WriteEndElement();

              writer.WriteStartElement( "TxnDate" );
              writer.WriteString( deposit.TxnDate.ToShortDateString() );
              writer.WriteEndElement(); 
                      
              writer.WriteStartElement( "DepositLineItems" );
              for( int dliI = 0; dliI < deposit.LineItems.Count; dliI ++ )
              {
                writer.WriteStartElement( "DepositLineItem" );
                  writer.WriteStartElement( "ReceivedFromRef" );
                    writer.WriteStartElement( "ID" );
                    writer.WriteString( deposit.LineItems[ dliI ].ReceivedFrom.ID );
                    writer.WriteEndElement();
                    writer.WriteStartElement( "FullName" );
                    writer.WriteString( deposit.LineItems[ dliI ].ReceivedFrom.FullName );
                    writer.WriteEndElement();
                  writer.WriteEndElement();

                  writer.WriteStartElement( "AccountRef" );
                    writer.WriteStartElement( "ID" );
                    writer.WriteString( deposit.LineItems[ dliI ].AccountRef.ID );
                    writer.WriteEndElement();
                    writer.WriteStartElement( "FullName" );
                    writer.WriteString( deposit.LineItems[ dliI ].AccountRef.FullName );
                    writer.WriteEndElement();
                  writer.WriteEndElement();

                  writer.WriteStartElement( "Memo" );
                  writer.WriteString( deposit.LineItems[ dliI ].Memo );
                  writer.WriteEndElement();

                  writer.WriteStartElement( "CheckNum" );
                  writer.WriteString( deposit.LineItems[ dliI ].CheckNum );
                  writer.WriteEndElement();

                  writer.WriteStartElement( "PaymentMethodRef" );
                    writer.WriteStartElement( "ID" );
                    writer.WriteString( deposit.LineItems[ dliI ].PaymentMethodRef.ID );
                    writer.WriteEndElement();
                    writer.WriteStartElement( "FullName" );
                    writer.WriteString( deposit.LineItems[ dliI ].PaymentMethodRef.FullName );
                    writer.WriteEndElement();
                  writer.WriteEndElement();

                  writer.WriteStartElement( "ClassRef" );
                    writer.WriteStartElement( "ID" );
                    writer.WriteString( deposit.LineItems[ dliI ].ClassRef.ID );
                    writer.WriteEndElement();
                    writer.WriteStartElement( "FullName" );
                    writer.WriteString( deposit.LineItems[ dliI ].ClassRef.FullName );
                    writer.WriteEndElement();
                  writer.WriteEndElement();

                  writer.WriteStartElement( "Amount" );
                  // Amount.ToString() follows the current culture, so 1234.5 is written as
                  // "1234,5" under a culture whose decimal separator is a comma, and ParseLineItem
                  // must read it under that same culture.
                  writer.WriteString( deposit.LineItems[ dliI ].Amount.ToString() );
                  writer.WriteEndElement();
                writer.WriteEndElement();
              }
              writer.WriteEndElement();
              
            writer.WriteEndElement();
          }
          writer.WriteEndElement();
      // WriteEndDocument closes any elements still open before the writer is closed.
      writer.WriteEndDocument();
      writer.Close();   
      // The text is read only after Close, which flushes the XmlTextWriter's buffered output into
      // the StringWriter; reading it earlier could miss the tail of the document.
      if( sw != null )
      {
        m_sXml = sw.ToString();
      }
      return bRetVal;
    }
  }
}
