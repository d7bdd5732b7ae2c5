/*
 * Runs the printer driver upgrades for one host on a worker thread and reports each outcome in two
 * places: a shared log writer and a tree view. PrinterUpgrade walks the top-level driver nodes and
 * finds the child node named for the host. For every driver entry whose "name (version)" equals
 * the top-level text, it installs the 32-bit and/or 64-bit package through the controller built in
 * the constructor. Each result code becomes a log fragment and a leaf node, and the leaves are
 * added by marshalling AddSubChildNode onto the tree view's thread. After all top-level nodes are
 * logged, or after an exception, CheckThread is raised at most once.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
	///<summary>
	/// DVUpgradeThreadClass is used to Upgrade the printer driver on digital .
	/// </summary>

	class DVUpgradeThreadClass
	{
		/// <summary>
		/// Selects this instance's entry in parameters.HostPropertyList; every host name and driver
		/// list lookup goes through it.
		/// </summary>
		int hostpropertyindex;
		PrinterUpgradeParam parameters;
		ProgressBar upgradeprogressbar;
		/// <summary>
		/// Top-level nodes carry driver text and their children carry host names; AddSubChildNode
		/// finds nodes in this collection by position.
		/// </summary>
		TreeNodeCollection rootnode;
		/// <summary>
		/// Built once per instance for the selected host, so an out-of-range index throws here in
		/// the constructor rather than in the worker.
		/// </summary>
		PrinterUpgradeController puc;
		/// <summary>
		/// Matches AddSubChildNode's signature so Control.Invoke can run it with a tree leaf and
		/// the two node positions.
		/// </summary>
		delegate void AddToTreeNode(TreeNode tnode, int x, int y);
		// calling a method of the parent form from within the thread procedure.
		StreamWriter file = null;

		/// <summary>
		/// The writer is received rather than opened, so instances given the same writer lock on,
		/// and write to, that one object.
		/// </summary>
		public DVUpgradeThreadClass( int _hostpropertyindex, PrinterUpgradeParam param, TreeNodeCollection _rootnode, ProgressBar dv_upgradeProgressbar, StreamWriter _file)
		{
			hostpropertyindex = _hostpropertyindex;
			parameters = param;
			rootnode = _rootnode;
			upgradeprogressbar = dv_upgradeProgressbar;
			puc = new PrinterUpgradeController(parameters.HostPropertyList[hostpropertyindex].HostName);
			file = _file;
		}


		/// <summary>
		/// Has no arguments beyond the sender, so handlers learn only that this host's run has
		/// ended, not how it went.
		/// </summary>
		public event EventHandler CheckThread;

		///<summary>
		///  Method of printer upgradation in a thread procedure
		///  </summary>
		///  <param name="state"> state object of the thread procedure.</param>
		///  <returns> returns null.</returns>

		public object PrinterUpgrade(object state)
		{
			// Collects the log text for one top-level node; it is reset at the start of each outer
			// iteration.
			String message = "";
			// Set before the normal raise of CheckThread, so if a handler throws there, the catch
			// block does not raise the event a second time.
			bool completed = false;
			try
			{
				for (int i = 0; i < rootnode.Count; i++)
				{
					message = "";

	            	Debug.WriteLine("FENVEVO ---- startedPrinterUpgrade: " + rootnode[i].Text);
					Debug.WriteLine("FENVEVO ---- PrinterUpgrade count: " + rootnode.Count.ToString());
					// Every child whose text equals the host name is processed, so two such
					// children would install the same drivers twice.
					for (int j = 0; j < rootnode[i].Nodes.Count; j++)
					{
						if (rootnode[i].Nodes[j].Text == parameters.HostPropertyList[hostpropertyindex].HostName)
						{
							// Every driver entry matching the node text is installed, not only the
							// first.
							for (int x = 0; x < parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam.Count; x++)
							{
								Debug.WriteLine("FENVEVO ---- PrinterUpgrade second for: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName);
								Debug.WriteLine("FENVEVO ---- PrinterUpgrade count second for loop: " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam.Count.ToString());

								// The node's text is the driver's "name (version)", matched whole, so a
								// driver whose name begins another's is not taken for it.
								if (rootnode[i].Text == parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName + " (" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Driver_Version + ")")
								{
									if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Is32BitDriverPresent)
									{
										Debug.WriteLine("FENVEVO ---- PrinterUpgrade if drivernode condition : " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName + " --------" + parameters.HostPropertyList[hostpropertyindex].HostName + "--------" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath);
										// The 32-bit text is appended to message, as is the 64-bit
										// text below. When both drivers are present,
										// the log line holds both results, 32-bit first, each
										// ending in "\r\n".
										message = message + "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" + StringResources.x_thirtytwo_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName;
										// The result code chooses the branch below: 0 is success,
										// 9999 busy, 18 or 578 the localized failure text, 2 the
										// unsigned text, and any other value the generic failure.
										int retVal = puc.DriverInstallation(parameters.HostPropertyList[hostpropertyindex].HostName, parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName, parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath, StringResources.x_thirtytwo_bit, true);
										Debug.WriteLine("FENVEVO ---- PrinterUpgrade errorcode" + retVal);
										// sucess message
										if (retVal == 0)
										{
											message = message + "\\" + StringResources.driver_upgraded + " " + StringResources.x_thirtytwo_bit + "\r\n";
											
											// Success leaves use image index 0 and show the old
											// and new versions; a Driver_Version of "1.0" with an
											// INF display version of "2.0" gives "... (1.0->2.0)".
											TreeNode tLeaf = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_thirtytwo_bit + " " + "(" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Driver_Version + "->" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath) + ")", 0, 0);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												// Invoke is synchronous, so the worker waits here
												// until the UI thread has added the leaf before
												// starting the next install.
												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										// error message busy state
										else if (retVal == 9999)
										{
											// The log records a generic failure while the tree
											// leaf shows the localized busy text; all failure
											// leaves use image index 1.
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_thirtytwo_bit, 1, 1);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										else if ((retVal == 18) || (retVal == 578))
										{
											// Codes 18 and 578 are treated alike: the log shows
											// the generic failure and the leaf shows a separate
											// localized failure string.
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_thirtytwo_bit, 1, 1);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										else if (retVal == 2)
										{
											message = message + "\\" + LocalizeManager.GetLocalized("new_string_for_unsigned") + "(" + StringResources.x_thirtytwo_bit + ")\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_thirtytwo_bit, 1, 1);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										else
										{
											// Any code not handled above falls here, so new codes
											// still produce a failure line and leaf.
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_thirtytwo_bit, 1, 1);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
									}
									// Checked independently of the 32-bit flag, so a driver with
									// both packages gets two installs and two leaves under the
									// same host node.
									if (parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Is64BitDriverPresent)
									{
										Debug.WriteLine("FENVEVO ---- PrinterUpgrade if drivernode condition 64 bit : " + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName + " --------" + parameters.HostPropertyList[hostpropertyindex].HostName + "--------" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath64);
										// Uses Inf_Filepath64 and the 64-bit label, with the same
										// result codes and branches as the 32-bit install.
										int retVal = puc.DriverInstallation(parameters.HostPropertyList[hostpropertyindex].HostName, parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName, parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath64, StringResources.x_sixtyfour_bit, true);

										message = message + "\t" + parameters.HostPropertyList[hostpropertyindex].HostName + "\\" + StringResources.x_sixtyfour_bit + "\\" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].DriverName;

										if (retVal == 0)
										{
											message = message + "\\" + StringResources.driver_upgraded + " " + StringResources.x_sixtyfour_bit + "\r\n";
											// The new version is read from the 64-bit INF, which
											// may differ from the 32-bit one.
											TreeNode tLeaf = new TreeNode(StringResources.driver_upgraded + " " + StringResources.x_sixtyfour_bit + " " + "(" + parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Driver_Version + "->" + HostController.HostController.Instance.GetInfDisplayVersion(parameters.HostPropertyList[hostpropertyindex].Printer_DriverParam[x].Inf_Filepath64) + ")", 0, 0);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										else if (retVal == 9999)
										{
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("busystatus") + " " + StringResources.x_sixtyfour_bit, 1, 1);
											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}

										}
										else if ((retVal == 18) || (retVal == 578))
										{
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("driver_upgrade_failed1") + " " + StringResources.x_sixtyfour_bit, 1, 1);
											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}

										}
										else if (retVal == 2)
										{
											message = message + "\\" + LocalizeManager.GetLocalized("new_string_for_unsigned") + "(" + StringResources.x_sixtyfour_bit + ")\r\n";
											TreeNode tLeaf = new TreeNode(LocalizeManager.GetLocalized("new_string_for_unsigned") + " " + StringResources.x_sixtyfour_bit, 1, 1);

											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
										else
										{
											message = message + "\\" + StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit + "\r\n";
											TreeNode tLeaf = new TreeNode(StringResources.driver_upgrade_failed + " " + StringResources.x_sixtyfour_bit, 1, 1);
											if (rootnode[i].TreeView.InvokeRequired)
											{
												AddToTreeNode del = new AddToTreeNode(AddSubChildNode);

												rootnode[i].TreeView.Invoke(del, new object[] { tLeaf, i, j });

											}
										}
									}

								}

							}

						}
					}
					// One line is written for every top-level node, even when nothing matched.
					// message is reset for each node, so a node with no match writes an empty line.
					lock (file)
					{
						file.WriteLine(message);
						// Flushing after each line keeps logged results on disk even if a later
						// install ends the thread.
						file.Flush();
					}
				}
				// Raised on the worker thread after every top-level node has been logged, so
				// handlers that touch controls must marshal to the UI thread themselves. It is also
				// raised when an exception ends the loop early.
				completed = true;
				// Not raised when no handler is attached; the run still completes and the log is
				// written.
				if (CheckThread != null)
					CheckThread(this, EventArgs.Empty);
			}
			catch (Exception)
			{
				// Reached only by an exception before completion or from a handler; the completed
				// flag keeps a throwing handler from being called again.
				if (!completed && CheckThread != null)

					CheckThread(this, EventArgs.Empty);
			}
			// The state argument is never read, and the result is always null; callers learn the
			// outcome from the log, the tree and CheckThread.
			return null;
		}
		///<summary>
		/// Adds Treenode in Execution treeview
		///  </summary>
		///  <param name="tnode"> Treenode to be added/</param>
		///  <param name="nc"> noden count</param>
		///  <param name="snc"> subnode count</param>
		private void AddSubChildNode(TreeNode tnode, int nc, int snc)
		{
			// Runs on the tree view's thread through Invoke; nc and snc are the outer and
			// host-node positions found by the worker.
			rootnode[nc].Nodes[snc].Nodes.Add(tnode);
			// Expands the host node so the new result leaf is visible without user action.
			rootnode[nc].Nodes[snc].ExpandAll();

		}
	}
}
