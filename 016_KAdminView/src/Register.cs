/*
 * Reads the licence level, product-ident check and OEM name from KAdminServices, then takes one
 * path: the registration dialog, the activation dialog, an enterprise-licence notice, or offers to
 * activate or buy when no licence is found. Whichever branch runs, the installation info file is
 * regenerated afterwards and 0 is returned.
 */
using System.Windows.Forms;
using System.Web.Services.Protocols;


namespace KAdminView
{	
	public class Register
	{
		public int Body(string[] args)
		{			
			LicenseLevel level = KAdminServices.GetLicenseLevel();
			bool productIdentValidate = KAdminServices.ValidateProductIdent();
			bool isOemVersion = KAdminServices.GetOEMName() != "";
			// Standard level, or an OEM build whose product ident fails validation, is sent to
			// registration before the Purchased and Basic-or-higher tests are reached.
			if (level == LicenseLevel.Standard || (productIdentValidate == false && isOemVersion == true))
			{
				bool withDialog = true;
				// Already registered users are asked first, and answering No skips the
				// registration dialog.
				if (KAdminServices.GetRegistered())
				{
					if (MessageBox.Show(null, StringResourceManager.getString("Info.Register.RegisteredAlready"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"), MessageBoxButtons.YesNo) == DialogResult.No)
					{
						withDialog = false;
					}
				}
				
				if (withDialog)
				{
					new RegisterDlg().ShowDialog();
				}
			}
			else if (level == LicenseLevel.Purchased)
			{
				MessageBox.Show(null, StringResourceManager.getString("Info.Register.RegisterWithActivate"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"));
				new ActivateDlg().ShowDialog();
			}
			else if (productIdentValidate == true && level >= LicenseLevel.Basic)
			{
				if (MessageBox.Show(null, StringResourceManager.getString("Info.Register.ActivatedAlready"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"), MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					new RegisterDlg().ShowDialog();
				}
			}
			else if (KAdminServices.GetEnterpriseStationLevel() > EnterpriseStationLicense.Inactive)
			{
				MessageBox.Show(null, StringResourceManager.getString("Info.Register.RegisteredEnterpriseLicense"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"));
			}
			else
			{
				// Declining activation leads to a purchase offer, and declining both opens no
				// dialog.
				if (MessageBox.Show(null, StringResourceManager.getString("Info.Register.NoLicense"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"), MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					new ActivateDlg().ShowDialog();
				}
				else
				{
					if (MessageBox.Show(null, StringResourceManager.getString("Info.Register.PurchaseLicense"), StringResourceManager.getString("Info.Register.RegisterNoteCaption"), MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						new BuyDlg().ShowDialog();
					}
				}
			}
			// This runs after every branch, even when all prompts are declined.
			KAdminServices.GenerateInstallationInfoFile();
			return 0;
		}		
	}	
}
