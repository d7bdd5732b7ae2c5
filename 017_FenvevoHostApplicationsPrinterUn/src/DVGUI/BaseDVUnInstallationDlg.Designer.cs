using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
	//-------------------------------------------------------------------------
	internal class BaseDVUnInstallationDlg : Form
	{
		//---------------------------------------------------------------------
		private UnInstallationParam parameters;
		private BaseDVUnInstallControl hostStep;
		//---------------------------------------------------------------------
		public EventHandler<EventArgs> Finished;

		private Button buttonNext;
		private Button buttonCancel;
		private GroupBox groupBox1;
		private IContainer components = null;
		
		public BaseDVUnInstallationDlg()
		{
            InitializeComponent();
			parameters = new UnInstallationParam();

            hostStep = new DVUnInstallConfirmSetting();
			hostStep.Parameters = parameters;

			hostStep.NextQuery += baseDVUnInstallationDlg_NextQuery;
			hostStep.EnableNext += baseDVUnInstallationDlglg_EnableNext;

           WindowManager.SetFormIcon(this);
				
			Controls.Add(hostStep);

			buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next; 
		}

        public void baseDVUnInstallationDlglg_EnableNext(object sender,BoolEventArgs e)
        {
            buttonNext.Enabled = e.Trigger;
        }

        public void hostStep_EnableFinishThread(object sender, EventArgs e)
        {
            buttonNext.Enabled = true;
        }
		//---------------------------------------------------------------------
		public UnInstallationParam Parameters
		{
			get
			{
				return parameters;
			}
		}

        //---------------------------------------------------------------------
        public void baseDVUnInstallationDlg_NextQuery(object sender, EventArgs e)
        {
            buttonNext_Click(sender, e);
        }

		//---------------------------------------------------------------------
		protected bool NavigationButtonsVisible
		{
			set
			{
				buttonNext.Visible = value;
			}
			get
			{
				return buttonNext.Visible;
			}
		}
		
		//---------------------------------------------------------------------
		private void buttonNext_Click(object sender, EventArgs e)
		{
			//---------------------------------------
			NextClickEventArgs eventArgClick = new NextClickEventArgs();
			hostStep.buttonNext_click(sender, eventArgClick);
			if(!eventArgClick.AllowProceed) return;
			//---------------------------------------
			
			parameters = hostStep.Parameters;

            

         //Execution call for DVUnInstallationProcessWizard

            if (hostStep.NextStepType == null)
            {
                DialogResult = DialogResult.OK;

                DVUnInstallationProcessWizard P = new DVUnInstallationProcessWizard(this.hostStep.Parameters);
                this.Hide();
                P.ShowDialog(this);
                Close();
                if (Finished != null)
                    Finished(this, new EventArgs());
			}
			else
			{
				Controls.Remove(hostStep);
	
				try
				{
					hostStep = (BaseDVUnInstallControl)System.Activator.CreateInstance(hostStep.NextStepType);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.StackTrace, "error");
				}


				hostStep.Parameters = parameters;
                hostStep.NextQuery += baseDVUnInstallationDlg_NextQuery;
                hostStep.EnableNext += baseDVUnInstallationDlglg_EnableNext;
                hostStep.EnabeleFinishThread += hostStep_EnableFinishThread;
				Controls.Add(hostStep);

				NavigationButtonsVisible = hostStep.NavigationButtonsVisible;
				buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next; 
				buttonNext.Enabled = hostStep.NextButtonEnable;

                if (hostStep.NextStepType == null)
                {
                    buttonCancel.Visible = false;
                }
			}
		}

		// Closes the wizard, also while it is disabled (Mono ignores Close on a disabled window).
		public new void Close()
		{
			Enabled = true;
			base.Close();
		}

		//---------------------------------------------------------------------
		private void buttonBack_Click(object sender, EventArgs e)
		{
	
			if (hostStep.PrevStepType != null)
			{
                hostStep.buttonBack_click(sender, e);			
				
				Controls.Remove(hostStep);
				
				hostStep = (BaseDVUnInstallControl)System.Activator.CreateInstance(hostStep.PrevStepType);
				hostStep.Parameters = parameters;
                hostStep.NextQuery += baseDVUnInstallationDlg_NextQuery;
                hostStep.EnableNext += baseDVUnInstallationDlglg_EnableNext;
				buttonNext.Text = hostStep.NextStepType == null ? StringResources.finish : StringResources.next; 
					 
				Controls.Add(hostStep);
				
				buttonNext.Enabled = true;

				NavigationButtonsVisible = hostStep.NavigationButtonsVisible;
			}
		}
		
		//---------------------------------------------------------------------
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
			if (Finished != null)
				Finished(this, new EventArgs());
		}
		//---------------------------------------------------------------------
		private void BaseDVUnInstallationDlg_Load(object sender, EventArgs e)
		{
	
		}

        private void BaseDVUnInstallationDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Form f = new Form();
            Fenvevo.Core.Workbench.WorkbenchForm workbenchForm = Fenvevo.Core.Workbench.WorkbenchForm.Instance;
            string link = "76305.html";
            Help.ShowHelp(f, workbenchForm.HelpFilePath, HelpNavigator.Topic, link);
             
        }

		//---------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//---------------------------------------------------------------------
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseDVUnInstallationDlg));
			this.buttonNext = new Button();
			this.buttonCancel = new Button();
			this.groupBox1 = new GroupBox();
			this.SuspendLayout();
			// 
			// buttonNext
			// 
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// BaseDVUnInstallationDlg
			// 
			this.AcceptButton = this.buttonNext;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonNext);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "BaseDVUnInstallationDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.BaseDVUnInstallationDlg_Load);
			this.HelpRequested += new HelpEventHandler(this.BaseDVUnInstallationDlg_HelpRequested);
			this.ResumeLayout(false);
		}
	}
	//---------------------------------------------------------------------
	internal class NextClickEventArgs : EventArgs
	{
		public bool AllowProceed = true;
	}
}
