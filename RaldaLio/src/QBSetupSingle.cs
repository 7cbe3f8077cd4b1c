/*
 * Holds the QuickBooks company name and company file path that the operations use, as two text
 * boxes and a Browse button. The properties read and write the boxes directly, with no checks on
 * the values. The company file can be typed in or picked with a file dialog. AppName is used only
 * in the dialog's title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaldaLio
{
   /// <summary>
   /// The QuickBooks company that the operations use: its name and its company file, which the
   /// user can type or browse for.
   /// </summary>
   public class QBSetupSingle : UserControl
   {
      protected TextBox m_txtCompanyName = new TextBox();
      protected TextBox m_txtFileName = new TextBox();
      protected string m_sAppName = "";

      public QBSetupSingle()
      {
         Size = new Size(451, 92);
         Controls.Add(new Label { Text = "Company name:", Location = new Point(3, 13), AutoSize = true });
         Controls.Add(new Label { Text = "Company file:", Location = new Point(3, 49), AutoSize = true });
         m_txtCompanyName.SetBounds(100, 10, 253, 20);
         m_txtFileName.SetBounds(100, 46, 253, 20);
         Button btnBrowse = new Button { Text = "Browse...", Location = new Point(360, 44), Size = new Size(88, 23) };
         btnBrowse.Click += new EventHandler(btnBrowse_Click);
         Controls.AddRange(new Control[] { m_txtCompanyName, m_txtFileName, btnBrowse });
      }

      public string QBCompanyName
      {
         get { return m_txtCompanyName.Text; }
         set { m_txtCompanyName.Text = value; }
      }

      public string QBFileName
      {
         get { return m_txtFileName.Text; }
         set { m_txtFileName.Text = value; }
      }

      /// <summary>
      /// The value is used only in the Browse dialog's title. Set it before the user can click
      /// Browse, or the title starts with whatever value is current.
      /// </summary>
      public string AppName
      {
         get { return m_sAppName; }
         set { m_sAppName = value; }
      }

      private void btnBrowse_Click(object sender, EventArgs e)
      {
         OpenFileDialog dlg = new OpenFileDialog();
         dlg.Title = String.Format("{0} - QuickBooks company file", m_sAppName);
         // There are two filter entries. The first one, company files, is the filter shown when
         // the dialog opens.
         dlg.Filter = "QuickBooks company files (*.qbw)|*.qbw|All files (*.*)|*.*";
         // Starting from the current text opens the dialog on the file already chosen, if there is
         // one.
         dlg.FileName = m_txtFileName.Text;
         // Cancelling the dialog leaves the typed file name as it was.
         if (DialogResult.OK == dlg.ShowDialog(this))
            m_txtFileName.Text = dlg.FileName;
      }
   }
}
