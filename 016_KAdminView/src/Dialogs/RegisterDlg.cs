/*
 * Adds three fields for the user's details to the licence dialog layout and sends them to the
 * activation service. The part number, serial, product code, machine ID, assembly version and two
 * further settings are read at the moment of sending. The registration is recorded only after the
 * service accepts it.
 */
using System.Windows.Forms;
using KAdminView.com.galtarix.activation;

namespace KAdminView
{
/// <summary>
/// Registration: sends the user's details with the product ident to the activation service.
/// </summary>
public class RegisterDlg : LicenseDlg
{
	readonly TextBox m_userName, m_email, m_company;

	public RegisterDlg () : base ("Info.RegisterDlg.Caption", "Info.RegisterDlg.Text")
	{
		m_userName = AddField ("Info.Dlg.UserName", "");
		m_email = AddField ("Info.Dlg.Email", "");
		m_company = AddField ("Info.Dlg.Company", "");
		// With DialogResult.None the button only runs Register, so a failed request leaves the
		// dialog open for another try.
		AddButton ("Info.RegisterDlg.Register", DialogResult.None, (s, e) => Register ());
		AddButton ("Info.Dlg.Cancel", DialogResult.Cancel);
	}

	void Register ()
	{
		// Send returns true only when the service answers OK; a refusal or an error has already
		// been shown to the user.
		if (Send ((ActServer server, out string message) => server.Register_4_10 (m_userName.Text,
				m_email.Text, m_company.Text, KAdminServices.GetPartNum (), KAdminServices.GetString ("SerialNum"),
				KAdminServices.GetString ("ProductCode"), KAdminServices.GetMachineID (),
				typeof (RegisterDlg).Assembly.GetName ().Version.ToString (), KAdminServices.GetString ("Scanner"),
				KAdminServices.GetString ("Editor"), out message)))
		{
			// Recorded before Accepted closes the dialog with OK.
			KAdminServices.SetRegistered ();
			Accepted ("Info.RegisterDlg.Registered");
		}
	}
}
}
