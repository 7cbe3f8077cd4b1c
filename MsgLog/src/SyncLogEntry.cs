/*
 * A log entry record holding an identifier, a type, a timestamp, a summary and details, with
 * helpers that turn the type into text and back. Each new instance gets a fresh GUID string and
 * the local time of its construction. The label returned by EntryTypeString is an override string
 * if one was set, else a fixed display name for the current Type.
 */
using System;

namespace MsgLog
{
   public class SyncLogEntry
   {
      public SyncLogEntry()
      {
      }

      #region public enums

      public enum eLogEntryType
      {
         eError = 0,
         eInfo = 1,
         eSuccessOp = 2,
         eSyncOp = 3,
         eOutboundOp = 4,
         eInboundOp = 5,
         eUnknown = 6,
         MultiSync = 7,
         SingleSync = 8
      };

      #endregion


      # region protected fields

      /// <summary>
      /// A new GUID string is made for each instance at construction; the setter may replace it
      /// with any string.
      /// </summary>
      protected string m_sGuid = Guid.NewGuid().ToString();
      protected eLogEntryType m_eType;
      /// <summary>
      /// Local clock time at construction, not UTC.
      /// </summary>
      protected DateTime m_dtDateTime = DateTime.Now;

      protected string m_sSummary = string.Empty;
      protected string m_sDetails = string.Empty;

      /// <summary>
      /// Holds a label set through EntryTypeString; while it is non-empty, it hides the enum's
      /// display name.
      /// </summary>
      protected string m_sTypeText = string.Empty;

      # endregion

      #region public properties
      public string GUID
      {
         get { return m_sGuid; }
         set { m_sGuid = value; }
      }

      public eLogEntryType Type
      {
         get { return m_eType; }
         set { m_eType = value; }
      }

      public string EntryTypeString
      {
         get { return GetEntryTypeString(m_eType, false); }
         // Only the override text is stored; Type keeps its value.
         set { m_sTypeText = value; }
      }

      protected string GetEntryTypeString(eLogEntryType eType)
      {
         return GetEntryTypeString
                        (eType, false);
      }

      /// <summary>
      /// With bDefinedOnly false, a non-empty override wins whatever eType is; with true, only the
      /// switch decides. eUnknown, MultiSync and SingleSync have no case, so they give an empty
      /// string.
      /// </summary>
      protected string GetEntryTypeString(eLogEntryType eType, bool bDefinedOnly)
      {
         string sResult = string.Empty;

         if (!bDefinedOnly)
         {
            sResult = m_sTypeText;
            if (string.Empty != sResult)
               return sResult;
         }

         switch (eType)
         {
            case eLogEntryType.eError:
               sResult = "Error";
               break;
            case eLogEntryType.eInfo:
               sResult = "Info";
               break;
            case eLogEntryType.eSyncOp:
               sResult = "Sync Operation";
               break;
            case eLogEntryType.eInboundOp:
               sResult = "Inbound Operation";
               break;
            case eLogEntryType.eOutboundOp:
               sResult = "Outbound Operation";
               break;
            case eLogEntryType.eSuccessOp:
               sResult = "Successful Operation";
               break;
         }

         return sResult;
      }

      /// <summary>
      /// Compares against enum member names exactly and case-sensitively, so "eInfo" gives eInfo
      /// but the label "Info" gives eUnknown. MultiSync and SingleSync are not tested, so their
      /// names also give eUnknown.
      /// </summary>
      public eLogEntryType GetEntryType(string sName)
      {
         // This starting value is always replaced by one of the branches below.
         eLogEntryType result = eLogEntryType.eSyncOp;
         if (eLogEntryType.eError.ToString() == sName)
         {
            result = eLogEntryType.eError;
         }
         else if (eLogEntryType.eInboundOp.ToString() == sName)
         {
            result = eLogEntryType.eInboundOp;
         }
         else if (eLogEntryType.eInfo.ToString() == sName)
         {
            result = eLogEntryType.eInfo;
         }
         else if (eLogEntryType.eOutboundOp.ToString() == sName)
         {
            result = eLogEntryType.eOutboundOp;
         }
         else if (eLogEntryType.eSyncOp.ToString() == sName)
         {
            result = eLogEntryType.eSyncOp;
         }
         else if (eLogEntryType.eSuccessOp.ToString() == sName)
         {
            result = eLogEntryType.eSuccessOp;
         }
         else
         {
            result = eLogEntryType.eUnknown;
         }

         return result;
      }

      public DateTime EntryDateTime
      {
         get { return m_dtDateTime; }
         set { m_dtDateTime = value; }
      }

      public string Summary
      {
         get { return m_sSummary; }
         set { m_sSummary = value; }
      }
      public string Details
      {
         get { return m_sDetails; }
         set { m_sDetails = value; }
      }

      #endregion
   }
}
