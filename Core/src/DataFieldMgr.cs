using System;
using System.Collections;
using System.Collections.Generic;

namespace Core
{
  public class DataFieldMgr
  {
    public enum eSplitType
    {
      eRow = 0,
      eColumn = 1,
    }

    public List<DataField> Fields = new List<DataField>();
    #region Static Methods
    /// <summary>
    /// Split delimitted string into string array
    /// </summary>
    /// <param name="sData">delimitted string in the form of columns of data or rows of data</param>
    /// <param name="sDelimiter">indicates if the sData parameter represents columns of data or rows of data</param>
    public static string[] SplitString( string sData, string sDelimiter )
    {
      // Only a full newline or a bare "\r" selects row splitting. Any other delimiter, "\n" alone
      // included, falls back to comma columns, so sDelimiter is never used as the separator
      // itself.
      if( Environment.NewLine == sDelimiter || "\r" == sDelimiter ) //if the delimiter is the new line feed
      {
        return SplitString( sData, eSplitType.eRow );
      }
      else //default to comma delimited
      {
        return SplitString( sData, eSplitType.eColumn );
      }
    }

    /// <summary>
    /// Split delimitted string into string array
    /// </summary>
    /// <param name="sData">delimitted string in the form of columns of data or rows of data</param>
    /// <param name="eType">indicates if the sData parameter represents columns of data or rows of data</param>
    public static string[] SplitString( string sData, eSplitType eType )
    {
      ArrayList oData = new ArrayList();
      string sSplit = string.Empty;
      if( eSplitType.eRow == eType )
      {
        // Rows split on "\r" only. The "\n" of a "\r\n" pair is removed by the Trim after each
        // cut, so "a\r\nb" gives "a" and "b".
        sSplit = "\r";
      }

      int position = 0;
      try
      {
        // The loop ends after the piece with no separator is added. "a," gives "a" and "", and ""
        // gives one empty entry.
        while( -1 != position )
        {
          bool bText = false;
          if( eSplitType.eColumn == eType )
          {

            // A quoted field loses its opening quote and ends at a quote followed by a comma. A
            // quoted last field just loses its final character. "\"x,y\",z" gives "x,y" and "z".
            if( sData.StartsWith( "\"" ) )
            {
              bText = true;
              sData = sData.Substring( 1 );
              sSplit = "\",";
            }
            else
            {
              sSplit = ",";
            }
          }

          position = sData.IndexOf( sSplit );
          string sField = "";
          if( -1 == position )
          {
            if( false == bText ) //last character in string
            {
              sField = sData;
            }
            else	//for bText, last character is "
            {
              sField = sData.Substring( 0, sData.Length - 1 );
            }
          }
          else
          {
            if( 0 != position ) //if it's not empty
            {
              sField = sData.Substring( 0, position );
            }
          }

          //some files have \n after the comma, so strip it out
          if( sField.Length > 0 && '\n' == sField[0] )
          {
            sField = sField.Substring( 1 );
          }

          oData.Add( sField );
          if( -1 != position )
          {
            sData = sData.Substring( position + sSplit.Length ).Trim();
          }
        }
      }
      catch( Exception ex )
      {
        // A null sData throws on first use. It is logged, and an empty array is returned.
        MsgLog.MsgLog.AddMessage( ex );
      }

      string[] output = new string[ oData.Count ];

      for( int i = 0; i < oData.Count; i++ )
      {
        output[ i ] = (string)oData[ i ];
      }

      return output;
    }


    public static bool CheckRequiredFields( List<DataField> lstDataFields, eOperationType eOpType, ref string sErrMsg )
    {
      bool bValid = true;
      return bValid;
    }

    #endregion

  }
}
