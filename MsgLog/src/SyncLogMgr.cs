/*
 * Stores the sync history as a serialized List of SyncLogEntry in SyncLog.xml under the user's
 * application-data folder. AddMessage reads every stored entry, appends the new one and rewrites
 * the whole file, so entries stay in the order they were added. Both methods take the same lock,
 * which orders reads and writes made from this process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace MsgLog
{
   /// <summary>
   /// Keeps the sync history: one SyncLogEntry for each sync run, in an XML file beside the message
   /// log. SyncLogViewer reads it back.
   /// </summary>
   public class SyncLogMgr
   {
      /// <summary>
      /// C# lock is re-entrant on the same thread. This lets AddMessage call GetEntries while
      /// already holding this lock without deadlocking.
      /// </summary>
      protected static readonly object m_lock = new object();

      public static string LogFolder
      {
         // The folder sits under the current user's roaming application data, so each user has a
         // separate history.
         get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RaldaLio"); }
      }

      public static string LogFile
      {
         get { return Path.Combine(LogFolder, "SyncLog.xml"); }
      }

      public static void AddMessage(SyncLogEntry entry)
      {
         lock (m_lock)
         {
            // Each add loads and rewrites the full list, so an add costs time in proportion to the
            // number of stored entries. A file that fails to deserialize makes the add throw
            // before anything is written.
            List<SyncLogEntry> entries = GetEntries();
            entries.Add(entry);
            // The folder is created before the writer opens the file. CreateDirectory does nothing
            // if the folder already exists.
            Directory.CreateDirectory(LogFolder);
            // This StreamWriter constructor overwrites the file, which is why the complete list is
            // serialized each time.
            using (StreamWriter sw = new StreamWriter(LogFile))
               new XmlSerializer(typeof(List<SyncLogEntry>)).Serialize(sw, entries);
         }
      }

      public static List<SyncLogEntry> GetEntries()
      {
         lock (m_lock)
         {
            // With no file yet, an empty list is returned, so the first AddMessage starts a new
            // history.
            if (!File.Exists(LogFile))
               return new List<SyncLogEntry>();
            using (StreamReader sr = new StreamReader(LogFile))
               return (List<SyncLogEntry>)new XmlSerializer(typeof(List<SyncLogEntry>)).Deserialize(sr);
         }
      }
   }
}
