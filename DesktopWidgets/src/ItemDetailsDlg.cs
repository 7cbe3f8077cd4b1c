/*
 * Modal dialog that edits the Item passed in. The user picks a type, account names and a price for
 * a new item, or names an existing item to use instead, and can ask that the choice be reused for
 * later items. The constructor stacks rows top to bottom with AddRow. The OK click handler copies
 * the control values back into that same Item object, which the Item property then returns. Cancel
 * runs no handler, so the Item stays as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AcctObj;

namespace DesktopWidgets
{
   /// <summary>
   /// Asked when an item is missing from the destination: the user fills in a new item (type,
   /// accounts, price) or names an existing item to use instead.
   /// </summary>
   public class ItemDetailsDlg : Form
   {
      protected Item m_item;
      protected RadioButton m_rbNew = new RadioButton();
      protected RadioButton m_rbExisting = new RadioButton();
      protected TextBox m_txtExisting = new TextBox();
      protected ComboBox m_cboType = new ComboBox();
      protected TextBox m_txtIncome = new TextBox();
      protected TextBox m_txtExpense = new TextBox();
      protected TextBox m_txtCOGS = new TextBox();
      protected TextBox m_txtAsset = new TextBox();
      protected TextBox m_txtPrice = new TextBox();
      protected CheckBox m_chkAll = new CheckBox();
      /// <summary>
      /// Next free row position; AddRow advances it by 26 per row, and the buttons go below the
      /// last row.
      /// </summary>
      protected int m_iTop = 12;

      public ItemDetailsDlg(Item item)
      {
         m_item = item;
         Text = "Missing Item";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterScreen;
         MaximizeBox = MinimizeBox = false;
         ClientSize = new Size(380, 330);

         AddRow(new Label { Text = string.Format("The item '{0}' does not exist in the company.", item.FullName) }, null);
         m_rbNew.Text = "Create a new item";
         m_rbNew.Checked = true;
         AddRow(m_rbNew, null);
         m_cboType.DropDownStyle = ComboBoxStyle.DropDownList;
         foreach (eItemType e in Enum.GetValues(typeof(eItemType)))
            m_cboType.Items.Add(e);
         // The combo holds boxed eItemType values, so the item's type matches one of them and is
         // preselected.
         m_cboType.SelectedItem = item.ItemType;
         AddRow(m_cboType, "Type:");
         m_txtIncome.Text = item.IncomeAccount.FullName;
         AddRow(m_txtIncome, "Income account:");
         m_txtExpense.Text = item.ExpAcctRef;
         AddRow(m_txtExpense, "Expense account:");
         m_txtCOGS.Text = item.COGSAcct.FullName;
         AddRow(m_txtCOGS, "COGS account:");
         m_txtAsset.Text = item.AssetAcct.FullName;
         AddRow(m_txtAsset, "Asset account:");
         m_txtPrice.Text = item.ItemPrice.ToString();
         AddRow(m_txtPrice, "Price:");
         m_rbExisting.Text = "Use an existing item";
         AddRow(m_rbExisting, null);
         AddRow(m_txtExisting, "Item name:");
         m_chkAll.Text = "Use these settings for all items";
         AddRow(m_chkAll, null);

         // After the eleven rows m_iTop is 12 + 11 × 26 = 298, so the buttons sit at y 304, inside
         // the 330-pixel client height.
         Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(212, m_iTop + 6) };
         Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(293, m_iTop + 6) };
         btnOK.Click += new EventHandler(btnOK_Click);
         Controls.Add(btnOK);
         Controls.Add(btnCancel);
         AcceptButton = btnOK;
         CancelButton = btnCancel;
      }

      /// <summary>
      /// A row with a label puts the label at x 30 and the control at x 140, 228 wide. A row
      /// without one puts the control at x 12, 356 wide, so both kinds end at x 368.
      /// </summary>
      protected void AddRow(Control c, string sLabel)
      {
         int x = 12;
         if (sLabel != null)
         {
            Controls.Add(new Label { Text = sLabel, Location = new Point(30, m_iTop + 3), AutoSize = true });
            x = 140;
         }
         c.Location = new Point(x, m_iTop);
         c.Width = 368 - x;
         Controls.Add(c);
         m_iTop += 26;
      }

      private void btnOK_Click(object sender, EventArgs e)
      {
         // The new-item settings are copied back even when an existing item is chosen. The cast
         // relies on the drop-down list starting with the item's type selected.
         m_item.ItemType = (eItemType)m_cboType.SelectedItem;
         m_item.IncomeAccount.FullName = m_txtIncome.Text;
         m_item.ExpAcctRef = m_txtExpense.Text;
         m_item.COGSAcct.FullName = m_txtCOGS.Text;
         m_item.AssetAcct.FullName = m_txtAsset.Text;
         double dPrice;
         // A price that does not parse under the current culture leaves ItemPrice unchanged.
         if (double.TryParse(m_txtPrice.Text, out dPrice))
            m_item.ItemPrice = dPrice;
         if (UsingExistingItem)
         {
            // For an existing item both FullName and Name become the typed name, e.g. "Bolt" sets
            // each to "Bolt".
            m_item.FullName = m_txtExisting.Text;
            m_item.Name = m_txtExisting.Text;
         }
      }

      public Item Item
      {
         get { return m_item; }
      }

      public bool UseSettingsForAllItems
      {
         get { return m_chkAll.Checked; }
         set { m_chkAll.Checked = value; }
      }

      public bool UsingExistingItem
      {
         get { return m_rbExisting.Checked; }
      }
   }
}
