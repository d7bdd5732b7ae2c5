using System;
using System.Drawing;
using System.Windows.Forms;
using KAdminView.com.galtarix.activation;

namespace KAdminView
{
/// <summary>
/// Layout shared by the licensing dialogs (a text, labelled fields, a row of buttons), and the
/// request to the activation service (setting ActServerUrl) that several of them send.
/// </summary>
public class LicenseDlg : Form
{
	protected delegate LicError Request (ActServer server, out string errorMessage);

	readonly Label m_text = new Label { Location = new Point (8, 8) };
	readonly Panel m_fields = new Panel { Size = new Size (420, 0) };
	readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft,
		Size = new Size (420, 32) };

	protected LicenseDlg (string captionKey, string textKey)
	{
		Text = StringResourceManager.getString (captionKey);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		StartPosition = FormStartPosition.CenterScreen;
		m_text.Text = StringResourceManager.getString (textKey);
		Controls.AddRange (new Control[] { m_text, m_fields, m_buttons });
	}

	protected override void OnLoad (EventArgs e)
	{
		m_text.Size = m_text.GetPreferredSize (new Size (420, 0));
		m_fields.Location = new Point (8, m_text.Bottom + 12);
		m_buttons.Location = new Point (8, m_fields.Bottom + 4);
		ClientSize = new Size (436, m_buttons.Bottom + 8);
		base.OnLoad (e);
	}

	protected TextBox AddField (string labelKey, string value)
	{
		int top = m_fields.Height;
		TextBox box = new TextBox { Text = value, Bounds = new Rectangle (130, top, 290, 22) };
		m_fields.Controls.Add (new Label { Text = StringResourceManager.getString (labelKey),
			Bounds = new Rectangle (0, top + 3, 125, 20) });
		m_fields.Controls.Add (box);
		m_fields.Height = top + 28;
		return box;
	}

	/// <summary>
	/// Adds a button; one with a result closes the dialog with it, one with a handler runs it.
	/// </summary>
	protected Button AddButton (string textKey, DialogResult result, EventHandler click = null)
	{
		Button button = new Button { Text = StringResourceManager.getString (textKey), AutoSize = true,
			DialogResult = result };
		if (click != null)
			button.Click += click;
		m_buttons.Controls.Add (button);
		if (AcceptButton == null)
			AcceptButton = button;
		if (result == DialogResult.Cancel)
			CancelButton = button;
		return button;
	}

	/// <summary>
	/// Sends a request to the activation service. Returns true when it is accepted; otherwise shows
	/// the refusal, or why the service could not be reached, and returns false.
	/// </summary>
	protected bool Send (Request request)
	{
		Cursor = Cursors.WaitCursor;
		try
		{
			using (ActServer server = new ActServer ())
			{
				server.Url = KAdminServices.Setting ("ActServerUrl");
				string message;
				LicError result = request (server, out message);
				if (result == LicError.OK)
					return true;
				MessageBox.Show (this, String.Format (StringResourceManager.getString ("Error.ActServer.Refused"),
					message, result), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		catch (Exception e)
		{
			MessageBox.Show (this, String.Format (StringResourceManager.getString ("Error.ActServer.Failed"),
				e.Message), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		finally
		{
			Cursor = Cursors.Default;
		}
		return false;
	}

	/// <summary>
	/// Ends the dialog with OK after the service accepted its request, telling the user so.
	/// </summary>
	protected void Accepted (string messageKey)
	{
		MessageBox.Show (this, StringResourceManager.getString (messageKey), Text);
		DialogResult = DialogResult.OK;
	}
}
}
