/*
 * Modal progress dialog that adds drivers on all chosen hosts in parallel and reports the outcome
 * in a tree. On load it builds queue, then driver, then host nodes from HostPropertyList and
 * queues one QVAddlThreadClass.PrinterAddl per host on a SmartThreadPool. Every worker gets the
 * same tree nodes, progress bar and temp-file StreamWriter. Each worker's CheckThread raises
 * myPrivateEvHandler, which counts finished hosts. When the count reaches the host total, it fills
 * the bar, turns on the buttons and refreshes the hosts. The user can't close the window until OK
 * sets the close flag, and after that point the log can be exported.
 */
using Amib.Threading;
using Fenvevo.Core.Services;
using Fenvevo.Core.WinForms;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Device.Applications.DeviceInfo.DeviceQueueList;
using Fenvevo.Host.Applications.Commonctrl;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.HostInfo.Dialogs;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.Controller;
using Fenvevo.Host.HostController;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI;

internal class QVAddlProcess : Form
{
	private delegate void SetButtonText();

	private delegate void SetProgressBarControl();

	/// <summary>
	/// These locks are static, so they are shared by every instance of the dialog.
	/// </summary>
	private static readonly object buttonLock = new object();

	private Button button1;

	private GroupBox groupBox1;

	private Button button2;

	private Label label1;

	private ProgressBar qvaddl_progressBar;

	private ImageList imageList1;

	private IContainer components = null;

	private static readonly object threadCount_Lock = new object();

	private static readonly object progressLock = new object();

	private ProcessTreeview treeView_qv_addl;

	private bool thread_state = true;

	/// <summary>
	/// Count of finished host workers, raised in myPrivateEvHandler and compared with the number of
	/// hosts.
	/// </summary>
	private int threadcount = 0;

	private string savefilepath;

	private PrinterUpgradeParam parameters = new PrinterUpgradeParam();

	/// <summary>
	/// Amib SmartThreadPool arguments: 10000 ms idle timeout, at most 15 worker threads and at
	/// least 1. Up to 15 hosts are therefore processed at once.
	/// </summary>
	private SmartThreadPool smartThreadPool = new SmartThreadPool(10000, 15, 1);

	/// <summary>
	/// Set only by the OK button, so IFormClosing lets that close through and blocks the user's
	/// other attempts.
	/// </summary>
	private bool close = false;

	/// <summary>
	/// Opened on the temp path in Load, written by the workers, flushed before export and closed in
	/// FormClosed.
	/// </summary>
	private StreamWriter file;

	public QVAddlProcess(PrinterUpgradeParam param)
	{
		InitializeComponent();
		parameters = param;
		// GetTempFileName creates an empty file and returns its path; the pool is started so
		// queued items run as soon as they are added.
		savefilepath = Path.GetTempFileName();
		smartThreadPool.Start();
		WindowManager.SetFormIcon(this);
	}

	private void buttonBack_Click(object sender, EventArgs e)
	{
	}

	private void buttonNext_Click(object sender, NextClickEventArgs e)
	{
	}

	/// <summary>
	/// Runs on the UI thread through Invoke once all hosts are done. It sets button2's text to the
	/// ok string, which button1_Click checks before it allows an export.
	/// </summary>
	private void SetButtonValue()
	{
		lock (buttonLock)
		{
			Debug.WriteLine("Upgradeprogressbar.InvokeRequired--uninstall wizard--SetProgressBarValues");
			button2.Text = global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.ok;
			label1.Text = global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.installed_addl_driver;
			button1.Enabled = true;
			button2.Enabled = true;
			treeView_qv_addl.ExpandAll();
		}
	}

	private void SetProgressBarValue()
	{
		lock (progressLock)
		{
			qvaddl_progressBar.MarqueeAnimationSpeed = 0;
			qvaddl_progressBar.Style = ProgressBarStyle.Continuous;
			qvaddl_progressBar.Minimum = 0;
			qvaddl_progressBar.Maximum = 100;
			qvaddl_progressBar.Value = qvaddl_progressBar.Maximum;
		}
	}

