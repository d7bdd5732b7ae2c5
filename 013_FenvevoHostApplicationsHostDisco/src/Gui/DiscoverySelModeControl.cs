/*
 * Offers four radio buttons for where the wizard searches for hosts and turns the checked one into
 * a DiscoveryModes value. As a wizard step it only writes param.DiscoveryMode and never refuses to
 * move on. The directory choice can be switched off from outside, and the selection then falls
 * back to the IP range.
 */
using System.Windows.Forms;
using Fenvevo.Host.Services.HostDiscovery;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    /// <summary>The wizard's first step: where to look for hosts.</summary>
    public class DiscoverySelModeControl : UserControl, IDiscoveryStep
    {
        private RadioButton rdbDomain;
        private RadioButton rdbAd;
        private RadioButton rdbIpRange;
        private RadioButton rdbIp;

        public DiscoverySelModeControl()
        {
            InitializeComponent();
        }

        /// <summary>The directory folder mode is offered only when the directory could be read.</summary>
        public void SetAdModeEnabled(bool enabled)
        {
            rdbAd.Enabled = enabled;
            // If the directory button is switched off while it is checked, the selection moves to
            // the IP range, so GetSelectedMode never reports a mode the user can no longer pick.
            if (!enabled && rdbAd.Checked)
                rdbIpRange.Checked = true;
        }

        public int GetSelectedMode()
        {
            // Checked in order domain, directory, IP range; when none of these is checked the
            // result is the single IP address mode.
            if (rdbDomain.Checked)
                return DiscoveryModes.Domain;
            if (rdbAd.Checked)
                return DiscoveryModes.AD;
            if (rdbIpRange.Checked)
                return DiscoveryModes.IpRange;
            return DiscoveryModes.IpAddress;
        }

        /// <summary>
        /// The step shows nothing from param, so going back to it keeps whatever button was last
        /// checked.
        /// </summary>
        public void SetData(DiscoveryParam param)
        {
        }

        public bool GetData(DiscoveryParam param)
        {
            param.DiscoveryMode = GetSelectedMode();
            // A radio group always has a valid answer, so this step never keeps the wizard where
            // it is.
            return true;
        }

        public string GetInstruction1()
        {
            return ResourceService.GetString("mode_instruction_1");
        }

        public string GetInstruction2()
        {
            return ResourceService.GetString("mode_instruction_2");
        }

        public bool ShowingExcludedHost()
        {
            return true;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverySelModeControl));
            this.rdbDomain = new RadioButton();
            this.rdbAd = new RadioButton();
            this.rdbIpRange = new RadioButton();
            this.rdbIp = new RadioButton();
            this.SuspendLayout();
            resources.ApplyResources(this.rdbDomain, "rdbDomain");
            this.rdbDomain.Name = "rdbDomain";
            resources.ApplyResources(this.rdbAd, "rdbAd");
            this.rdbAd.Name = "rdbAd";
            resources.ApplyResources(this.rdbIpRange, "rdbIpRange");
            this.rdbIpRange.Name = "rdbIpRange";
            this.rdbIpRange.Checked = true;
            resources.ApplyResources(this.rdbIp, "rdbIp");
            this.rdbIp.Name = "rdbIp";
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.rdbDomain);
            this.Controls.Add(this.rdbAd);
            this.Controls.Add(this.rdbIpRange);
            this.Controls.Add(this.rdbIp);
            this.Name = "DiscoverySelModeControl";
            this.ResumeLayout(false);
        }
    }
}
