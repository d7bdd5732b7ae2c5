using System.Windows.Forms;
using KAdminView;
using KAdminView.com.galtarix.activation;

namespace KAdmin
{
/// <summary>
/// Online deactivation: returns this machine's activation to the activation service and then
/// removes the licence. DialogResult.OK when done.
/// </summary>
public class DeactivateDlg : LicenseDlg
{
	readonly TextBox m_serialNum;

	public DeactivateDlg () : base ("Info.DeactivateDlg.Caption", "Info.DeactivateDlg.Text")
	{
		m_serialNum = AddField ("Info.Dlg.SerialNum", KAdminServices.GetString ("SerialNum"));
		m_serialNum.ReadOnly = true;
		AddButton ("Info.DeactivateDlg.Deactivate", DialogResult.None, (s, e) => Deactivate ());
		AddButton ("Info.Dlg.Cancel", DialogResult.Cancel);
	}

	void Deactivate ()
	{
		if (Send ((ActServer server, out string message) => server.Deactivate (m_serialNum.Text,
				KAdminServices.GetString ("ActivationCode"), out message)))
		{
			KAdminServices.DeactivateLicense ();
			Accepted ("Info.DeactivateDlg.Deactivated");
		}
	}
}
}
