/*
 * Wizard host form that shows one PrinterUpgradeControl step at a time, with every step sharing
 * the dialog's single PrinterUpgradeParam. The Next button hands a fresh NextClickEventArgs to the
 * current step's buttonNext_click. buttonNextClick_Executed, subscribed to NextClickExecuted, then
 * swaps in the step named by NextStepType, or runs QVAddlProcess when there is no next step. Back
 * rebuilds the step named by PrevStepType. Steps can press Next themselves through NextQuery and
 * switch it on or off through EnableNext.
 */
using Fenvevo.Core.Services;
using Fenvevo.Core.WinForms;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.HostInfo.Dialogs;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.Controller;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI;

internal partial class BaseQVAddlDlg : Form
{
	private Button buttonBack;

	private Button buttonNext;

	private Button buttonCancel;

	private GroupBox groupBox2;

	private IContainer components = null;

	/// <summary>
	/// The state that moves between steps. Each new step is given this object, and on a permitted
	/// advance it is replaced by the current step's Parameters.
	/// </summary>
	private PrinterUpgradeParam parameters;

	private PrinterUpgradeControl hostStep;

	/// <summary>
	/// Raised after Cancel, or after the processing dialog has been shown and this form closed.
	/// </summary>
	public EventHandler<EventArgs> Finished;

	/// <summary>
	/// A public delegate field, not an event, so outside code can also invoke it or reassign it;
	/// the constructor adds buttonNextClick_Executed.
	/// </summary>
	public EventHandler<NextClickEventArgs> NextClickExecuted;

	public void baseQueueViewAddlDlg_EnableNext(object sender, BoolEventArgs e)
	{
		buttonNext.Enabled = e.Trigger;
	}

	public void hostStep_EnableFinishThread(object sender, EventArgs e)
	{
		buttonNext.Enabled = true;
	}

	public void hostStep_DisableBackBtnThread(object sender, EventArgs e)
	{
		buttonBack.Enabled = false;
	}

	public PrinterUpgradeParam Parameters
	{
		get
		{
			return parameters;
		}
	}

	/// <summary>
	/// Lets a step trigger the same path as a click on Next.
	/// </summary>
	public void baseQueueViewAddlDlg_NextQuery(object sender, EventArgs e)
	{
		buttonNext_Click(sender, e);
	}

	protected bool NavigationButtonsVisible
	{
		get
		{
			return buttonNext.Visible;
		}
		set
		{
			buttonNext.Visible = value;
		}
	}

	/// <summary>
	/// The first step is always QVSelectAddlINF. Only NextQuery and EnableNext are wired here; the
	/// finish and disable-back handlers are attached only to steps created by Next.
	/// </summary>
	public BaseQVAddlDlg()
	{
		InitializeComponent();
		parameters = new PrinterUpgradeParam();
		hostStep = new QVSelectAddlINF();
		hostStep.Parameters = parameters;
		hostStep.NextQuery += baseQueueViewAddlDlg_NextQuery;
		hostStep.EnableNext += baseQueueViewAddlDlg_EnableNext;
		NextClickExecuted += buttonNextClick_Executed;
		WindowManager.SetFormIcon(this);
		Controls.Add(hostStep);
	}

