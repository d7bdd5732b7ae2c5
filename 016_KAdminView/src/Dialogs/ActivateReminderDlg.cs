using System.Windows.Forms;

namespace KAdminView
{
/// <summary>
/// Reminds the user that the product is not activated, and offers to activate it now.
/// When activation is required, the user cannot postpone it.
/// </summary>
public class ActivateReminderDlg : LicenseDlg
{
	public ActivateReminderDlg (bool bRequired) : base ("Info.ReminderDlg.Caption", "Info.ReminderDlg.Text")
	{
		AddButton ("Info.ReminderDlg.ActivateNow", DialogResult.None, (s, e) => {
			if (new ActivateDlg ().ShowDialog (this) == DialogResult.OK)
				DialogResult = DialogResult.OK;
		});
		if (!bRequired)
			AddButton ("Info.ReminderDlg.Later", DialogResult.Cancel);
	}
}
}
