/*
 * Writes a unique mark through MsgLog and SyncLogMgr, then reads it back from the log file, from
 * the sync history and from the list in SyncLogViewer.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MsgLog;
using Xunit;

namespace Tests
{
    public class LogTests
    {
        [Fact]
        public void MessageAndSyncHistoryEntryReachTheirFiles()
        {
            // A fresh GUID lets the assertions find this run's entry among any entries left by
            // earlier runs.
            string sMark = System.Guid.NewGuid().ToString();
            MsgLog.MsgLog.AddMessage(sMark);
            Assert.Contains(sMark, File.ReadAllText(MsgLog.MsgLog.LogFile));

            SyncLogEntry entry = new SyncLogEntry();
            entry.Type = SyncLogEntry.eLogEntryType.eSuccessOp;
            entry.Summary = sMark;
            SyncLogMgr.AddMessage(entry);
            SyncLogEntry back = SyncLogMgr.GetEntries().Find(e => e.Summary == sMark);
            Assert.Equal(entry.GUID, back.GUID);
            // Only Type was set, so the test expects EntryTypeString to be derived from
            // eSuccessOp.
            Assert.Equal("Successful Operation", back.EntryTypeString);
        }

        [Fact]
        public void SyncHistoryEntryIsListedWithItsDetails()
        {
            SyncLogEntry entry = new SyncLogEntry();
            entry.EntryTypeString = "Customers";
            entry.Summary = System.Guid.NewGuid().ToString();
            entry.Details = "SYNC COMPLETE";
            SyncLogMgr.AddMessage(entry);

            SyncLogViewer viewer = new SyncLogViewer();
            viewer.CreateControl();
            viewer.RefreshList();
            ListView lv = viewer.Controls.OfType<ListView>().Single();
            // Column 2 holds the summary and column 1 holds the entry type text.
            ListViewItem item = lv.Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text == entry.Summary);
            Assert.Equal("Customers", item.SubItems[1].Text);
            // Selecting the row is expected to show its Details in the viewer's only TextBox.
            item.Selected = true;
            Assert.Equal("SYNC COMPLETE", viewer.Controls.OfType<TextBox>().Single().Text);
        }
    }
}
