/*
 * Shows the sync history that SyncLogMgr stores. A list on the left has one row per entry, and a
 * read-only text box fills the rest of the control. RefreshList reloads every entry when the
 * control loads or when a caller asks, putting the newest first. Selecting a row shows that
 * entry's Details, taken from the entry stored in the row's Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MsgLog
{
   /// <summary>
   /// The Sync History tab: the entries SyncLogMgr stored, newest first, with the selected entry's
   /// details beside them.
   /// </summary>
   public class SyncLogViewer : UserControl
   {
      protected ListView m_lvEntries = new ListView();
      protected TextBox m_txtDetails = new TextBox();

      public SyncLogViewer()
      {
         m_txtDetails.Dock = DockStyle.Fill;
         m_txtDetails.Multiline = true;
         m_txtDetails.ReadOnly = true;
         m_txtDetails.ScrollBars = ScrollBars.Vertical;

         m_lvEntries.Dock = DockStyle.Left;
         m_lvEntries.Width = 330;
         m_lvEntries.View = View.Details;
         m_lvEntries.FullRowSelect = true;
         m_lvEntries.MultiSelect = false;
         m_lvEntries.HideSelection = false;
         m_lvEntries.Columns.Add("Date", 120);
         m_lvEntries.Columns.Add("Type", 90);
         m_lvEntries.Columns.Add("Summary", 110);
         m_lvEntries.SelectedIndexChanged += new EventHandler(lvEntries_SelectedIndexChanged);

         // Docking is laid out from the last control added back to the first. The list, added
         // last, takes the left edge before the text box fills what is left; reversing these two
         // adds would let the text box cover the list.
         Controls.Add(m_txtDetails);
         Controls.Add(m_lvEntries);
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         // The list is loaded once when the control first loads. Newer entries appear only when a
         // caller calls RefreshList again.
         RefreshList();
      }

      public void RefreshList()
      {
         List<SyncLogEntry> entries = SyncLogMgr.GetEntries();
         // SyncLogMgr appends entries, so the stored order is oldest first. Reversing the list
         // puts the newest row at the top.
         entries.Reverse();

         // BeginUpdate holds off repainting while the rows are rebuilt, and EndUpdate below must
         // always follow it.
         m_lvEntries.BeginUpdate();
         m_lvEntries.Items.Clear();
         foreach (SyncLogEntry entry in entries)
         {
            // The row shows the entry's time in the current culture's general short date and time
            // format, then its type and summary.
            ListViewItem lvi = new ListViewItem(new string[] { entry.EntryDateTime.ToString("g"), entry.EntryTypeString, entry.Summary });
            // The row keeps its entry in Tag, so the selection handler can show Details without
            // looking the entry up again.
            lvi.Tag = entry;
            m_lvEntries.Items.Add(lvi);
         }
         m_lvEntries.EndUpdate();
         // Clearing the items also clears the selection, so the details shown for the old
         // selection are cleared as well.
         m_txtDetails.Text = "";
      }

      private void lvEntries_SelectedIndexChanged(object sender, EventArgs e)
      {
         // The event also fires when the selection is cleared. With nothing selected, the details
         // text is left as it was.
         if (m_lvEntries.SelectedItems.Count > 0)
            m_txtDetails.Text = ((SyncLogEntry)m_lvEntries.SelectedItems[0].Tag).Details;
      }
   }
}
