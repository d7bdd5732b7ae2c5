/*
 * Wizard step that shows a checkable tree for each remote host, listing the printer drivers that
 * host reports, and turns the user's ticks into PrinterDriverParam entries on the shared
 * parameters object. On load it may build the host list from the selected hosts and run an
 * authorization pass in a modal LoadingWindow. A background thread then has DisplayTree build the
 * tree on the UI thread and pre-checks drivers already recorded for each host. Next starts a
 * worker that checks every host has a ticked driver and supports RPC, then runs getCheckedList
 * over all hosts. The outcome reaches the parent form's NextClickExecuted with AllowProceed set,
 * and the loading label's visibility switches the Next button.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using ICSharpCode.Core;
using Fenvevo.Core.Base;
using Fenvevo.Device.Applications.DeviceInfo;
using Fenvevo.Device.Applications.DevicePolling;
using Fenvevo.Device.Applications.CoreServices;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.PrinterUpgradeWizard;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI.FromDeviceView;
using Fenvevo.Host.Applications.HostPolling;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Device.Applications.Commonctrl;
using Fenvevo.Host.Applications.Commonctrl;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using log4net;


namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.HVGUI
{
	/// <summary>
	/// Summary description for SelectRemotePrinterDriver.
	/// </summary>
	internal class SelectRemotePrinterDriver : PrinterUpgradeControl
	{
		
		private log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");
		/// <summary>
		/// Running count of ticked driver nodes, kept by treeView_upgrade_AfterCheck to enable or
		/// disable Next. It is static, so every instance of this control shares it.
		/// </summary>
		public static int drivercount = 0;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Result codes that HostAuthorizationProcess stores in progress.Result; the Load handler
		/// reads them back from the LoadingWindow after its dialog closes.
		/// </summary>
		private const int AUTH_RESULT_NO_ERROR = 0;
		private const int AUTH_RESULT_INITIALIZATION_FAILURE = 1;
		private const int AUTH_RESULT_HOST_NO_ACCESS_SOME = 2;
		private const int AUTH_RESULT_HOST_NO_ACCESS_ALL = 3;

		public SelectRemotePrinterDriver()
		{
		
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Next is handled asynchronously: buttonNext_Click starts a worker, and the verdict is
			// returned later through buttonNextClickExecuted.
			NextClick += new EventHandler<NextClickEventArgs>(buttonNext_Click);
			BackClick += new EventHandler<EventArgs>(buttonBack_Click);
			
		}

		private void buttonBack_Click(object sender, EventArgs e)
		{
		}



		/// <summary>
		/// Forwards the worker's verdict to the parent form's NextClickExecuted, choosing the
		/// parent type from SourceType. It runs on the UI thread because every caller reaches it
		/// through BeginInvoke.
		/// </summary>
		private void buttonNextClickExecuted(object sender, NextClickEventArgs e)
		{
			if (parameters.SourceType == SourceType.DeviceView)
			{
				((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted(this,e);
			}
			else if (parameters.SourceType == SourceType.HostView)
			{
				((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted(this,e);
			}
		}

		/// <summary>
		/// Runs on the thread started by buttonNext_Click and validates in order: every host has a
		/// ticked driver, every host supports RPC, then getCheckedList finds no unsupported driver.
		/// The first failure reports AllowProceed false and returns; passing all three reports
		/// true.
		/// </summary>
		void buttonNextExecute()
		{
			// Resource strings follow CurrentUICulture, so this makes them follow the
			// CurrentCulture that buttonNext_Click copied from the UI thread.
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			try
			{
				// Invoke waits for the UI thread, which is still inside buttonNext_Click, so the
				// label is shown after that handler has hidden it. Showing it disables Next
				// through lbMsg_VisibleChanged.
				this.Invoke(new AddLabel(AddLabelToUI));
				// A host passes if any driver node, or any node one level below a driver, is
				// checked. The first host that has none ends the whole method.
				for (int i = 0; i < treeView_upgrade.Nodes.Count; i++)
				{
					bool flag = false;
					for (int j = 0; j < treeView_upgrade.Nodes[i].Nodes.Count; j++)
					{
						if (treeView_upgrade.Nodes[i].Nodes[j].Checked)
						{
							flag = true;
							break;
						}
						for (int x = 0; x < treeView_upgrade.Nodes[i].Nodes[j].Nodes.Count; x++)
						{
							if (treeView_upgrade.Nodes[i].Nodes[j].Nodes[x].Checked)
							{
								flag = true;
								break;
							}
						}
						if (flag)
						{
							break;
						}
					}
					if (!flag)
					{
						// The failure handling runs on the UI thread, so this worker blocks until
						// the user closes the message box.
						this.Invoke((MethodInvoker)delegate
						{
						lbMsg.Invoke(new AddLabel(HideLabelToUI));
						System.Windows.Forms.Control.ControlCollection ctrlControlCollection1 = this.ParentForm.Controls;
						// This must follow the label hide, because hiding lbMsg re-enables Next
						// through lbMsg_VisibleChanged and this line turns it off again.
						ctrlControlCollection1["buttonNext"].Enabled = false;
						if (parameters.SourceType == SourceType.DeviceView)
						{
							Form parent = (BaseDeviceViewUpgrade)this.ParentForm;
							parent.Enabled = false;
							String message = string.Format(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.pls_select_printerdriver, treeView_upgrade.Nodes[i].Text);
							MessageBox.Show(parent, message, Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							parent.Enabled = true;
							if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
							{
								NextClickEventArgs Discovery = new NextClickEventArgs();
								{
									Discovery.AllowProceed = false;
								}
								NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
								// BeginInvoke queues the callback behind this block, which runs
								// on the UI thread; it runs once the block has ended.
								this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
							}
						}
						else if (parameters.SourceType == SourceType.HostView)
						{
							Form parent = (BaseHostUpgradeDlg)this.ParentForm;
							parent.Enabled = false;
							String message = string.Format(Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources.pls_select_printerdriver, treeView_upgrade.Nodes[i].Text);
							MessageBox.Show(parent, message, Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							parent.Enabled = true;
							if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
							{
								NextClickEventArgs Discovery = new NextClickEventArgs();
								{
									Discovery.AllowProceed = false;
								}
								NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
								this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
							}
							parent.Focus();
						}
						});
						return;
					}

				}
				// Every host must answer IsRPCsupported; the first host that does not ends the
				// step with an error and closes the parent form.
				for (int i = 0; i < parameters.HostPropertyList.Count; i++)
				{

					bool flag = puc.IsRPCsupported(parameters.HostPropertyList[i].HostName);
					if (!flag)
					{
						
						lbMsg.Invoke(new AddLabel(HideLabelToUI));
						if (parameters.SourceType == SourceType.DeviceView)
						{
							Form parent = (BaseDeviceViewUpgrade)this.ParentForm;
							this.Invoke((MethodInvoker)delegate { parent.Enabled = false; });
							
							ShowErrorMessage();
							if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
							{
								NextClickEventArgs Discovery = new NextClickEventArgs();
								Discovery.AllowProceed = false;

								
								NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
								this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);

							}
							Form Refresh = (BaseDeviceViewUpgrade)this.ParentForm;
							this.Invoke((MethodInvoker)delegate { Refresh.Close(); });
						}
						else if (parameters.SourceType == SourceType.HostView)
						{
							Form parent = (BaseHostUpgradeDlg)this.ParentForm;
							this.Invoke((MethodInvoker)delegate { parent.Enabled = false; });
							ShowErrorMessage();
							if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
							{
								NextClickEventArgs Discovery = new NextClickEventArgs();
								Discovery.AllowProceed = false;
								
								NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
								this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
							
							}
							Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
							this.Invoke((MethodInvoker)delegate { Refresh.Close(); });

						}
						return;

					}
				}
				// Walks all host nodes recursively from the first one. When the tree has no hosts,
				// Nodes[0] throws and the general catch below shows the error message.
				getCheckedList(treeView_upgrade.Nodes[0], 0);
				// getCheckedList sets NotSupported_Driver when a chosen driver is missing from the
				// host's list or is in the not-supported category; the wizard then closes instead
				// of advancing.
				if (parameters.NotSupported_Driver)
				{
					if (parameters.SourceType == SourceType.DeviceView)
					{
						Form parent = (BaseDeviceViewUpgrade)this.ParentForm;
						this.Invoke((MethodInvoker)delegate { parent.Enabled = false; });
						ShowNotSupportedErrorMessage();
						if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
						{
							NextClickEventArgs Discovery = new NextClickEventArgs();
							Discovery.AllowProceed = false;
						
							NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
							this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
							
						}

						Form Refresh = (BaseDeviceViewUpgrade)this.ParentForm;
						this.Invoke((MethodInvoker)delegate { Refresh.Close(); });
						return;

					}
					else if (parameters.SourceType == SourceType.HostView)
					{
						Form parent = (BaseHostUpgradeDlg)this.ParentForm;
						this.Invoke((MethodInvoker)delegate { parent.Enabled = false; });
						ShowNotSupportedErrorMessage();
						if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
						{
							NextClickEventArgs Discovery = new NextClickEventArgs();
							Discovery.AllowProceed = false;
							NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
							this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
						}
						Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
						this.Invoke((MethodInvoker)delegate { Refresh.Close(); });
						return;


					}
				}

				// All checks passed, so the label is hidden and the parent is told it may proceed.
				lbMsg.Invoke(new AddLabel(HideLabelToUI));
				if (parameters.SourceType == SourceType.DeviceView)
				{
					if (((BaseDeviceViewUpgrade)this.ParentForm).NextClickExecuted != null)
					{
						NextClickEventArgs Discovery = new NextClickEventArgs();
						Discovery.AllowProceed = true;
						NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
						this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
					}

				}
				if (parameters.SourceType == SourceType.HostView)
				{
					if (((BaseHostUpgradeDlg)this.ParentForm).NextClickExecuted != null)
					{
						NextClickEventArgs Discovery = new NextClickEventArgs();
						Discovery.AllowProceed = true;
						
						NextClickExecutedDelegate nextClickExecutedDelegate = new NextClickExecutedDelegate(buttonNextClickExecuted);
						this.BeginInvoke(nextClickExecutedDelegate, this, Discovery);
						
					}

				}
				
				
			}
			catch (NullReferenceException)
			{
				// BeginInvoke needs a live window handle, so the error is shown only while the
				// control still has one.
				if (!this.IsDisposed && this.IsHandleCreated)
					this.BeginInvoke((MethodInvoker)delegate { if (this.ParentForm != null) { HideLabelToUI(); ShowErrorMessage(); } });
			}
			catch (Exception)
			{
				if (!this.IsDisposed && this.IsHandleCreated)
					this.BeginInvoke((MethodInvoker)delegate { if (this.ParentForm != null) { HideLabelToUI(); ShowErrorMessage(); } });

			}
			
		}
		/// <summary>
		/// Runs the checks off the UI thread so the UI stays responsive while each host is queried.
		/// The new thread gets both cultures so its localized messages match the UI.
		/// </summary>
		private void buttonNext_Click(object sender, NextClickEventArgs e)
		{

			Thread buttonClick = new Thread(new ThreadStart(buttonNextExecute));
			buttonClick.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			buttonClick.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			buttonClick.Start();
			// This executes before the worker's Invoke of AddLabelToUI, which waits for this
			// handler to return, so the label ends up visible.
			lbMsg.Visible = false;
		}
		/// <summary>
		/// Back is offered only when the wizard started from the device view.
		/// </summary>
		public override bool BackButtonEnable
		{
			get
			{
				if (parameters.SourceType == SourceType.DeviceView)
					return true;
				return false;
			}
		}

		public override Type NextStepType
		{
			get
			{
				return typeof(HVSelectDriverINF);
			}
		}
		/// <summary>
		/// The device view steps back to HostList. The host view has no earlier step.
		/// </summary>
		public override Type PrevStepType
		{
			get
			{
				if (parameters.SourceType == SourceType.DeviceView)
				{
					return typeof(HostList);
				}
				else
				{
					return null;
				}
			}
		}
		
		/// <summary>
		/// Roots are hosts in HostPropertyList order and their children are driver names, as built
		/// by DisplayTree. The checks also look one level below drivers.
		/// </summary>
		TreeView treeView_upgrade;
		SimpleProgress progress;
		public delegate void AddLabel();
		public void HideLabelToUI()
		{
			lbMsg.Visible = false;
		}
		public void AddLabelToUI()
		{
			lbMsg.Visible = true;
			lbMsg.Show();
		}
		public delegate void InvokeProgressDelegate();
		public delegate void ShowLabel();
		private delegate void NextClickExecutedDelegate(object sender, NextClickEventArgs args);
		Label lbMsg;
		/// <summary>
		/// Names of hosts that failed IsHostAuthorized. Only its count is compared with
		/// HostPropertyList to pick the result code.
		/// </summary>
		List<string> authcount = new List<string>();
		public delegate void HideLabel();
		public void ShowLoading()
		{
			lbMsg.Visible = true;
		}
		public void HideLoading()
		{
			lbMsg.Visible = false;
		}
		/// <summary>
		/// Syncs one host's Printer_DriverParam with its driver nodes, then recurses into the next
		/// root and advances progress. Example: three hosts means calls with indexes 0, 1 and 2,
		/// progress set to 1 and then 2, and after the third host the index 3 stops the progress. A
		/// return that sets NotSupported_Driver skips every remaining host.
		/// </summary>
		public void getCheckedList(TreeNode hostnodes, int hostindex)
		{
			if (hostnodes != null)
			{
				for (int path = 0; path < hostnodes.Nodes.Count; path++)
				{
					int i = 0;
					PrinterDriverParam dP = new PrinterDriverParam();
					// Finds the host entry whose HostName equals the root text. A root with no
					// matching entry has all its driver nodes skipped.
					for (i = 0; i < parameters.HostPropertyList.Count ; i++)
					{
						if (parameters.HostPropertyList[i].HostName == hostnodes.Text)
							break;
					}
					if (i >= parameters.HostPropertyList.Count)
					{
						continue;
					}
					bool present = false;
					// An existing entry with this driver name counts as present; if its node is
					// now unchecked, the entry is dropped. Only the first match is handled.
					for (int printerDriverIndex = 0; printerDriverIndex < parameters.HostPropertyList[i].Printer_DriverParam.Count; printerDriverIndex++)
					{
						if (hostnodes.Nodes[path].Text == parameters.HostPropertyList[i].Printer_DriverParam[printerDriverIndex].DriverName)
						{
							logger.Debug("HM printerupgrade from host view selected list"+hostnodes.Nodes[path].Text);
							present = true;
							if (!hostnodes.Nodes[path].Checked)
							{
								parameters.HostPropertyList[i].Printer_DriverParam.RemoveAt(printerDriverIndex);

							}
							break;
						}
					}
					// In the device view, a retained entry whose category is not supported stops
					// the walk and flags the whole selection.
					if (parameters.SourceType == SourceType.DeviceView)
					{
						if (present)
						{
							for (int printerDriverIndex = 0; printerDriverIndex < parameters.HostPropertyList[i].Printer_DriverParam.Count; printerDriverIndex++)
							{
								if (hostnodes.Nodes[path].Text == parameters.HostPropertyList[i].Printer_DriverParam[printerDriverIndex].DriverName)
								{

									if (parameters.HostPropertyList[i].Printer_DriverParam[printerDriverIndex].DriverCategory == Fenvevo.Host.HostController.HostController.EDriverCategory.eDriverCategoryNotSupported)
									{
										parameters.NotSupported_Driver = true;
										return;
									}
								}
							}
						}

					}
					// Only newly ticked drivers build a new entry; present or unticked ones
					// continue to the next node.
					if (hostnodes.Nodes[path].Checked && !present)
					{
						dP.DriverName = hostnodes.Nodes[path].Text;
						// Bit_Type true gives driver type "x86" with the 32-bit flag set; false
						// gives "x64" with the 64-bit flag set.
						bool is64bit = parameters.HostPropertyList[i].Bit_Type;
						if (is64bit == true)
						{
							dP.Driver_Bit_Type = DriverType.x86.ToString();
							dP.Is32BitDriverPresent = true;
							logger.Debug("HM printerupgrade from host view selected list Is32BitDriverPresent present");

						}
						else
						{
							dP.Is64BitDriverPresent = true;
							dP.Driver_Bit_Type = DriverType.x64.ToString();
							logger.Debug("HM printerupgrade from host view selected list Is64BitDriverPresent present");

						}
						logger.Debug("HM printerupgrade from host view selected list"+dP.Driver_Bit_Type + "  " + dP.DriverName);

						// The driver details are fetched for this host and driver type. The
						// additional list decides the flag for the other architecture below.
						DriverList PrinterDriver = puc.DriverList(hostnodes.Text, dP.Driver_Bit_Type);
						DriverList Addldriver = puc.AdditionalDriverList(hostnodes.Text, dP.Driver_Bit_Type);

						bool checkBoxRes = false;

						for (int drvName = 0; drvName < PrinterDriver.Count; drvName++)
						{
							if (dP.DriverName == PrinterDriver[drvName].DriverName)
							{
								checkBoxRes = true;
								dP.Driver_Version = PrinterDriver[drvName].DisplayVersion;
								dP.INF_Driver_Version32bit = PrinterDriver[drvName].Version;
								dP.DriverCategory = (Fenvevo.Host.HostController.HostController.EDriverCategory)PrinterDriver[drvName].DriverCategory;

								if (PrinterDriver[drvName].DriverCategory == Fenvevo.Host.HostController.DriverObject.EDriverCategory.eDriverCategoryNotSupported)
								{
									parameters.NotSupported_Driver = true;
									return;
								}
								// For custom, Microsoft and OS categories, the other-architecture
								// flag is cleared. The additional-driver loop below can still set
								// it again.
								if (PrinterDriver[drvName].DriverCategory == Fenvevo.Host.HostController.DriverObject.EDriverCategory.eDriverCategoryCustom || PrinterDriver[drvName].DriverCategory == Fenvevo.Host.HostController.DriverObject.EDriverCategory.eDriverCategoryMicrosoft || PrinterDriver[drvName].DriverCategory == Fenvevo.Host.HostController.DriverObject.EDriverCategory.eDriverCategoryOS)
								{
									if (is64bit == true)
									{
										dP.Is64BitDriverPresent = false;
									}
									else
									{
										dP.Is32BitDriverPresent = false;
									}
								}
								logger.Debug("HM printerupgrade from host view selected list" + dP.Driver_Version + "  " + dP.INF_Driver_Version32bit + "  " + dP.DriverCategory);
							break;
							}
						}
						// A ticked name that the host's driver list no longer contains is treated
						// as unsupported.
						if (!checkBoxRes)
						{
							parameters.NotSupported_Driver = true;
							return;
						}
					
						// Finding the name in the additional list marks the other architecture
						// present: 64-bit when Bit_Type is true, 32-bit otherwise.
						for (int drvName = 0; drvName < Addldriver.Count; drvName++)
						{
							if (dP.DriverName == Addldriver[drvName].DriverName)
							{
								if (is64bit == true)
								{
									dP.Is64BitDriverPresent = true;
								}
								else
								{
									dP.Is32BitDriverPresent = true;
								}
								break;
							}

						}

					}
					else
					{
						continue;
					}
					// Entries without a name are not stored.
					if (dP.DriverName != null && dP.DriverName!="")
					parameters.HostPropertyList[i].Printer_DriverParam.Add(dP);
					
				}
			}
			// The parameter is a local copy, so this moves only the recursion index.
			hostindex = hostindex + 1;
			if (hostindex < treeView_upgrade.Nodes.Count)
			{
				progress.SetProgressPosition(hostindex);
				
				getCheckedList(treeView_upgrade.Nodes[hostindex], hostindex);

			}

			else
			{
				progress.SetLoadingStyle(ProgressLoadingStyle.Stop);
				

			}

		}
		/// <summary>
		/// Builds the tree on the UI thread, where BackgroundThread invokes it. Hosts whose driver
		/// list is empty are dropped. If none remain the parent closes; otherwise a warning follows
		/// when any were dropped.
		/// </summary>
		public void DisplayTree()
		{
			try
			{
				bool Permission = true;
				bool Authorisation = false;
				for (int i = 0; i < parameters.HostPropertyList.Count; i++)
				{
					// Bit_Type false asks for the "x64" list and true for "x86", matching the
					// mapping in getCheckedList.
					string Bit = null;
					bool isSixtyFourBit = parameters.HostPropertyList[i].Bit_Type;

					if (isSixtyFourBit == false)
					{
						Bit = "x64";
					}
					else
					{
						Bit = "x86";
					}


					DriverList supportedDrep = puc.DriverList(parameters.HostPropertyList[i].HostName, Bit);
					// The entry is removed and i is stepped back, so a host shifted into slot i is
					// still visited. Authorisation records that at least one host was dropped.
					if (supportedDrep.Count == 0)
					{
							Authorisation = true;
							parameters.hostPropertyList.Remove(parameters.hostPropertyList[i]);
							i--;

					}
					else
					{
					
						TreeNode root = new TreeNode(parameters.HostPropertyList[i].HostName);
						treeView_upgrade.Nodes.Add(root);
						// Existing entries take their INF version from the host's current list
						// before nodes are created.
						for(int driverIndex = 0; driverIndex < parameters.hostPropertyList[i].Printer_DriverParam.Count; driverIndex++)
						{
							for (int drvList = 0; drvList < supportedDrep.Count; drvList++)
							{
								if (parameters.hostPropertyList[i].Printer_DriverParam[driverIndex].DriverName == supportedDrep[drvList].DriverName)
								{
									parameters.hostPropertyList[i].Printer_DriverParam[driverIndex].INF_Driver_Version32bit = supportedDrep[drvList].Version;
								}
							}
						}
						// Every reported driver gets a node, ticked or not; BackgroundThread ticks
						// the ones already recorded.
						for (int drvList = 0; drvList < supportedDrep.Count; drvList++)
						{
							TreeNode child = new TreeNode(supportedDrep[drvList].DriverName);
							root.Nodes.Add(child);
						}
					}
				}
				// With no host left, the step shows the error and closes its parent form.
				if (parameters.hostPropertyList.Count == 0)
				{
					
						if (parameters.SourceType == SourceType.DeviceView)
						{
							Form parent = (BaseDeviceViewUpgrade)this.ParentForm;
							parent.Enabled = false;



							MessageBox.Show(parent, Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.GetLocalized("no_printers_for_some_host1"), Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							parent.Close();
						}
						if (parameters.SourceType == SourceType.HostView)
						{
							Form parent = (BaseHostUpgradeDlg)this.ParentForm;
							parent.Enabled = false;
							MessageBox.Show(parent, Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.GetLocalized("no_printers_for_some_host1"), Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);

							parent.Close();

						}
						
					
					return;
				}

				if(Authorisation)
				{
						MessageBox.Show(Fenvevo.Device.Applications.CommonDeviceProperties.LocalizeManager.GetLocalized("no_printers_for_some_host"), Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

			}
			catch (Exception ex)
			{
				// Failures here are only logged; the tree may be left partly built.
				logger.Debug("HM printerupgrade from host view selected list exception thrown"+ex.Message);
			}
		}

		/// <summary>
		/// Routine that LoadingWindow runs; it must set progress.Result and call CloseProgress on
		/// every path, so the Load handler can read the result. A NullReferenceException from any
		/// host aborts with the initialization-failure code.
		/// </summary>
		public void HostAuthorizationProcess(IProgressSender progress)
		{
			Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			int count = 0;
			for (int hostindex = 0; hostindex < parameters.HostPropertyList.Count; hostindex++)
			{
				try
				{

					bool Authorize_host = puc.IsHostAuthorized(parameters.HostPropertyList[hostindex].HostName);
					if (Authorize_host == false)
					{
						authcount.Add(parameters.HostPropertyList[hostindex].HostName);
						logger.Debug("HM printerupgrade from host view host not authorized"+parameters.HostPropertyList[hostindex].HostName);
					}

				}
				catch (NullReferenceException)
				{
					progress.Result = AUTH_RESULT_INITIALIZATION_FAILURE;
					progress.CloseProgress();
					return;
				}
				
			}
			if (authcount.Count != 0)
			{
				string hosts = "";
				for (int a = 0; a < authcount.Count; a++)
				{
					hosts = hosts + " " + authcount[a];
				}
				// Example: two hosts with one refused gives count 1 of 2, so the result is SOME;
				// both refused gives ALL.
				if (authcount.Count == parameters.HostPropertyList.Count)
				{

					
					this.BeginInvoke(new ShowLabel(HideLoading));
					progress.Result = AUTH_RESULT_HOST_NO_ACCESS_ALL;
					progress.CloseProgress();
					return;
				}
				else
				{
					this.BeginInvoke(new ShowLabel(HideLoading));
					progress.Result = AUTH_RESULT_HOST_NO_ACCESS_SOME;
					progress.CloseProgress();
					return;
				}
					

			}
			// Every host authorized.
			progress.Result = AUTH_RESULT_NO_ERROR;
			progress.CloseProgress();
			return;
		}
		/// <summary>
		/// The body is queued with BeginInvoke, so it runs after Load returns. The label hide at
		/// the end of this method therefore happens before the queued body shows it.
		/// </summary>
		private void SelectRemotePrinterDriver_Load(object sender, EventArgs e)
		{
			try
			{
				this.BeginInvoke((MethodInvoker)
				delegate
				{
					lbMsg.Visible = true;
					lbMsg.Invoke(new ShowLabel(ShowLoading));
				treeView_upgrade.CheckBoxes = true;
				// The host list is built here only for a new host-view session: an empty list
				// outside the device view.
				if (parameters.HostPropertyList.Count == 0 && parameters.SourceType != SourceType.DeviceView)
				{
					parameters.SourceType = SourceType.HostView;
					List<HostValue> lsthost_0 = new List<HostValue>();
					lsthost_0 = HostInfoManager.Instance.GetSelectedHosts();
					List<string> authorisation = new List<string>();
					for (int a = 0; a < lsthost_0.Count; a++)
					{

						parameters.HostPropertyList.Add(new HostProperties(lsthost_0[a].HostName));
						// Bit_Type is set true for StringResources.thirtytwo and false for
						// sixtyfour. Any other value leaves it as HostProperties sets it.
						if (lsthost_0[a].BitType == StringResources.thirtytwo)
							parameters.HostPropertyList[a].Bit_Type = true;
						if (lsthost_0[a].BitType == StringResources.sixtyfour)
							parameters.HostPropertyList[a].Bit_Type = false;
					}
					LoadingWindow DetailsTransfer = new LoadingWindow();
					try
					{
						DetailsTransfer.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
						DetailsTransfer.SetHeaderText(StringResources.wait_while_host_authorizing);

						DetailsTransfer.EnanleCancel = false;
						// The dialog is modal and the parent is disabled, so nothing else proceeds
						// until authorization finishes.
						DetailsTransfer.ProcessDelegate = new ProgressRoutineDelegate(HostAuthorizationProcess);
															
						DetailsTransfer.SetProgressType(ProgressBarStyle.Marquee);
						string MsColumns = "MsProgressColumns";
						// The string has no ';', so this passes a one-element column array.
						DetailsTransfer.SetColumns(MsColumns.Split(';'));
						Form parent = (BaseHostUpgradeDlg)this.ParentForm;
						parent.Enabled = false;
						DetailsTransfer.ShowDialog();
						parent.Enabled = true;
						// A null Result means the routine never reported a code, which is handled
						// as an error that closes the wizard.
						if (DetailsTransfer.Result == null)
						{
							ShowErrorMessage();
							Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
							Refresh.Close();
							return;


						}
						if (DetailsTransfer.Result != null && (int)DetailsTransfer.Result == AUTH_RESULT_HOST_NO_ACCESS_SOME)
						{
							parent.Enabled = false;
							MessageBox.Show(LocalizeManager.GetLocalized("acess_denied"), Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
							Refresh.Close();
							return;
						}
						// When every host is refused, the parent closes first and the message box
						// appears without an owner.
						if (DetailsTransfer.Result != null && (int)DetailsTransfer.Result == AUTH_RESULT_HOST_NO_ACCESS_ALL)
						{
							parent.Enabled = false;
							Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
							Refresh.Close();
							MessageBox.Show(StringResources.access_denied_to_all, Fenvevo.Core.Workbench.WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;

						}
						// Initialization failure closes the wizard silently.
						if (DetailsTransfer.Result != null && (int)DetailsTransfer.Result == AUTH_RESULT_INITIALIZATION_FAILURE)
						{
							Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
							Refresh.Close();

							return;

						}
						if (DetailsTransfer.Result != null && (int)DetailsTransfer.Result == AUTH_RESULT_NO_ERROR)
						{
							DetailsTransfer.CloseProgress();

						}
					}
					catch (NullReferenceException)
					{
						this.BeginInvoke(new ShowLabel(HideLoading));
						DetailsTransfer.CloseProgress();
						Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
						Refresh.Close();

						return;
					}
				}
				lbMsg.Visible = true;
				try
				{
					// The tree is filled from a separate thread, which marshals its UI work back
					// with Invoke.
					Thread newthread  =new Thread(new ThreadStart(BackgroundThread));
					newthread.Start();
				}
				catch (NullReferenceException)
				{
					ShowNotSupportedErrorMessage();
					Form Refresh = (BaseHostUpgradeDlg)this.ParentForm;
					Refresh.Close();

				}
				catch (Exception)
				{
					
				
				}
				} );
				lbMsg.Visible = false;
			}
			catch (Exception ex)
			{
				logger.Debug("HM printerupgrade from host view host exception from load"+ex.Message);
			}
		}


		/// <summary>
		/// Runs on the thread started in the Load handler. It invokes DisplayTree synchronously,
		/// then ticks recorded drivers and fully ticked hosts on the UI thread.
		/// </summary>
		public void BackgroundThread()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ShowLabel(ShowLoading));
			}
			try
			{
				// Invoke blocks until the tree is built, so the ticking below sees the final
				// nodes.
				this.Invoke(new InvokeProgressDelegate(DisplayTree));
				this.Invoke((MethodInvoker)delegate
				{
				// Roots and HostPropertyList are matched by index. This works because DisplayTree
				// adds roots in list order and removes the entries it skips. Setting Checked here
				// raises AfterCheck with an Unknown action, so drivercount is not changed.
				for (int host = 0; host < treeView_upgrade.Nodes.Count; host++)
				{
					if (treeView_upgrade.Nodes[host].Text == parameters.HostPropertyList[host].HostName)
					{
						for (int printers = 0; printers < treeView_upgrade.Nodes[host].Nodes.Count; printers++)
						{
							for (int printerDrivers = 0; printerDrivers < parameters.HostPropertyList[host].Printer_DriverParam.Count; printerDrivers++)
							{
								if (treeView_upgrade.Nodes[host].Nodes[printers].Text == parameters.HostPropertyList[host].Printer_DriverParam[printerDrivers].DriverName)
								{
									treeView_upgrade.Nodes[host].Nodes[printers].Checked = true;
								}
							}
						}
					}
				}
				// A host is ticked only when all its driver nodes are ticked.
				for (int host = 0; host < treeView_upgrade.Nodes.Count; host++)
				{
					bool flag = true;
					for (int printers = 0; printers < treeView_upgrade.Nodes[host].Nodes.Count; printers++)
					{
						if (treeView_upgrade.Nodes[host].Nodes[printers].Checked == false)
						{
							flag = false;
						}
					}
					if (flag)
					{
						treeView_upgrade.Nodes[host].Checked = true;
					}
				}
				for (int indshot = 0; indshot < parameters.HostPropertyList.Count; indshot++)
				{
					if (parameters.HostPropertyList[indshot].Printer_DriverParam.Count > 0)
					{
					}
					if (parameters.HostPropertyList[indshot].AddlDriverParam.Count > 0)
					{
					}
				}
				treeView_upgrade.ExpandAll();
				});
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new ShowLabel(HideLoading));
				}

			}
			catch (Exception)
			{
				if (this.IsHandleCreated)
				{
					this.BeginInvoke(new ShowLabel(HideLoading));
				}
			}

		}

		/// <summary>
		/// Reacts only to mouse and keyboard changes. The Checked changes it makes itself raise
		/// AfterCheck with an Unknown action and are ignored, so there is no recursion.
		/// </summary>
		private void treeView_upgrade_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
			{
				System.Windows.Forms.Control.ControlCollection ctrlControlCollection = this.ParentForm.Controls;
				// Level 1 is a driver node. Ticking it adds one plus one for each unticked node
				// below it, then ticks those nodes.
				if (e.Node.Level == 1)
				{
					if (e.Node.Checked == true)
					{
						drivercount++;
						ctrlControlCollection["buttonNext"].Enabled = true;
						foreach (TreeNode tnChild in e.Node.Nodes)
						{
							if (!tnChild.Checked)
								drivercount++;

							tnChild.Checked = e.Node.Checked;
						}
					}
					else
					{
						// Unticking recomputes the count from the tree with CountCheckedDrivers
						// rather than trusting the decrements. Next is disabled at zero.
						if (e.Node.Checked == false)
						{
							drivercount--;
							foreach (TreeNode tnChild in e.Node.Nodes)
							{
								if (tnChild.Checked)
									drivercount--;
								tnChild.Checked = e.Node.Checked;


							}
							drivercount = CountCheckedDrivers();
							if (drivercount <= 0)
								ctrlControlCollection["buttonNext"].Enabled = false;
						}
					}
					// The host node simply mirrors the driver just changed, ticked or unticked.
					e.Node.Parent.Checked = e.Node.Checked;

				}
				else
				{
					// A host node, or a node below a driver, pushes its state to its children.
					// Example: a host with three drivers, one already ticked, gets ticked and the
					// count rises by 2.
					foreach (TreeNode tnChild in e.Node.Nodes)
					{
						if (tnChild.Checked && !e.Node.Checked)
						{
							drivercount--;
						}
						else if (!tnChild.Checked && e.Node.Checked)
						{
							drivercount++;
						}

						tnChild.Checked = e.Node.Checked;
					}
					if (drivercount <= 0)
						ctrlControlCollection["buttonNext"].Enabled = false;
					else
						ctrlControlCollection["buttonNext"].Enabled = true;
				}
			}
		}
		/// <summary>
		/// Next stays disabled while the loading label is shown and is re-enabled whenever it
		/// hides, whatever the tick count.
		/// </summary>
		private void lbMsg_VisibleChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Control.ControlCollection ctrlControlCollection = this.ParentForm.Controls;
			if (lbMsg.Visible)
				ctrlControlCollection["buttonNext"].Enabled = false;
			else
				ctrlControlCollection["buttonNext"].Enabled = true;
		}
		/// <summary>
		/// Counts ticked nodes at the driver level and one level below. Host nodes are not counted.
		/// </summary>
		private int CountCheckedDrivers()
		{
			int count = 0;
			foreach (TreeNode hostNode in treeView_upgrade.Nodes)
			{
				foreach (TreeNode driverNode in hostNode.Nodes)
				{
					if (driverNode.Checked)
						count++;
					foreach (TreeNode child in driverNode.Nodes)
					{
						if (child.Checked)
							count++;
					}
				}
			}
			return count;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: adds the tree and label to the centre panel and the progress control to
		/// the top panel. It wires AfterCheck, the label's VisibleChanged and Load, which drive the
		/// step's behaviour.
		/// </summary>
		private void InitializeComponent()
		{
			
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRemotePrinterDriver));
			this.treeView_upgrade = new System.Windows.Forms.TreeView();
			this.progress = new Fenvevo.Device.Applications.CommonDeviceProperties.SimpleProgress();
			this.lbMsg = new System.Windows.Forms.Label();
			this.panelBaseTop.SuspendLayout();
			this.panelBaseCenter.SuspendLayout();
			this.SuspendLayout();
			this.panelBaseTop.Controls.Add(this.progress);
			this.panelBaseTop.Controls.SetChildIndex(this.labelBaseTopCaption, 0);
			this.panelBaseTop.Controls.SetChildIndex(this.labelBaseTopDescription, 0);
			this.panelBaseTop.Controls.SetChildIndex(this.progress, 0);
			resources.ApplyResources(this.labelBaseTopDescription, "labelBaseTopDescription");
			resources.ApplyResources(this.labelBaseTopCaption, "labelBaseTopCaption");
			this.panelBaseCenter.Controls.Add(this.lbMsg);
			this.panelBaseCenter.Controls.Add(this.treeView_upgrade);
			this.panelBaseCenter.Controls.SetChildIndex(this.labelBasePanelDescription, 0);
			this.panelBaseCenter.Controls.SetChildIndex(this.treeView_upgrade, 0);
			this.panelBaseCenter.Controls.SetChildIndex(this.lbMsg, 0);
			resources.ApplyResources(this.labelBasePanelDescription, "labelBasePanelDescription");
			resources.ApplyResources(this.treeView_upgrade, "treeView_upgrade");
			this.treeView_upgrade.Name = "treeView_upgrade";
			this.treeView_upgrade.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_upgrade_AfterCheck);
			this.progress.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.progress, "progress");
			this.progress.Name = "progress";
			resources.ApplyResources(this.lbMsg, "lbMsg");
			this.lbMsg.BackColor = System.Drawing.SystemColors.Control;
			this.lbMsg.Name = "lbMsg";
			this.lbMsg.VisibleChanged += new System.EventHandler(this.lbMsg_VisibleChanged);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "SelectRemotePrinterDriver";
			Load += new System.EventHandler(SelectRemotePrinterDriver_Load);
			this.panelBaseTop.ResumeLayout(false);
			this.panelBaseCenter.ResumeLayout(false);
			this.panelBaseCenter.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
