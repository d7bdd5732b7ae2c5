/*
 * Runs deactivation of the local license, either interactively or as part of an uninstall when the
 * first argument is "/uninstall". It queries KAdminServices for the product level, product
 * identity, upgrade level and enterprise station level, and these decide which deactivation path
 * runs. A license above Standard that is valid is removed through DeactivateDlg, while other
 * licenses are removed directly with an informational message. The installation info file is then
 * regenerated, and Body returns 0 when deactivation counted as done or 1 otherwise.
 */
using System.Windows.Forms;
using System.Security.Principal;
using KAdmin;

namespace KAdminView {
    // Performs Local Node Deactivation
    public class Deactivate {
        // Body
        public int Body(string[] args) {
            // Set only when the first argument is exactly "/uninstall", a case-sensitive match; in
            // that mode the informational message boxes below are suppressed and the user may be
            // asked the uninstall question.
            bool Uninstall = false;                 // Uninstall
            // Starts false, so any path that does not deactivate, such as a cancelled dialog or a
            // Yes to the uninstall question, makes Body return 1.
            bool DeactStatus = false;        // Deactivation Failed

            if ((args.Length > 0) && args[ 0 ] == "/uninstall") {
                Uninstall = true;
            }

            // Check License For Deactivating 
            LicenseLevel LicLev = KAdminServices.GetProductLevel();
            // These three results select the deactivation branch below, tested in this order, so a
            // valid product identity takes precedence over the upgrade level, which in turn takes
            // precedence over the enterprise station level.
            bool isValidProductIdent = KAdminServices.ValidateProductIdent();
            bool isUpgLev = KAdminServices.GetUpgradeLevel() > 0;
            bool isEntSt = KAdminServices.GetEnterpriseStationLevel() > 0;
            if (isValidProductIdent) {
                KAdminServices.IsEnterprisePartNum(KAdminServices.GetPartNum());
            }
            // Defaults to true; only a Yes to the uninstall question clears it.
            bool Deact = true;

            DialogResult iRet;

            if (isValidProductIdent ||
                isUpgLev ||
                isEntSt) {
                // Asked only during uninstall and only when some license is present; Yes skips
                // deactivation entirely and leaves DeactStatus false.
                if (Uninstall &&
                    (MessageBox.Show(null,
                                     StringResourceManager.getString("Info.Deactivate.UninstallQuestion"),
                                     StringResourceManager.getString("Info.Deactivate.UninstallCaption"),
                                     MessageBoxButtons.YesNo) == DialogResult.Yes)) {
                    Deact = false;
                }
            }

            // Deactivation
            if (Deact) {
                if (isValidProductIdent) {
                    // A valid license above Standard goes through the interactive dialog, and
                    // success counts only if the dialog returns OK, so Cancel yields exit code 1.
                    if ((LicLev > LicenseLevel.Standard) && 
                        (KAdminServices.ValidLicenseExists())) {
                        iRet = new DeactivateDlg().ShowDialog();
                        DeactStatus = iRet == DialogResult.OK;
                    }
                    else {
                        //activation problem or standard silent install license file
                        KAdminServices.DeactivateLicense();
                        // Direct removal is counted as success without checking any result from
                        // DeactivateLicense.
                        DeactStatus = true;
                        if (!Uninstall) {
                            if (LicLev > LicenseLevel.Standard) {
                                MessageBox.Show(null,
                                                StringResourceManager.getString("Info.Deactivate.UnactivedLicenseRemoved"),
                                                StringResourceManager.getString("Info.Deactivate.DeactivationCaption"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
                            }
                            else {
                                MessageBox.Show(null,
                                                StringResourceManager.getString("Info.Deactivate.StandardLicenseRemoved"),
                                                StringResourceManager.getString("Info.Deactivate.DeactivationCaption"),
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                else if (isUpgLev) {
                    KAdminServices.DeactivateLicense();
                    DeactStatus = true;
                    if (!Uninstall) {
                        MessageBox.Show(null,
                                        StringResourceManager.getString("Info.Deactivate.StandardLicenseRemoved"),
                                        StringResourceManager.getString("Info.Deactivate.DeactivationCaption"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }
                else if (isEntSt) {
                    KAdminServices.DeactivateLicense();
                    DeactStatus = true;
                    if (!Uninstall) {
                        MessageBox.Show(null,
                                        StringResourceManager.getString("Info.Deactivate.EnterpriseStationLicenseRemoved"),
                                        StringResourceManager.getString("Info.Deactivate.DeactivationCaption"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }
                else {
                    // With no license of any kind there is nothing to remove, yet the run still
                    // counts as successful and returns 0.
                    DeactStatus = true;
                    if (!Uninstall) {
                        MessageBox.Show(null,
                                        StringResourceManager.getString("Info.Deactivate.NoLicense"),
                                        StringResourceManager.getString("Info.Deactivate.DeactivationCaption"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                    }
                }
            }

            // Runs on every path, including a declined question or a cancelled dialog, and always
            // after any license change.
            KAdminServices.GenerateInstallationInfoFile();

            // Exit code 0 means deactivation counted as done, and 1 means it did not.
            if (!DeactStatus) {
                return 1;
            }
            else {
                return 0;
            }
        }
    }
}
