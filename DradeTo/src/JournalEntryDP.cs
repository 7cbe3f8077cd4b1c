/*
 * Stores journal entries as XML and reads them back. InsertAll writes a JournalEntries root with
 * one JournalEntry per object and wraps each credit or debit line in its own CreditList or
 * DebitList element through InsertJELine. ParseData reverses this by passing each wrapper's
 * children to ParseJournalEntryLine, which appends exactly one line to the matching list. Insert
 * adds a single entry by rewriting the whole collection through SelectAll and InsertAll. Amounts,
 * booleans and dates are written with ToString and read back with Parse, both under the current
 * culture.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using DataProvider;
using AcctObj;

namespace DradeTo
{
  using JournalEntry=AcctObj.JournalEntry;
  using JournalEntryLine=AcctObj.JournalEntryLine;

  public class JournalEntryDP : DradeTo
  {
    #region insertion and selection

    /// <summary>
    /// While _InsertAllFirstTime is set, the call clears the flag and starts from an empty list, so
    /// the target ends up holding only obj. Each later call reloads the list with SelectAll,
    /// appends obj and rewrites everything. For example, provided SelectAll returns what InsertAll
    /// last wrote, three calls write one, then two, then three entries.
    /// </summary>
    public override bool Insert(AcctObj.AcctObj obj)
    {
      System.Collections.ArrayList arrList;
      if(_InsertAllFirstTime)
      {
        _InsertAllFirstTime = false;
        arrList = new System.Collections.ArrayList();
      }
      else
      {
        arrList = this.SelectAll();
      }
      arrList.Add(obj);
      return this.InsertAll(arrList);    
    }

    /// <summary>
    /// Writes one JournalEntryLine element whose child names match what ParseJournalEntryLine looks
    /// for. Account, Entity and Class on jel must be non-null.
    /// </summary>
    protected void InsertJELine( XmlTextWriter writer, JournalEntryLine jel )
    {
      writer.WriteStartElement( "JournalEntryLine" );

        writer.WriteStartElement( "Amount" );
        writer.WriteString( jel.Amount.ToString() );
        writer.WriteEndElement();

        writer.WriteStartElement( "Memo" );
        writer.WriteString( jel.Memo );
        writer.WriteEndElement();

        writer.WriteStartElement( "IsBillable" );
        writer.WriteString( jel.IsBillable.ToString() );
        writer.WriteEndElement();

        writer.WriteStartElement( "AccountRef" );
          writer.WriteStartElement( "ID" );          
          writer.WriteString( jel.Account.ID );
          writer.WriteEndElement();

          writer.WriteStartElement( "FullName" );
          writer.WriteString( jel.Account.FullName );
          writer.WriteEndElement();
        writer.WriteEndElement();

        writer.WriteStartElement( "Entity" );
          writer.WriteStartElement( "ID" );
          writer.WriteString( jel.Entity.ID );
          writer.WriteEndElement();

          writer.WriteStartElement( "FullName" );
          writer.WriteString( jel.Entity.FullName );
          writer.WriteEndElement();

          // AccountType is always written empty, and the reader skips it.
          writer.WriteStartElement( "AccountType" );
          writer.WriteEndElement();
        writer.WriteEndElement();

        writer.WriteStartElement( "ClassRef" );

          writer.WriteStartElement( "ID" );
          writer.WriteString( jel.Class.ID );
          writer.WriteEndElement();

          writer.WriteStartElement( "FullName" );
          writer.WriteString( jel.Class.FullName );
          writer.WriteEndElement();
        writer.WriteEndElement();
      writer.WriteEndElement();
    }
   

    /// <summary>
    /// Uses the same output setup as DepositDP: unindented text captured into m_sXml in string
    /// mode, otherwise an indented rewrite of the data file. Every element must be a JournalEntry,
    /// because the as cast turns anything else into null and the first member access then throws.
    /// Returns true whenever it completes.
    /// </summary>
    public override bool InsertAll( ArrayList arrList )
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

      if( m_bInsertXmlStartEndDocTags )
      {
        writer.WriteStartDocument();
        writer.WriteComment( "Journal Entries" );
      }
      
      //-------------------------------
      // serialize the collection
      //-------------------------------
      writer.WriteStartElement( "JournalEntries" );
      for( int i = 0; i < arrList.Count; i ++ )
      {
        JournalEntry je = arrList[ i ] as JournalEntry;
        writer.WriteStartElement( "JournalEntry" );

          writer.WriteStartElement( "ID" );
          writer.WriteString( je.ID );
          writer.WriteEndElement();

          writer.WriteStartElement( "AppObjID" );
          writer.WriteString( je.ExternalID );
          writer.WriteEndElement();

          writer.WriteStartElement( "TxnDate" );
          writer.WriteString( je.TxnDate.ToShortDateString() );
          writer.WriteEndElement();

          // Each credit line gets its own CreditList element, so an entry with two credits
          // produces two CreditList siblings. This matches the reader, which builds exactly one
          // line per wrapper.
          for( int creditsI = 0; creditsI < je.CreditList.Count; creditsI ++ )
          {
            JournalEntryLine jel = je.CreditList[ creditsI ] as JournalEntryLine;
            writer.WriteStartElement( "CreditList" );

              InsertJELine( writer, jel );

            writer.WriteEndElement();
          }
          
          // Debits follow all credits and use the same one-wrapper-per-line layout under
          // DebitList.
          for( int debitsI = 0; debitsI < je.DebitList.Count; debitsI ++ )
          {
            JournalEntryLine jel = je.DebitList[ debitsI ] as JournalEntryLine;
            writer.WriteStartElement( "DebitList" );

              InsertJELine( writer, jel );
              
            writer.WriteEndElement();              
          }
          
          
        writer.WriteEndElement();
      }
      writer.WriteEndElement();

      // The end-document call is paired with the optional start, so it runs only when the
      // declaration was written.
      if( m_bInsertXmlStartEndDocTags )
      {
        writer.WriteEndDocument();
      }
      writer.Close();
      if( sw != null )
      {
        m_sXml = sw.ToString();
      }
      return bRetVal;
    }
    /// <summary>
    /// Matches the element path InsertAll writes, so only JournalEntry elements directly under the
    /// JournalEntries root are selected.
    /// </summary>
    public override ArrayList SelectAll()
    {
      return base.SelectAll( "/JournalEntries/JournalEntry" );
    }

    /// <summary>
    /// Reads the direct children of one JournalEntry element, dispatching by name and ignoring
    /// unknown tags. Unlike DepositDP, TxnDate is parsed unconditionally, so an empty or malformed
    /// date throws a FormatException instead of leaving the default.
    /// </summary>
    public override AcctObj.AcctObj ParseData(System.Xml.XPath.XPathNodeIterator iter)
    {
      JournalEntry je = new JournalEntry();

      XPathNodeIterator firstIter = iter.Current.SelectChildren( XPathNodeType.Element );
      while( firstIter.MoveNext()) 
      {
        string nodeValue   = firstIter.Current.Value.Trim();     
        string elementName = firstIter.Current.Name;         

        if( "ID" == elementName )
        {
          je.ID = nodeValue;
          continue;
        }
        if( "AppObjID" == elementName )
        {
          je.ExternalID = nodeValue;
          continue;
        }
        if( "TxnDate" == elementName )
        {
          je.TxnDate = System.DateTime.Parse( nodeValue );
          continue;
        }
        // Each CreditList wrapper adds one line to je.CreditList, so lines come back in the order
        // their wrappers appear.
        if( "CreditList" == elementName )
        {
          ParseJournalEntryLine( firstIter.Current.SelectChildren( XPathNodeType.Element),
                                 je.CreditList );
          continue;
        }

        if( "DebitList" == elementName )
        {
          ParseJournalEntryLine( firstIter.Current.SelectChildren( XPathNodeType.Element ),
                                 je.DebitList );
          continue;
        }
      }      
      return je;
    }

    /// <summary>
    /// Builds a single JournalEntryLine from the JournalEntryLine elements in itJEL and adds it to
    /// list once, after the loop. If a wrapper held two such elements, their fields would be
    /// written into the same object, with later values replacing earlier ones. A wrapper with none
    /// still adds a line with default values.
    /// </summary>
    protected void ParseJournalEntryLine( XPathNodeIterator itJEL, ArrayList list )
    {
      JournalEntryLine jel = new JournalEntryLine();

      while( itJEL.MoveNext()) 
      {
        string elementName = itJEL.Current.Name;         

        if( "JournalEntryLine" == elementName )
        {
          XPathNodeIterator iter = itJEL.Current.SelectChildren( XPathNodeType.Element );      

          while( iter.MoveNext() )
          {
            string nodeValue   = iter.Current.Value.Trim();     
            string elementLine = iter.Current.Name;
            // TxnDate is skipped at line level, and InsertJELine never writes it.
            if( "TxnDate" == elementLine )
            {
              continue;
            }

            // Double.Parse and Boolean.Parse throw on empty or malformed text. IsBillable
            // round-trips because bool.ToString writes True or False, which Boolean.Parse accepts.
            if( "Amount" == elementLine )
            {
              jel.Amount = System.Double.Parse( nodeValue );
              continue;
            }

            if( "Memo" == elementLine )
            {
              jel.Memo = nodeValue;
              continue;
            }

            if( "IsBillable" == elementLine )
            {
              jel.IsBillable = System.Boolean.Parse( nodeValue );
              continue;
            }

            // The reference objects on jel are filled in place, so a new JournalEntryLine must
            // already provide non-null Account, Entity and Class objects.
            if( "AccountRef" == elementLine )
            {
              XPathNodeIterator accRefIter = iter.Current.SelectChildren( XPathNodeType.Element );
              while( accRefIter.MoveNext() )
              {
                string accRefNodeName = accRefIter.Current.Name;
                string accRefNodeValue = accRefIter.Current.Value.Trim();

                if( "ID" == accRefNodeName )
                {
                  jel.Account.ID = accRefIter.Current.Value.Trim();                
                  continue;
                }
                if( "FullName" == accRefNodeName )
                {
                  jel.Account.FullName = accRefNodeValue;
                  continue;
                }
              }
            }

            if( "Entity" == elementLine )
            {
              XPathNodeIterator entityIter = iter.Current.SelectChildren( XPathNodeType.Element );
              while( entityIter.MoveNext() )
              {
                string entityNodeName  = entityIter.Current.Name;                 
                string entityNodeValue = entityIter.Current.Value.Trim();         

                if( "AccountType" == entityNodeName )
                {
                  continue;
                }

                if( "ID" == entityNodeName )
                {
                  jel.Entity.ID = entityNodeValue;
                  continue;
                }

                if( "FullName" == entityNodeName )
                {
                  jel.Entity.FullName = entityNodeValue;
                  continue;
                }
              }
            }
            if( "ClassRef" == elementLine )
            {
              XPathNodeIterator classRefIter = iter.Current.SelectChildren( XPathNodeType.Element );
              while( classRefIter.MoveNext() )
              {
                string classRefNodeName  = classRefIter.Current.Name;
                string classRefNodeValue = classRefIter.Current.Value.Trim();

                if( "ID" == classRefNodeName )
                {
                  jel.Class.ID = classRefNodeValue;
                  continue;
                }

                if( "FullName" == classRefNodeName )
                {
                  jel.Class.FullName = classRefNodeValue;
                  continue;
                }
              }
            }
          }
        }
      }
      list.Add( jel );
    }
    #endregion        
  }
}
