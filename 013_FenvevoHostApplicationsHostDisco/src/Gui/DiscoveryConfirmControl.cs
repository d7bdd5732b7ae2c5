/*
 * Builds a read-only summary of a host discovery request for the wizard's last step. SetData reads
 * the discovery mode, the chosen AD group, IP ranges or addresses, and the schedule from a
 * DiscoveryParam. It joins them with localized strings into one block of text and puts that text
 * in a read-only text box. GetData has nothing to collect, so this step never holds the wizard
 * back. Weekday names are looked up when the control is constructed, so the string resources must
 * be registered before that.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Host.Services.HostDiscovery;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    public class DiscoveryConfirmControl : System.Windows.Forms.UserControl, IDiscoveryStep
    {
        private System.Windows.Forms.TextBox txbConfirm;
        private System.Windows.Forms.Label lblWarning;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Indexed 0 to 6 starting from Sunday. SetData subtracts one from the cron day-of-week
        /// value, so "1" picks Sunday and "3" picks Tuesday. The strings are read once, when the
        /// control is created.
        /// </summary>
        private string[] weekdays = {ICSharpCode.Core.ResourceService.GetString("sunday"), ICSharpCode.Core.ResourceService.GetString("monday"), ICSharpCode.Core.ResourceService.GetString("tuesday"), ICSharpCode.Core.ResourceService.GetString("wednesday"),
                                     ICSharpCode.Core.ResourceService.GetString("thursday"), ICSharpCode.Core.ResourceService.GetString("friday"), ICSharpCode.Core.ResourceService.GetString("saturday") };

        public DiscoveryConfirmControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the whole summary each time the step is shown; the text box content is
        /// replaced, not appended to.
        /// </summary>
        public void SetData(Fenvevo.Host.Services.HostDiscovery.DiscoveryParam param)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(ResourceService.GetString("discovery_mode"));
            sb.Append(" ");
            // A mode not named below is shown as an address list.
            if (param.DiscoveryMode == DiscoveryModes.Domain)
            {
                sb.Append(ResourceService.GetString("mode_domain"));
            }
            else if (param.DiscoveryMode == DiscoveryModes.AD)
            {
                sb.Append(ResourceService.GetString("mode_ad"));
                sb.Append(System.Environment.NewLine);
                sb.Append(System.Environment.NewLine);

                sb.Append(ResourceService.GetString("sel_ad_folder"));
                sb.Append(" ");
                // An empty or null group stands for the root, which is shown with its own label.
                if (String.IsNullOrEmpty(param.SelectedAdGroup))
                {
                    sb.Append(ResourceService.GetString("root_group"));
                }
                else
                {
                    sb.Append(param.SelectedAdGroup);
                }
            }
            else if (param.DiscoveryMode == DiscoveryModes.IpRange)
            {
                sb.Append(ResourceService.GetString("mode_ip_range"));
                sb.Append(System.Environment.NewLine);
                sb.Append(System.Environment.NewLine);

                sb.Append(ResourceService.GetString("sel_ip_range"));
                // The list holds start and end addresses in pairs, so the loop steps by two:
                // entries 0 and 1 give the first "start - end" line, and entries 2 and 3 give the
                // next.
                for(int i=0; i<param.IpRangeList.Count; i = i+2)
                {
                    sb.Append(System.Environment.NewLine);
                    sb.Append("        ");
                    sb.Append(param.IpRangeList[i] + " - " + param.IpRangeList[i+1]);
                }
            }
            else
            {
                sb.Append(ResourceService.GetString("mode_ip"));
                sb.Append(System.Environment.NewLine);
                sb.Append(System.Environment.NewLine);

                sb.Append(ResourceService.GetString("sel_ip"));
                foreach (Object ipAddr in param.IpAddressList)
                {
                    sb.Append(System.Environment.NewLine);
                    sb.Append("        ");
                    sb.Append(ipAddr.ToString());
                }
            }
            sb.Append(System.Environment.NewLine);
            sb.Append(System.Environment.NewLine);

            sb.Append(ResourceService.GetString("discovery_schedule"));
            sb.Append(" ");
            // No schedule means discovery starts at once.
            if (param.Schedule == null)
            {
                sb.Append(ResourceService.GetString("start_immediately"));
            }
            else
            {
                CronSchedule cs = new CronSchedule(param.Schedule);
                // Only the hour and minute matter here. The fixed date just gives
                // ToShortTimeString a value to format in the user's locale.
                DateTime time = new DateTime(2009, 7, 31, Int32.Parse(cs.GetSelectedHour()), Int32.Parse(cs.GetSelectedMinute()), 0);

                // Day of week takes precedence: any value other than "?" gives a weekly text.
                // Otherwise a concrete day of month gives a monthly text, and "?" or "*" there
                // falls back to a daily text.
                if (!(cs.GetSelectedDayOfWeek().Equals("?")))
                {
                    int day = Int32.Parse(cs.GetSelectedDayOfWeek()) - 1;
                    sb.Append(String.Format(ResourceService.GetString("start_weekly"), weekdays[day], time.ToShortTimeString()));
                }
                else if (!(cs.GetSelectedDayOfMonth().Equals("?")) && !(cs.GetSelectedDayOfMonth().Equals("*")))
                {
                    // "L" is shown as the localized word for last; any other value, such as "15",
                    // is shown as it is.
                    String day = (cs.GetSelectedDayOfMonth().Equals("L")) ? ResourceService.GetString("last") : cs.GetSelectedDayOfMonth();
                    sb.Append(String.Format(ResourceService.GetString("start_monthly"), day, time.ToShortTimeString()));
                }
                else
                {
                    sb.Append(String.Format(ResourceService.GetString("start_daily"), time.ToShortTimeString()));
                }
            }

            this.txbConfirm.Text = sb.ToString();
        }

        /// <summary>
        /// Always true: this step has nothing to read back, so it never blocks Next or Finish.
        /// </summary>
        public bool GetData(Fenvevo.Host.Services.HostDiscovery.DiscoveryParam param)
        {
            return true;
        }

        public String GetInstruction1()
        {
            return ResourceService.GetString("confirm_instruction_1");
        }

        public String GetInstruction2()
        {
            return ResourceService.GetString("confirm_instruction_2");
        }

        /// <summary>
        /// False keeps the excluded hosts button hidden while this step is shown.
        /// </summary>
        public bool ShowingExcludedHost()
        {
            return false;
        }

        #region Components Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoveryConfirmControl));
            this.txbConfirm = new System.Windows.Forms.TextBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txbConfirm
            // 
            this.txbConfirm.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.txbConfirm, "txbConfirm");
            this.txbConfirm.Name = "txbConfirm";
            this.txbConfirm.ReadOnly = true;
            // 
            // lblWarning
            // 
            this.lblWarning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.lblWarning.Name = "lblWarning";
            // 
            // DiscoveryConfirmControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.txbConfirm);
            this.Name = "DiscoveryConfirmControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
