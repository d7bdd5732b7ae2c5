using System.Windows.Forms;

namespace KAdminView
{
/// <summary>
/// Tells the user how to buy a licence.
/// </summary>
public class BuyDlg : LicenseDlg
{
	public BuyDlg () : base ("Info.BuyDlg.Caption", "Info.BuyDlg.Text")
	{
		AddButton ("Info.Dlg.Close", DialogResult.Cancel);
	}
}
}
