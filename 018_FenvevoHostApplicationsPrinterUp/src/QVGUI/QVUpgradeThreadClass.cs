/*
 * Installs printer drivers on one computer from a PrinterUpgradeParam on a worker thread, then
 * reports each result into a shared TreeView and a shared log writer. PrinterUpgrade walks every
 * driver entry for that computer and installs the 32-bit and/or 64-bit package through
 * PrinterUpgradeController. For each install it finds the matching driver and host nodes under
 * each top-level node and adds a status child node, marshalled to the tree's UI thread. For each
 * driver entry it writes two lines to the StreamWriter under a lock on that writer. CheckThread is
 * raised at most once per run, whether the loop ends normally or by an exception.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Host.HostController;
using System.Diagnostics;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using System.IO;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.QVGUI
{
	/// <summary>
	/// upgradeThreadClass class is to Implement the multi-threading for Printer Driver Upgrade.
	/// </summary>
	class QVUpgradeThreadClass
	{
		#region variables
		/// <summary>
		/// Index into parameters.HostPropertyList that picks the single computer this instance
		/// handles; it is fixed in the constructor.
		/// </summary>
		private int hostpropertyindex;
		private PrinterUpgradeParam parameters;
		/// <summary>
		/// Created for the chosen computer's host name; PrinterUpgrade calls its DriverInstallation
		/// once per architecture that a driver entry has.
		/// </summary>
		PrinterUpgradeController puc;
		ProgressBar upgradeprogressbar;
		/// <summary>
		/// Top-level nodes of the tree. Status nodes go three levels down: top-level node, then the
		/// "name (version)" driver node, then the host node.
		/// </summary>
		TreeNodeCollection rootnode;

		/// <summary>
		/// Signals that this computer's work has finished; PrinterUpgrade raises it after the loop,
		/// or from the catch if it had not yet been raised.
		/// </summary>
		public event EventHandler CheckThread;
		public event EventHandler DisableBackBtn;
		#endregion
		/// <summary>
		/// Log writer that may be shared; writes are made under lock(file) so instances given the
		/// same writer don't interleave their pairs of lines.
		/// </summary>
		StreamWriter file = null;
		/// <summary>
		/// The host name is read through _hostpropertyindex here, so the index must be in range for
		/// param.HostPropertyList.
		/// </summary>
		public QVUpgradeThreadClass(int _hostpropertyindex, PrinterUpgradeParam param, TreeNodeCollection _rootnode, ProgressBar qv_upgradeProgressbar,StreamWriter _file)
		{
			// Constructor
			hostpropertyindex = _hostpropertyindex;
			parameters = param;
			rootnode = _rootnode;
			upgradeprogressbar = qv_upgradeProgressbar;
			puc = new PrinterUpgradeController(parameters.HostPropertyList[hostpropertyindex].HostName);
			file = _file;
		}

		/// <summary>
		/// This checks whether the queue is present in queue list
		/// </summary>
		/// <param name="QueueName"></param>
		/// <returns></returns>
		private int GetQueueNode(string QueueName)
		{
			// Linear scan with CompareTo; it returns the index of the first top-level node whose
			// text matches, or -1 if none does.
			for (int i = 0; i < rootnode.Count; i++)
			{
				if (rootnode[i].Text.CompareTo(QueueName) == 0)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Matches a child of rootnode[index] against the label "DriverName (version)". For
		/// example, "Foo" with version "2.1" must match the text "Foo (2.1)" exactly.
		/// </summary>
		private int GetDriverNode(string DriverName, int index,string version)
		{
			// Any exception, such as an index that is out of range, is swallowed and yields -1,
			// the same result as no match.
			try
			{
				Debug.WriteLine("FENVEVO ---- addl GetDriverNode : " + rootnode[index].Text + "  " + DriverName);
				for (int i = 0; i < rootnode[index].Nodes.Count; i++)
				{
					string drvnode= DriverName + " ("+version+")";
					Debug.WriteLine("FENVEVO --rootnode[index].Nodes[i].Text-- addl GetDriverNode : " + rootnode[index].Nodes[i].Text + "  " + DriverName);
					if (rootnode[index].Nodes[i].Text.CompareTo(drvnode) == 0)
					{
						return i;
					}
				}
			}
			catch (Exception ex)
			{ }
			return -1;
		}
		/// <summary>
		/// Searches the children of the driver node at rootnode[index].Nodes[driverIndex] for a
		/// node whose text equals the host name. On no match or any exception it returns -1.
		/// </summary>
		private int GetHostNode(string HostName, int index, int driverIndex)
		{
			try
			{
				Debug.WriteLine("FENVEVO ---- addl GetDriverNode : " + rootnode[index].Text + "  " + driverIndex);
				for (int i = 0; i < rootnode[index].Nodes[driverIndex].Nodes.Count; i++)
				{
					Debug.WriteLine("FENVEVO ---- addl GetDriverNode : " + rootnode[index].Nodes[driverIndex].Nodes[i].Text + "  " + HostName);
					if (rootnode[index].Nodes[driverIndex].Nodes[i].Text.CompareTo(HostName) == 0)
					{
						return i;
					}
				}
			}
			catch (Exception ex)
			{ }
			return -1;
		}

		#region printer upgradation 
		/// <summary>
		/// This actually triggers the upgradation of driver as well as checking for 32/64 bit as well, and a queue is created 
		/// for that 32 or 64 bit driver
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		public object PrinterUpgrade(object state)
		{
			// Set just before CheckThread is raised, so that an exception thrown by a handler does
			// not cause the catch to raise the event a second time.
			bool reported = false;
			try
			{
				// For each driver entry: install each architecture present, add status nodes
				// wherever the driver and host nodes exist, then log two lines.
				for (int i = 0; i < parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam.Count; i++)
				{
					string associateQueue = "";
					string associateQueue64 = "";
					// A value of -1 means that architecture was not installed. No status node is
					// added for it, and its log line stays an empty string.
					int upgradeError = -1;
					int upgradeError64 = -1;
					if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Is32BitDriverPresent == true)
					{
						upgradeError = puc.DriverInstallation(parameters.HostPropertyList[hostpropertyindex].HostName,
																	   parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName,
																	   parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Inf_Filepath,
																	   StringResources.x_thirtytwo_bit, true);
						Debug.WriteLine("FENVEVO ----  driver queuenode : " + parameters.HostPropertyList[hostpropertyindex].HostName + "-" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName + "---" + upgradeError);

						// The log line starts with a tab, then host\architecture\driver. Each
						// status label added later is appended as a further "\" segment.
						associateQueue = "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" + StringResources.x_thirtytwo_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName;

					}
					if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Is64BitDriverPresent == true)
					{
						upgradeError64 = puc.DriverInstallation(parameters.HostPropertyList[hostpropertyindex].HostName,
																	 parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName,
																	 parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Inf_Filepath64,
																	 StringResources.x_sixtyfour_bit, true);
						Debug.WriteLine("FENVEVO ----  driver queuenode : " + parameters.HostPropertyList[hostpropertyindex].HostName + "-" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName + "---" + upgradeError64);

						associateQueue64 = "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" + StringResources.x_sixtyfour_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName;
					}
					// Every top-level node is checked, so one driver can get status nodes under
					// several top-level nodes, and the log line gains one segment per match.
					for (int driverIndex = 0; driverIndex < rootnode.Count; driverIndex++)
					{
						Debug.WriteLine("FENVEVO ---- addl driver queuenode : " + rootnode[driverIndex].Text);
						int driverNode = GetDriverNode(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].DriverName, driverIndex, parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Driver_Version);
						if (driverNode != -1)
						{
							int hostNode = GetHostNode(parameters.HostPropertyList[hostpropertyindex].HostName, driverIndex, driverNode);
							if (hostNode != -1)
							{
								// Code 0 adds a success node with image index 0, labelled with the
								// old version, "->", and the display version read from the INF
								// file.
								if (upgradeError == 0)
								{
									Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   " + driverNode + "  " + hostNode + "  " + rootnode[driverIndex] + "  " + upgradeError + " " + upgradeError64);
									TreeNode tnode = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_thirtytwo_bit + " (" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Driver_Version + "->" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Inf_Filepath) + ")", 0, 0);
									// Invoke blocks until the UI thread has added the node; the
									// failure branches below use BeginInvoke and do not wait.
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										AddToTreeNode d = new AddToTreeNode(AddSubChildNode);
										rootnode[driverIndex].TreeView.Invoke(d, new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue = associateQueue + "\\" + tnode.Text;


								}
								// This chain is separate from the 0 check, but its last branch
								// excludes 0 and -1. Any other code therefore gets exactly one
								// node: 9999, 18 or 578, and 2 each have their own text, and
								// anything else, e.g. 5, gets the generic failure text.
								if (upgradeError == 9999)
								{
									Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   " + driverNode + "  " + hostNode + "  " + rootnode[driverIndex] + "  " + upgradeError + " " + upgradeError64);
									// Every non-success node uses image index 1.
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_thirtytwo_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });

									}
									associateQueue = associateQueue + "\\" + tnode.Text;
								}
								else if (upgradeError == 18 || upgradeError == 578)
								{
									Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   " + driverNode + "  " + hostNode + "  " + rootnode[driverIndex] + "  " + upgradeError + " " + upgradeError64);
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_thirtytwo_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue = associateQueue + "\\" + tnode.Text;
								}
								else if (upgradeError == 2)
								{
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_thirtytwo_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue = associateQueue + "\\" + tnode.Text;
								}
								else if (upgradeError != -1 && upgradeError != 0)
								{
									Debug.WriteLine("FENVEVO ---- addl driver driverindex hostindex errocode_32 errorcode_64 :   " + driverNode + "  " + hostNode + "  " + rootnode[driverIndex] + "  " + upgradeError + " " + upgradeError64);
									TreeNode tnode = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue = associateQueue + "\\" + tnode.Text;
								}
								// The 64-bit results mirror the 32-bit rules. They use the 64-bit
								// INF path for the version and append to associateQueue64.
								if (upgradeError64 == 0)
								{
									TreeNode tnode = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_sixtyfour_bit + " (" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Driver_Version + "->" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[i].Inf_Filepath64) + ")", 0, 0);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue64 = associateQueue64 + "\\" + tnode.Text;
								}
								if (upgradeError64 == 9999)
								{
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_sixtyfour_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue64 = associateQueue64 + "\\" + tnode.Text;
								}
								else if (upgradeError64 == 18 || upgradeError64 == 578)
								{
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_sixtyfour_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue64 = associateQueue64 + "\\" + tnode.Text;
								}
								else if (upgradeError64 == 2)
								{
									TreeNode tnode = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_sixtyfour_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue64 = associateQueue64 + "\\" + tnode.Text;
								}
								else if (upgradeError64 != -1 && upgradeError64 != 0)
								{
									TreeNode tnode = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit, 1, 1);
									if (rootnode[driverIndex].TreeView.InvokeRequired)
									{
										rootnode[driverIndex].TreeView.BeginInvoke(new AddToTreeNode(AddSubChildNode), new object[] { tnode, driverIndex, driverNode, hostNode });
									}
									associateQueue64 = associateQueue64 + "\\" + tnode.Text;
								}

							}
						}

					}
					// Both lines are written even when empty, so each driver entry always adds
					// exactly two lines. Flush pushes them out before the lock is released.
					lock (file)
					{
						file.WriteLine(associateQueue);
						file.WriteLine(associateQueue64);
						file.Flush();
					}
				}
				// Raised once, after all drivers for this computer are processed; the catch below
				// raises it when an exception ends the loop early.
				if (CheckThread != null)
				{
					reported = true;
					CheckThread(this, EventArgs.Empty);
				}
			}
			catch (Exception e)
			{
				// An exception in the loop skips the remaining driver entries and their log lines.
				// The event is still raised so the caller learns that this computer is done.
				if (!reported && CheckThread != null)
					CheckThread(this, EventArgs.Empty);
			}

			// The result is always null; completion is reported only through CheckThread.
			return null;
		}
		/// <summary>
		/// The three ints are positions: top-level node index, driver node index, host node index.
		/// </summary>
		delegate void AddToTreeNode(TreeNode tnode, int x, int y, int z);
		private void AddSubChildNode(TreeNode tnode, int nc, int snc, int hn)
		{

			// The indices were computed on the worker thread before the call. The tree must keep
			// the same node order until the call runs, or the node lands under the wrong parent or
			// the indexer throws.
			rootnode[nc].Nodes[snc].Nodes[hn].Nodes.Add(tnode);
			// Expands the whole tree so every newly added status node is visible.
			rootnode[nc].TreeView.ExpandAll();

		}
		#endregion
	}
}