	/// <summary>
	/// Called from worker threads, once per host. For example, with 3 hosts the third call sees
	/// threadcount 3, which matches the count, so it finishes the dialog; earlier calls return at
	/// the check.
	/// </summary>
	public void myPrivateEvHandler(object sender, EventArgs e)
	{
		lock (threadCount_Lock)
		{
			threadcount++;
			Debug.WriteLine("FENVEVO ---- addl driver threadcount : count:  " + threadcount.ToString() + "hostcount:  " + parameters.HostPropertyList.Count.ToString());
		}
		if (threadcount != parameters.HostPropertyList.Count)
		{
			return;
		}
		// Both UI updates are marshalled with Invoke only when InvokeRequired is true.
		if (qvaddl_progressBar.InvokeRequired)
		{
			SetProgressBarControl method = SetProgressBarValue;
			qvaddl_progressBar.Invoke(method);
		}
		if (button2.InvokeRequired)
		{
			SetButtonText method2 = SetButtonValue;
			button2.Invoke(method2);
		}
		// Refreshes every host in the list on the calling thread once all workers have reported.
		for (int i = 0; i < parameters.HostPropertyList.Count; i++)
		{
			HostInfoManager.Instance.RefreshHost(parameters.HostPropertyList[i].HostName);
		}
	}

