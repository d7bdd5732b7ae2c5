/*
 * A fixed-size dialog that asks for a device's user name and password. The caller sets HeaderText,
 * shows the form modally and reads Login and Password once it closes with OK. LoginLevel names the
 * level a step needs and has Administrator as its only value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties.GuiCheckLogin
{
    /// <summary>The level of a device login a step needs.</summary>
    public enum LoginLevel
    {
        Administrator
    }

    /// <summary>Asks for a device's login (user name and password).</summary>
    public class LoginDialog : Form
    {
        readonly Label header = new Label();
        readonly TextBox user = new TextBox();
        readonly TextBox password = new TextBox();

        public LoginDialog()
        {
            Text = LocalizeManager.GetLocalized("login_caption");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // Keeps the dialog out of the taskbar and leaves it no minimize or maximize box.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(340, 140);
            // The header gets 34 pixels of height so that a longer text can wrap onto a second
            // line; it stays empty until HeaderText is set.
            header.SetBounds(12, 10, 316, 34);
            Label userLabel = new Label { Text = LocalizeManager.GetLocalized("login_user"), Bounds = new Rectangle(12, 50, 100, 20) };
            Label passwordLabel = new Label { Text = LocalizeManager.GetLocalized("login_password"), Bounds = new Rectangle(12, 78, 100, 20) };
            user.SetBounds(116, 48, 212, 20);
            password.SetBounds(116, 76, 212, 20);
            // Shows the password as masked characters.
            password.UseSystemPasswordChar = true;
            // When the dialog is shown modally, either button closes it with its DialogResult;
            // AcceptButton and CancelButton let Enter and Escape do the same.
            Button ok = new Button { Text = LocalizeManager.GetLocalized("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(172, 106, 75, 25) };
            Button cancel = new Button { Text = LocalizeManager.GetLocalized("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(253, 106, 75, 25) };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { header, userLabel, user, passwordLabel, password, ok, cancel });
        }

        public string HeaderText
        {
            // This property can only be written, and writing it just replaces the header label's
            // text.
            set { header.Text = value; }
        }

        /// <summary>The user name.</summary>
        public string Login
        {
            // Returns the text as typed, untrimmed, so surrounding spaces reach the caller.
            get { return user.Text; }
        }

        public string Password
        {
            get { return password.Text; }
        }
    }
}
