using System.IO;
using MsgLog;
using Xunit;

namespace Tests
{
    public class LogTests
    {
        [Fact]
        public void MessageAndSyncHistoryEntryReachTheirFiles()
        {
            string sMark = System.Guid.NewGuid().ToString();
            MsgLog.MsgLog.AddMessage(sMark);
            Assert.Contains(sMark, File.ReadAllText(MsgLog.MsgLog.LogFile));

            SyncLogEntry entry = new SyncLogEntry();
            entry.Type = SyncLogEntry.eLogEntryType.eSuccessOp;
            entry.Summary = sMark;
            SyncLogMgr.AddMessge(entry);
            SyncLogEntry back = SyncLogMgr.GetEntries().Find(e => e.Summary == sMark);
            Assert.Equal(entry.GUID, back.GUID);
            Assert.Equal("Successful Operation", back.EntryTypeString);
        }
    }
}