	public void myDisableBackBtnEvtHandler(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Returns the index of the top-level node whose text equals QueueName under String.CompareTo's
	/// culture-sensitive comparison. Returns -1 if there is no match or if an exception is thrown.
	/// </summary>
	private int GetQueueNode(string QueueName)
	{
		try
		{
			for (int i = 0; i < treeView_qv_addl.Nodes.Count; i++)
			{
				if (treeView_qv_addl.Nodes[i].Text.CompareTo(QueueName) == 0)
				{
					return i;
				}
			}
			return -1;
		}
		catch (Exception)
		{
			return -1;
		}
	}

	/// <summary>
	/// Searches only the children of the queue node at index. An invalid index throws inside the
	/// try and also gives -1.
	/// </summary>
	private int GetDriverNode(string DriverName, int index)
	{
		try
		{
			for (int i = 0; i < treeView_qv_addl.Nodes[index].Nodes.Count; i++)
			{
				if (treeView_qv_addl.Nodes[index].Nodes[i].Text.CompareTo(DriverName) == 0)
				{
					return i;
				}
			}
			return -1;
		}
		catch (Exception)
		{
			return -1;
		}
	}

	private void QVAddlProcess_Load(object sender, EventArgs e)
	{
		// BeginInvoke runs the body after the Load handler returns, on the UI thread, once the
		// window handle exists.
		BeginInvoke((MethodInvoker)delegate
		{
			FormClosing += IFormClosing;
			button1.Enabled = false;
			IntPtr systemMenu = PrinterUpgradeControl.GetSystemMenu(base.Handle, bRevert: false);
			int menuItemCount = PrinterUpgradeControl.GetMenuItemCount(systemMenu);
			// Removes the system-menu item at position count-1.
			PrinterUpgradeControl.RemoveMenu(systemMenu, menuItemCount - 1, 1024);
			file = new StreamWriter(savefilepath);
			// The tree merges shared queues and drivers. For example, if hosts A and B both have
			// driver D on queue Q, the result is one node Q, then D, with child nodes A and B.
			for (int i = 0; i < parameters.HostPropertyList.Count; i++)
			{
				for (int j = 0; j < parameters.HostPropertyList[i].Printer_DriverParam.Count; j++)
				{
					for (int k = 0; k < parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList.Count; k++)
					{
						int queueNode = GetQueueNode(parameters.hostPropertyList[i].Printer_DriverParam[j].QueueList[k]);
						if (queueNode == -1)
						{
							TreeNode treeNode = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].QueueList[k], 2, 2);
							treeView_qv_addl.Nodes.Add(treeNode);
							TreeNode treeNode2 = new TreeNode(parameters.HostPropertyList[i].Printer_DriverParam[j].DriverName, 2, 2);
							treeNode.Nodes.Add(treeNode2);
							TreeNode node = new TreeNode(parameters.hostPropertyList[i].HostName, 2, 2);
							treeNode2.Nodes.Add(node);
							continue;
						}
						int driverNode = GetDriverNode(parameters.hostPropertyList[i].Printer_DriverParam[j].DriverName, queueNode);
						if (driverNode == -1)
						{
							TreeNode treeNode3 = new TreeNode(parameters.hostPropertyList[i].Printer_DriverParam[j].DriverName, 2, 2);
							treeView_qv_addl.Nodes[queueNode].Nodes.Add(treeNode3);
							TreeNode node2 = new TreeNode(parameters.hostPropertyList[i].HostName, 2, 2);
							treeNode3.Nodes.Add(node2);
						}
						else
						{
							TreeNode node3 = new TreeNode(parameters.hostPropertyList[i].HostName, 2, 2);
							treeView_qv_addl.Nodes[queueNode].Nodes[driverNode].Nodes.Add(node3);
						}
					}
				}
				// One work item per host, queued right after that host's nodes are added. It is
				// passed the host index, the shared parameters, the node collection, the progress
				// bar and the shared writer.
				QVAddlThreadClass qVAddlThreadClass = new QVAddlThreadClass(i, parameters, treeView_qv_addl.Nodes, qvaddl_progressBar, file);
				qVAddlThreadClass.CheckThread += myPrivateEvHandler;
				smartThreadPool.QueueWorkItem(qVAddlThreadClass.PrinterAddl);
			}
		});
	}

	private void button2_Click(object sender, EventArgs e)
	{
		close = true;
		Close();
	}

	private void IFormClosing(object sender, FormClosingEventArgs e)
	{
		// Only user closes, such as the X button or Alt+F4, are cancelled, and only until button2
		// sets close.
		if (e.CloseReason == CloseReason.UserClosing && !close)
		{
			e.Cancel = true;
		}
	}

	private void button1_Click(object sender, EventArgs e)
	{
		// The export is available only after SetButtonValue has switched button2 to the ok text,
		// meaning all workers have reported.
		if (!(button2.Text == global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.ok))
		{
			return;
		}
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.Title = global::Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.Save_the_export;
		DialogResult dialogResult = DialogResult.None;
		saveFileDialog.CheckFileExists = false;
		saveFileDialog.DefaultExt = ".txt";
		saveFileDialog.Filter = "txt files (*.txt)|*.txt";
		saveFileDialog.FilterIndex = 1;
		saveFileDialog.RestoreDirectory = true;
		dialogResult = saveFileDialog.ShowDialog();
		if (dialogResult == DialogResult.OK)
		{
			// Flushing writes buffered lines to the temp file before it is copied.
			// FileShare.ReadWrite is needed because the writer still holds the file open.
			file.Flush();
			using (FileStream source = new FileStream(savefilepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (FileStream target = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
			{
				source.CopyTo(target);
			}
		}
	}

	private void QVAddlProcess_FormClosed(object sender, FormClosedEventArgs e)
	{
		// The writer stays open until the window closes, so an export can be repeated.
		file.Close();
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
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fenvevo.Host.Applications.PrinterUpgradeWizard.QVAddGUI.QVAddlProcess));
		button1 = new System.Windows.Forms.Button();
		groupBox1 = new System.Windows.Forms.GroupBox();
		button2 = new System.Windows.Forms.Button();
		label1 = new System.Windows.Forms.Label();
		imageList1 = new System.Windows.Forms.ImageList(components);
		qvaddl_progressBar = new System.Windows.Forms.ProgressBar();
		treeView_qv_addl = new Fenvevo.Host.Applications.Commonctrl.ProcessTreeview(imageList1);
		SuspendLayout();
		resources.ApplyResources(button1, "button1");
		button1.Name = "button1";
		button1.UseVisualStyleBackColor = true;
		button1.Click += new System.EventHandler(button1_Click);
		resources.ApplyResources(groupBox1, "groupBox1");
		groupBox1.Name = "groupBox1";
		groupBox1.TabStop = false;
		resources.ApplyResources(button2, "button2");
		button2.Name = "button2";
		button2.UseVisualStyleBackColor = true;
		button2.Click += new System.EventHandler(button2_Click);
		resources.ApplyResources(label1, "label1");
		label1.Name = "label1";
		imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
		imageList1.TransparentColor = System.Drawing.Color.Transparent;
		imageList1.Images.SetKeyName(0, "StatusReadyOKSmall16x16.png");
		imageList1.Images.SetKeyName(1, "StatusCriticalSmall16x16.png");
		resources.ApplyResources(qvaddl_progressBar, "qvaddl_progressBar");
		qvaddl_progressBar.Name = "qvaddl_progressBar";
		qvaddl_progressBar.Step = 0;
		qvaddl_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
		resources.ApplyResources(treeView_qv_addl, "treeView_qv_addl");
		treeView_qv_addl.ImageList = imageList1;
		treeView_qv_addl.Name = "treeView_qv_addl";
		AcceptButton = button2;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add(treeView_qv_addl);
		Controls.Add(qvaddl_progressBar);
		Controls.Add(button1);
		Controls.Add(groupBox1);
		Controls.Add(button2);
		Controls.Add(label1);
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		base.Name = "QVAddlProcess";
		ShowIcon = false;
		ShowInTaskbar = false;
		FormClosed += new System.Windows.Forms.FormClosedEventHandler(QVAddlProcess_FormClosed);
		Load += new System.EventHandler(QVAddlProcess_Load);
		ResumeLayout(false);
		PerformLayout();
	}
}
