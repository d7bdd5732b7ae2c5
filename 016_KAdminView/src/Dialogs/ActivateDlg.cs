using System.Windows.Forms;
using KAdminView.com.galtarix.activation;

namespace KAdminView
{
/// <summary>
/// Online activation: sends the user's details and product ident with this machine's ID to the
/// activation service, and keeps the activation code it returns.
/// </summary>
public class ActivateDlg : LicenseDlg
{
	readonly TextBox m_userName, m_email, m_company, m_partNum, m_serialNum;

	public ActivateDlg () : base ("Info.ActivateDlg.Caption", "Info.ActivateDlg.Text")
	{
		m_userName = AddField ("Info.Dlg.UserName", "");
		m_email = AddField ("Info.Dlg.Email", "");
		m_company = AddField ("Info.Dlg.Company", "");
		m_partNum = AddField ("Info.Dlg.PartNum", KAdminServices.GetPartNum ());
		m_serialNum = AddField ("Info.Dlg.SerialNum", KAdminServices.GetString ("SerialNum"));
		AddButton ("Info.ActivateDlg.Activate", DialogResult.None, (s, e) => Activate ());
		AddButton ("Info.Dlg.Cancel", DialogResult.Cancel);
	}

	new void Activate ()
	{
		string code = null;
		if (Send ((ActServer server, out string message) => server.Activate (m_userName.Text, m_email.Text,
				m_company.Text, m_partNum.Text, m_serialNum.Text, KAdminServices.GetString ("ProductCode"),
				KAdminServices.GetMachineID (), out code, out message)))
		{
			KAdminServices.SetActivation (m_serialNum.Text, m_partNum.Text, code);
			Accepted ("Info.ActivateDlg.Activated");
		}
	}
}
}
