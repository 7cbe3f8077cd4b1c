using System;
using System.IO;

namespace MsgLog
{
   /// <summary>
   /// The program's message log: each message is appended, with a timestamp, to one file in the
   /// user's application data folder. Calls come from worker threads, so writes are serialised.
   /// </summary>
   public class MsgLog
   {
      protected static readonly object m_lock = new object();

      public static string LogFile
      {
         get { return Path.Combine(SyncLogMgr.LogFolder, "MsgLog.txt"); }
      }

      public static void AddMessage(string sMsg)
      {
         lock (m_lock)
         {
            Directory.CreateDirectory(SyncLogMgr.LogFolder);
            File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, sMsg, Environment.NewLine));
         }
      }

      public static void AddMessage(Exception e)
      {
         AddMessage(e.ToString());
      }
   }
}
