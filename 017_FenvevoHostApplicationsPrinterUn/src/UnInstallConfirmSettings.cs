/*
 * Shows, as the last step of the host-view wizard, a tree built from the shared parameters when
 * the control loads. The tree has one node per host, that host's drivers beneath it with their
 * printers, and an optional node listing the additional drivers. Back returns to
 * SelectRemotePrinter.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>The last step of the host-view wizard: what will be removed, host by host.</summary>
    internal class UnInstallConfirmSettings : BaseHostUnInstallControl
    {
        TreeView treeViewConfirm = new TreeView();

        public UnInstallConfirmSettings()
        {
            labelBaseTopCaption.Text = StringResources.confirm_caption;
            labelBasePanelDescription.Text = StringResources.confirm_description;
            treeViewConfirm.SetBounds(12, 44, 460, 230);
            panelBaseCenter.Controls.Add(treeViewConfirm);
            // The tree is filled on Load rather than here, so it reflects the parameters as they
            // are when the step is shown.
            Load += delegate { ShowItems(); };
        }

        public override Type PrevStepType
        {
            get { return typeof(SelectRemotePrinter); }
        }

        void ShowItems()
        {
            foreach (HostProperties host in parameters.HostPropertyList)
            {
                TreeNode hostNode = treeViewConfirm.Nodes.Add(host.HostName);
                foreach (PrinterDriverParameters driver in host.PrinterDriverProperties)
                {
                    // An unchecked driver is not removed, so its node carries the driver_kept
                    // suffix while its printers are still listed beneath it.
                    TreeNode driverNode = hostNode.Nodes.Add(driver.DriverChecked ? driver.DriverName : driver.DriverName + " (" + StringResources.driver_kept + ")");
                    foreach (string printer in driver.PrinterNames)
                        driverNode.Nodes.Add(printer);
                }
                // The additional-driver node is added only when the host has at least one such
                // driver.
                if (host.AdditionalDriverNames.Count > 0)
                {
                    TreeNode addlNode = hostNode.Nodes.Add(StringResources.addl_driver);
                    foreach (string driver in host.AdditionalDriverNames)
                        addlNode.Nodes.Add(driver);
                }
            }
            // All levels are expanded, so every host, driver and printer is visible without
            // clicking.
            treeViewConfirm.ExpandAll();
        }
    }
}