	protected void buttonNextClick_Executed(object sender, NextClickEventArgs args)
	{
		// When AllowProceed is false, the current step, the parameters and the buttons all stay as
		// they are.
		if (args.AllowProceed)
		{
			parameters = hostStep.Parameters;
			// A null NextStepType marks the last step, so Next starts the processing run instead
			// of moving on.
			if (hostStep.NextStepType == null)
			{
				DialogResult = DialogResult.OK;
				QVAddlProcess qVAddlProcess = new QVAddlProcess(hostStep.Parameters);
				// The wizard hides, shows the progress dialog modally with itself as owner, and
				// closes only after that dialog returns.
				Hide();
				qVAddlProcess.ShowDialog(this);
				Close();
				if (Finished != null)
				{
					Finished(this, new EventArgs());
				}
				return;
			}
			// The old step is removed before its replacement is added, so only one step control
			// sits on the form.
			Controls.Remove(hostStep);
			try
			{
				hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.NextStepType);
			}
			catch (Exception)
			{
			}
			hostStep.Parameters = parameters;
			hostStep.NextQuery += baseQueueViewAddlDlg_NextQuery;
			hostStep.EnableNext += baseQueueViewAddlDlg_EnableNext;
			hostStep.EnabeleFinishThread += hostStep_EnableFinishThread;
			hostStep.DisableBackBtnThread += hostStep_DisableBackBtnThread;
			Controls.Add(hostStep);
			buttonBack.Visible = true;
			// This value is replaced below by BackButtonEnable, which is the value that takes
			// effect.
			buttonBack.Enabled = hostStep.PrevStepType != null;
			buttonNext.Text = ((hostStep.NextStepType == null) ? global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.finish : global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.next);
			buttonNext.Enabled = hostStep.NextButtonEnable;
			// Cancel follows the step's NextButtonEnable, so a step that blocks Next also blocks
			// Cancel.
			buttonCancel.Enabled = hostStep.NextButtonEnable;
			buttonBack.Enabled = hostStep.BackButtonEnable;
		}
	}

	private void buttonNext_Click(object sender, EventArgs e)
	{
		// A new args object on each click; whatever the step sets on it is not read here.
		NextClickEventArgs args = new NextClickEventArgs();
		hostStep.buttonNext_click(sender, args);
	}

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
		if (Finished != null)
		{
			Finished(this, new EventArgs());
		}
	}

	private void buttonBack_Click(object sender, EventArgs e)
	{
		// The first step has no PrevStepType, so Back does nothing there.
		if (hostStep.PrevStepType != null)
		{
			hostStep.buttonBack_click(sender, e);
			Controls.Remove(hostStep);
			// hostStep.PrevStepType is read from the old step before hostStep is reassigned. Steps
			// created by Back get only NextQuery and EnableNext handlers.
			hostStep = (PrinterUpgradeControl)System.Activator.CreateInstance(hostStep.PrevStepType);
			hostStep.Parameters = parameters;
			hostStep.NextQuery += baseQueueViewAddlDlg_NextQuery;
			hostStep.EnableNext += baseQueueViewAddlDlg_EnableNext;
			buttonNext.Text = ((hostStep.NextStepType == null) ? global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.finish : global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.next);
			Controls.Add(hostStep);
			buttonBack.Enabled = hostStep.PrevStepType != null;
			buttonNext.Enabled = true;
			buttonBack.Visible = hostStep.PrevStepType != null;
		}
	}

	private void BaseQVAddlDlg_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
		// Opens the help topic with a new, unshown Form as the parent.
		Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, "76310.html");
	}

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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI.BaseQVAddlDlg));
		buttonBack = new System.Windows.Forms.Button();
		buttonNext = new System.Windows.Forms.Button();
		buttonCancel = new System.Windows.Forms.Button();
		groupBox2 = new System.Windows.Forms.GroupBox();
		SuspendLayout();
		resources.ApplyResources(buttonBack, "buttonBack");
		buttonBack.Name = "buttonBack";
		buttonBack.UseVisualStyleBackColor = true;
		buttonBack.Click += new System.EventHandler(buttonBack_Click);
		resources.ApplyResources(buttonNext, "buttonNext");
		buttonNext.Name = "buttonNext";
		buttonNext.UseVisualStyleBackColor = true;
		buttonNext.Click += new System.EventHandler(buttonNext_Click);
		buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(buttonCancel, "buttonCancel");
		buttonCancel.Name = "buttonCancel";
		buttonCancel.UseVisualStyleBackColor = true;
		buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
		resources.ApplyResources(groupBox2, "groupBox2");
		groupBox2.Name = "groupBox2";
		groupBox2.TabStop = false;
		AcceptButton = buttonNext;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(groupBox2);
		Controls.Add(buttonBack);
		Controls.Add(buttonNext);
		Controls.Add(buttonCancel);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		base.Name = "BaseQVAddlDlg";
		ShowIcon = false;
		ShowInTaskbar = false;
		HelpRequested += new System.Windows.Forms.HelpEventHandler(BaseQVAddlDlg_HelpRequested);
		ResumeLayout(false);
	}
}
