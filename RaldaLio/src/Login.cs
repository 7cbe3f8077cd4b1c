/*
 * Shows a fixed-size modal dialog with user name, password and token boxes, plus OK and Cancel. A
 * caller can preset the three properties, show the form with ShowDialog, and read the properties
 * back when the result is OK. The properties read and write the text boxes directly, so there is
 * no separate state to keep in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaldaLio
{
   /// <summary>
   /// Asks for the user name, password and token that the operations log in with.
   /// </summary>
   public class Login : Form
   {
      protected TextBox m_txtUsername = new TextBox();
      protected TextBox m_txtPassword = new TextBox();
      protected TextBox m_txtToken = new TextBox();

      public Login()
      {
         Text = "Login";
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MaximizeBox = MinimizeBox = false;
         ClientSize = new Size(300, 140);

         // Only the password box masks its characters. The token is shown as typed.
         m_txtPassword.PasswordChar = '*';
         TextBox[] boxes = { m_txtUsername, m_txtPassword, m_txtToken };
         string[] labels = { "User name:", "Password:", "Token:" };
         // Row i places its label at y = 15 + 28i and its box at y = 12 + 28i. For the token row,
         // i = 2, that gives 71 and 68, so each label sits three pixels below the top of its box.
         for (int i = 0; i < boxes.Length; i++)
         {
            Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 28 * i), AutoSize = true });
            boxes[i].SetBounds(90, 12 + 28 * i, 198, 20);
            Controls.Add(boxes[i]);
         }
         // A button with a DialogResult closes a modal form with that result when clicked. No
         // Click handler is needed.
         Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 105) };
         Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 105) };
         Controls.Add(btnOK);
         Controls.Add(btnCancel);
         // Enter presses OK and Escape presses Cancel, so both keys close the dialog with the
         // matching result.
         AcceptButton = btnOK;
         CancelButton = btnCancel;
      }

      public string Username
      {
         get { return m_txtUsername.Text; }
         set { m_txtUsername.Text = value; }
      }

      public string Password
      {
         get { return m_txtPassword.Text; }
         set { m_txtPassword.Text = value; }
      }

      public string Token
      {
         get { return m_txtToken.Text; }
         set { m_txtToken.Text = value; }
      }
   }
}
