/*
 * Modal dialog that shows a missing name and lets the user choose which kind of record to add it
 * as. The caller sets EntityName and the Enable flags before showing it, then reads the AddAs
 * properties once it closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DesktopWidgets
{
   /// <summary>
   /// Asked when a name is missing from the company: add it as a customer, vendor or employee,
   /// whichever the caller enables.
   /// </summary>
   public class FrmNameQuickAdd : Form
   {
      protected Label m_lblName = new Label();
      protected RadioButton m_rbCustomer = new RadioButton();
      protected RadioButton m_rbVendor = new RadioButton();
      /// <summary>
      /// The three radio buttons share the form as their container, so checking one clears the
      /// others. None starts checked, so OK with no choice leaves all three AddAs values false.
      /// </summary>
      protected RadioButton m_rbEmployee = new RadioButton();

      public FrmNameQuickAdd()
      {
         Text = "Name Not Found";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterScreen;
         MaximizeBox = MinimizeBox = false;
         ClientSize = new Size(320, 160);

         m_lblName.SetBounds(12, 12, 296, 20);
         m_rbCustomer.Text = "Customer";
         m_rbCustomer.Location = new Point(30, 40);
         m_rbVendor.Text = "Vendor";
         m_rbVendor.Location = new Point(30, 66);
         m_rbEmployee.Text = "Employee";
         m_rbEmployee.Location = new Point(30, 92);
         // Each button's DialogResult closes the modal form with that result, and AcceptButton and
         // CancelButton tie the buttons to Enter and Escape.
         Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 125) };
         Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 125) };
         Controls.AddRange(new Control[] { m_lblName, m_rbCustomer, m_rbVendor, m_rbEmployee, btnOK, btnCancel });
         AcceptButton = btnOK;
         CancelButton = btnCancel;
      }

      /// <summary>
      /// Write-only; the value is kept only in the label text.
      /// </summary>
      public string EntityName
      {
         set { m_lblName.Text = string.Format("'{0}' is not in the company. Add it as:", value); }
      }

      public bool EnableCustomers
      {
         set { m_rbCustomer.Enabled = value; }
      }

      public bool EnableVendors
      {
         set { m_rbVendor.Enabled = value; }
      }

      public bool EnableEmployees
      {
         set { m_rbEmployee.Enabled = value; }
      }

      public bool AddAsCustomer
      {
         get { return m_rbCustomer.Checked; }
      }

      public bool AddAsVendor
      {
         get { return m_rbVendor.Checked; }
      }

      public bool AddAsEmployee
      {
         get { return m_rbEmployee.Checked; }
      }
   }
}
