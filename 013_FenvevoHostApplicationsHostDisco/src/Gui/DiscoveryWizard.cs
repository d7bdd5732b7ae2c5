/*
 * Hosts a step-by-step form for setting up host discovery. Each step is a user control
 * implementing IDiscoveryStep. All of them are created up front and stacked in the form, and
 * ShowStep makes one visible at a time, filling it from the one shared DiscoveryParam. Next asks
 * the current step to write into that DiscoveryParam and moves on only if the step agrees;
 * NextStep and PreviousStep choose the route from the selected mode. Finish hands the filled
 * DiscoveryParam to DiscoveryController to start discovery, while the edit constructor shows only
 * the schedule step and Apply Changes restarts the scheduled job.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Fenvevo.Host.Applications.HostDiscoveryApp.Resources;
using Fenvevo.Host.Applications.HostInfo.Gui;
using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    public class DiscoveryWizard : Form
    {
        /// <summary>
        /// The step now shown; it stays null until the first ShowStep call.
        /// </summary>
        private IDiscoveryStep currentStep = null;
        /// <summary>
        /// Shared by all steps: each writes into it on Next and reads from it when shown.
        /// </summary>
        private DiscoveryParam param = null;

        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnExcludedHost;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblMsg2;
        private System.Windows.Forms.Label lblMsg1;
        private DiscoverySelModeControl modeControl = null;
        private DiscoverySelAdGroupControl adGroupControl = null;
        private DiscoverySelIpRangeControl ipRangeControl = null;
        private DiscoverySelIpAddrControl ipAddrControl = null;
        private DiscoverySelScheduleControl scheduleControl = null;
        private DiscoveryConfirmControl confirmControl = null;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnApplyChanges;


        public DiscoveryWizard()
            : this(false)
        {
        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// forAutomatic switches the schedule step into automatic mode from the start.
        /// </summary>
        public DiscoveryWizard(bool forAutomatic)
        {
            // Must come before InitializeComponent, because creating the confirm step looks up
            // weekday names through ResourceService.
            ICSharpCode.Core.ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(StringResource)));
            InitializeComponent();
            // InitializeComponent sets ParentWizard to null, so the link back to this form is set
            // only after it.
            ipAddrControl.ParentWizard = this;
            ipRangeControl.ParentWizard = this;
            adGroupControl.ParentWizard = this;

            // AD mode is offered only when the AD group step reports that it is initialized.
            modeControl.SetAdModeEnabled(adGroupControl.AdInitialized);
            param = new DiscoveryParam();
            ShowStep(modeControl);

            if (forAutomatic) scheduleControl.SetAutomaticDiscovery();

            WindowManager.SetFormIcon(this);

            using (Graphics g = this.CreateGraphics())
            {
                int AllowableBuffer = 30;
                SizeF requiredSize = g.MeasureString(btnExcludedHost.Text, btnExcludedHost.Font);
                // Widens the button to fit its localized text plus 30 pixels. For example, text
                // measuring 87.3 pixels gives a width of 88 + 30 = 118.
                btnExcludedHost.Width = (int)Math.Ceiling(requiredSize.Width) + AllowableBuffer;
            }
        }

        /// <summary>
        /// Edits an existing scheduled discovery: only the schedule step is shown, with Apply
        /// Changes in place of the navigation buttons.
        /// </summary>
        public DiscoveryWizard(DiscoveryParam param)
        {
            ICSharpCode.Core.ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(StringResource)));
            InitializeComponent();
            ipAddrControl.ParentWizard = this;
            ipRangeControl.ParentWizard = this;
            adGroupControl.ParentWizard = this;
  
            this.param = param;
            scheduleControl.SetAutomaticDiscovery();
            ShowStep(scheduleControl);
            btnApplyChanges.Visible = true;
            // Set after ShowStep, which would otherwise make Back visible, since the schedule step
            // is not the first step.
            btnBack.Visible = false;
            btnNext.Visible = false;
            btnFinish.Visible = false;

            WindowManager.SetFormIcon(this);
        }

        /// <summary>
        /// Next and Finish share one spot; BringToFront and Enabled decide which of the two the
        /// user gets. SetData runs before the old step is hidden, so the new step is filled before
        /// it appears.
        /// </summary>
        private void ShowStep(IDiscoveryStep step)
        {
            lblMsg1.Text = step.GetInstruction1();
            lblMsg2.Text = step.GetInstruction2();
            btnExcludedHost.Visible = step.ShowingExcludedHost();
            btnBack.Visible = !IsFirstStep(step);

            if (IsLastStep(step))
            {
                btnFinish.BringToFront();
                btnFinish.Enabled = true;
                btnNext.Enabled = false;
            }
            else
            {
                btnNext.BringToFront();
                btnFinish.Enabled = false;
                btnNext.Enabled = true;
            }

            step.SetData(param);
            if (currentStep != null) ((UserControl)currentStep).Visible = false;
            currentStep = step;
            UserControl stepControl = (UserControl)step;
            stepControl.Visible = true;
            stepControl.BringToFront();
        }

        private void ButtonNextClick(object sender, EventArgs e)
        {
            // A step that returns false from GetData keeps the wizard where it is.
            if (currentStep.GetData(param)) ShowStep(NextStep(currentStep));
        }

        private bool IsFirstStep(IDiscoveryStep step)
        {
            return (step == modeControl);
        }

        private bool IsLastStep(IDiscoveryStep step)
        {
            return (step == confirmControl);    
        }

        /// <summary>
        /// Mode 1 goes straight to the schedule, 2 to the AD group, 3 to IP ranges and 4 to IP
        /// addresses. Any other number, and any step from the schedule onward, leads to the confirm
        /// step.
        /// </summary>
        private IDiscoveryStep NextStep(IDiscoveryStep step)
        {
            if (step == modeControl)
            {
                int selected = modeControl.GetSelectedMode();
                if (selected == 1)
                    return scheduleControl;
                else if (selected == 2)
                    return adGroupControl;
                else if (selected == 3)
                    return ipRangeControl;
                else if (selected == 4)
                    return ipAddrControl;
            }

            if (step == ipAddrControl || step == adGroupControl || step == ipRangeControl)
                return scheduleControl;

            return confirmControl;
        }

        private void ButtonBackClick(object sender, EventArgs e)
        {
            ShowStep(PreviousStep(currentStep));
        }

        /// <summary>
        /// Mirrors NextStep using the mode saved in param. From the schedule, Domain mode or any
        /// mode without its own step goes back to mode selection.
        /// </summary>
        private IDiscoveryStep PreviousStep(IDiscoveryStep step)
        {
            if (step == confirmControl)
                return scheduleControl;

            if (step == scheduleControl)
            {
                if (param.DiscoveryMode == DiscoveryModes.AD)
                    return adGroupControl;
                else if (param.DiscoveryMode == DiscoveryModes.IpAddress)
                    return ipAddrControl;
                else if (param.DiscoveryMode == DiscoveryModes.IpRange)
                    return ipRangeControl;
            }

            return modeControl;
        }

        private void ButtonFinishClick(object sender, EventArgs e)
        {
            // The result of GetData is ignored. param is still held after Close and is passed
            // on.
            this.currentStep.GetData(param);
            this.Close();

            DiscoveryController.Instance.StartDiscovery(param);
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only the schedule step's data is read, which matches the edit constructor.
        /// </summary>
        private void ButtonApplyChangesClick(object sender, EventArgs e)
        {
            scheduleControl.GetData(param);
            this.Close();

            DiscoveryController.Instance.RestartScheduledJob(param);
        }

        private void ButtonExcludedHostClick(object sender, EventArgs e)
        {
            ExcludedHostsDialog sendRequestDialog = new ExcludedHostsDialog();
            sendRequestDialog.ShowDialog();
        }

        /// <summary>
        /// Lets code holding this wizard switch Next on or off. The next ShowStep turns it back on
        /// for every step except the last.
        /// </summary>
        public void EnableNextButton(bool enabled)
        {
            btnNext.Enabled = enabled;
        }

        private void DiscoveryWizardHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the given topic in the workbench's help file.
            Help.ShowHelp(new Form(), Fenvevo.Core.Workbench.WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "75942.html");            
        }

        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoveryWizard));
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnExcludedHost = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblMsg2 = new System.Windows.Forms.Label();
            this.lblMsg1 = new System.Windows.Forms.Label();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnApplyChanges = new System.Windows.Forms.Button();
            this.confirmControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoveryConfirmControl();
            this.scheduleControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoverySelScheduleControl();
            this.ipAddrControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoverySelIpAddrControl();
            this.ipRangeControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoverySelIpRangeControl();
            this.adGroupControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoverySelAdGroupControl();
            this.modeControl = new Fenvevo.Host.Applications.HostDiscoveryApp.Gui.DiscoverySelModeControl();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.ButtonBackClick);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.ButtonNextClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnExcludedHost
            // 
            resources.ApplyResources(this.btnExcludedHost, "btnExcludedHost");
            this.btnExcludedHost.Name = "btnExcludedHost";
            this.btnExcludedHost.UseVisualStyleBackColor = true;
            this.btnExcludedHost.Click += new System.EventHandler(this.ButtonExcludedHostClick);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.lblMsg2);
            this.panel2.Controls.Add(this.lblMsg1);
            this.panel2.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblMsg2
            // 
            resources.ApplyResources(this.lblMsg2, "lblMsg2");
            this.lblMsg2.Name = "lblMsg2";
            // 
            // lblMsg1
            // 
            resources.ApplyResources(this.lblMsg1, "lblMsg1");
            this.lblMsg1.Name = "lblMsg1";
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.ButtonFinishClick);
            // 
            // btnApplyChanges
            // 
            resources.ApplyResources(this.btnApplyChanges, "btnApplyChanges");
            this.btnApplyChanges.Name = "btnApplyChanges";
            this.btnApplyChanges.UseVisualStyleBackColor = true;
            this.btnApplyChanges.Click += new System.EventHandler(this.ButtonApplyChangesClick);
            // 
            // confirmControl
            // 
            resources.ApplyResources(this.confirmControl, "confirmControl");
            this.confirmControl.Name = "confirmControl";
            // 
            // scheduleControl
            // 
            resources.ApplyResources(this.scheduleControl, "scheduleControl");
            this.scheduleControl.Name = "scheduleControl";
            // 
            // ipAddrControl
            // 
            resources.ApplyResources(this.ipAddrControl, "ipAddrControl");
            this.ipAddrControl.Name = "ipAddrControl";
            this.ipAddrControl.ParentWizard = null;
            // 
            // ipRangeControl
            // 
            resources.ApplyResources(this.ipRangeControl, "ipRangeControl");
            this.ipRangeControl.Name = "ipRangeControl";
            this.ipRangeControl.ParentWizard = null;
            // 
            // adGroupControl
            // 
            resources.ApplyResources(this.adGroupControl, "adGroupControl");
            this.adGroupControl.Name = "adGroupControl";
            this.adGroupControl.ParentWizard = null;
            // 
            // modeControl
            // 
            resources.ApplyResources(this.modeControl, "modeControl");
            this.modeControl.Name = "modeControl";
            // 
            // DiscoveryWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnApplyChanges);
            this.Controls.Add(this.btnFinish);
            this.Controls.Add(this.confirmControl);
            this.Controls.Add(this.scheduleControl);
            this.Controls.Add(this.ipAddrControl);
            this.Controls.Add(this.ipRangeControl);
            this.Controls.Add(this.adGroupControl);
            this.Controls.Add(this.modeControl);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnExcludedHost);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscoveryWizard";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DiscoveryWizardHelpRequested);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
