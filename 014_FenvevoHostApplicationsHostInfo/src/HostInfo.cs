/*
 * Provides the menu and toolbar commands for host information, the host manager view, and the
 * handler that saves and loads host data with a workspace. The commands read the current selection
 * from the HostInfoManager singleton and keep only hosts that have login info. They then either
 * pass work back to it (refresh, delete, export) or open detail dialogs for each host through the
 * window manager. HostManagerView registers itself with HostInfoManager when it is built and keeps
 * AdvancedSearchCriteria there, so search, quick-view selection and SearchCriteria all share that
 * one value. ExportImportHandler writes and reads the host data source as host-info.xml in a given
 * directory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.HostInfo.Gui;
using Fenvevo.Host.Data.HostInfoData;
using log4net;
using System.Text;

namespace Fenvevo.Host.Applications.HostInfo
{
	/// <summary>
	/// Exports host information.
	/// </summary>
	public class ExportHostsCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			
			dialog.Title = ResourceService.GetString("title_export_hosts");
			// The filter string alternates label and pattern, separated by "|", which gives two
			// entries: XML at index 1 and CSV at index 2, the values the switch below matches.
			dialog.Filter = ResourceService.GetString("xml_file_filter") + "|*.xml|"
				+ ResourceService.GetString("csv_file_filter") + "|*.csv";
			dialog.FilterIndex = 0;
			dialog.RestoreDirectory = true;
			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				try{
					// After the dialog closes, FilterIndex holds the filter the user picked; any
					// value other than 1 or 2 skips both cases and goes straight to the success
					// message.
					switch(dialog.FilterIndex)
					{
						case 1:
							//XML file selected.							
							HostInfoManager.Instance.ExportHost.StartExportHosts(dialog.FileName);							
							break;
						case 2:
							//CSV file selected.							
							HostInfoManager.Instance.ExportHost.StartExportHostsCsv(dialog.FileName);
							break;
					}
					MessageBox.Show( ResourceService.GetString("export_success"),
						Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				catch(Exception ex)
				{
					// An exception from either export lands here, and its message is added on a
					// new line after the localized error text.
					MessageBox.Show( ResourceService.GetString("export_error") + Environment.NewLine + ex.Message,
						Configuration.ProductLabel);
				}
			}
		}		
	} 


	/// <summary>
	/// Exports current host view in XML format.
	/// </summary>
	public class ExportViewCommand : AbstractKMMenuCommand
	{
		
		public override void Run()
		{ 
			// The using block disposes the dialog once the export and the message box have
			// finished.
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = ResourceService.GetString("title_export_view");
				dialog.Filter = ResourceService.GetString("xml_file_filter") + "|*.xml|"
					+ ResourceService.GetString("csv_file_filter") + "|*.csv";
				dialog.FilterIndex = 0;
				dialog.RestoreDirectory = true;
            
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					try{
						// The index maps to formats the same way as in ExportHostsCommand: 1 is
						// XML and 2 is CSV.
						switch(dialog.FilterIndex)
						{
							case 1:
								//XML file selected.
								HostInfoManager.Instance.ExportHost.ExportViewXml(dialog.FileName);
								break;
							case 2:
								//CSV file selected.
								HostInfoManager.Instance.ExportHost.ExportViewCsv(dialog.FileName);
								break;
						}
                    
						MessageBox.Show( ResourceService.GetString("export_success"),
							Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					catch(Exception)
					{
						// The caught exception is not used; the shown text is built only from the
						// localized error string and the chosen file name.
						MessageBox.Show( ResourceService.GetString("export_error") + " The process cannot access the file '" + dialog.FileName + "' because it is being used by another process.",
							Configuration.ProductLabel);
					}
				}
			}
		}
	} 

	/// <summary>
	/// Remove a host from a (Manual)view.
	/// </summary>
	public class RemoveHostFromViewCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{ 			
			// The command acts only when the active manager view is a HostManagerView; for any
			// other view the cast gives null and nothing happens.
			HostManagerView dv = WorkbenchForm.Instance.ActiveManagerView as HostManagerView;
			if(dv != null) dv.RemoveFromView();			
		}
	}

	/// <summary>
	/// Remove a driver from a (Manual)view.
	/// </summary>
	public class RemoveDriverFromViewCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{ 			
			// Does nothing unless the active manager view is a DriverManagerView.
			DriverManagerView dv = WorkbenchForm.Instance.ActiveManagerView as DriverManagerView;
			if(dv != null) dv.RemoveFromView();			
		}
	}

	/// <summary>
	/// Remove a queue from a (Manual)view.
	/// </summary>
	public class RemoveQueueFromViewCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{ 			
			// Does nothing unless the active manager view is a QueueManagerView.
			QueueManagerView dv = WorkbenchForm.Instance.ActiveManagerView as QueueManagerView;
			if(dv != null) dv.RemoveFromView();			
		}
	}

	/// <summary>
	/// Adds a dynamic view to manager view.
	/// </summary>
	public class AddDynamicViewToolCommand : AbstractKMToolCommand
	{
		public override void Run()
		{			
			// This command and the manual-view command differ only in the argument they pass to
			// AddQuickView.
			WorkbenchForm.Instance.AddQuickView(1);
		}
	}
	
	
	/// <summary>
	/// Adds a manual view to manager view
	/// </summary>
	public class AddManualViewToolCommand : AbstractKMToolCommand
	{
		public override void Run()
		{			
			WorkbenchForm.Instance.AddQuickView(2);			
		}
	}

	/// <summary>
	/// Updates currently selected view.
	/// </summary>
	public class UpdateViewToolCommand : AbstractKMToolCommand
	{
		public override void Run()
		{			
			WorkbenchForm.Instance.UpdateQuickView();			
		}
	}

	/// <summary>
	/// Refresh selected host.
	/// </summary>
	public class RefreshHostToolCommand : AbstractKMToolCommand
	{
		
		/// <summary>
		/// Refreshes the selected host.
		/// </summary>
		public override void Run()
		{ 		
			// Only selected hosts with stored login info are collected, and the rest are skipped
			// without notice, so the list can be empty.
			List<string> hosts = new List<string>(0);
			HostLoginInfo login;
			
			foreach(HostValue host in HostInfoManager.Instance.GetSelectedHosts())
			{
				login = HostInfoManager.Instance.GetHostLoginInfo(host.HostName);
						
				if(login != null)
				{
					hosts.Add(host.HostName);
				}
			}
			
			// All qualifying hosts go to a single call, even when the list is empty.
			HostInfoManager.Instance.RefreshHostsWithProgress(hosts);
		}		
	}

	/// <summary>
	/// Deletes selected host.
	/// </summary>
	public class DeleteHostToolCommand : AbstractKMToolCommand
	{		
		public override void Run()
		{
		    // Only a Yes answer deletes; the selection in HostInfoManager decides which hosts go.
		    if(MessageBox.Show( ResourceService.GetString("confirm_delete_host"), 
                Configuration.ProductLabel, MessageBoxButtons.YesNo)==DialogResult.Yes)
			{ 
			    HostInfoManager.Instance.DeleteSelectedHosts();			
			}
			
		}
	}

	/// <summary>
	/// Show driver details window.
	/// </summary>
	public class DriverDetailsToolCommand : AbstractKMToolCommand
	{
		private ILog logger = LogManager.GetLogger("fenvevo.log");
		
		public override void Run()
		{ 
			
			try
			{
				// Each selected host with login info gets at most one dialog, because the key
				// combines the dialog type and the host name, so the same host always yields the
				// same key.
				foreach(HostValue host in HostInfoManager.Instance.GetSelectedHosts())
				{
					
					HostLoginInfo login = HostInfoManager.Instance.GetHostLoginInfo(host.HostName);
				
					if(login != null)
					{
						IWindowManager wm = WindowManager.Instance();
						
						string key = wm.GenerateKey(typeof(DriverInfoDialog), host.HostName);
						
						// A non-null form means this host already has a dialog open, so it is
						// restored if minimized and brought to the front instead of creating a
						// second one.
						Form parent = wm.GetDialogWindow(key);
						
						if(parent != null)
						{ 
							if(parent.WindowState == FormWindowState.Minimized)
							{
								parent.WindowState = FormWindowState.Normal;
							}
							parent.Activate();
						}
						else
						{

							// When the window manager reports the limit for this dialog type, no
							// dialog opens and the host is skipped without a message.
							if(!wm.IsMaximumWindowsOpened(typeof(DriverInfoDialog)))
							{
								// Registering the dialog under its key before showing it lets the
								// lookup above find it the next time the command runs.
								DriverInfoDialog dlg = new DriverInfoDialog(host.HostName, key);
							
								//Add Dialog Window Name and Dialog Window to Dict UID.
								wm.SetDialogWindow(key, dlg);
							
								//Show Dialog.
								wm.CenterFormTo(dlg, WorkbenchForm.Instance);
								// The dialog is modeless, so the loop goes on and one run can open
								// dialogs for several hosts.
								dlg.Show();
							}
						}
					}
				}
			}
			catch( Exception ex ) 
			{
				// An exception ends the loop for any remaining hosts and is only logged at debug
				// level.
				logger.Debug("DriverDetailsCommand.Run() caught exception: ", ex);
				// Exception no handle
			}	
		}
	} 

	/// <summary>
	/// Show queue details window.
	/// </summary>
	public class QueueDetailsToolCommand : AbstractKMToolCommand
	{
		private ILog logger = LogManager.GetLogger("fenvevo.log");
		
		public override void Run()
		{ 
			try
			{
				// Follows the same steps as DriverDetailsToolCommand, keyed on QueueInfoDialog and
				// the host name.
				foreach(HostValue host in HostInfoManager.Instance.GetSelectedHosts())
				{
					
					HostLoginInfo login = HostInfoManager.Instance.GetHostLoginInfo(host.HostName);
				
					if(login != null)
					{
						IWindowManager wm = WindowManager.Instance();
					
						string key = wm.GenerateKey( typeof(QueueInfoDialog), host.HostName );
					
						Form parent = wm.GetDialogWindow(key);
					
						// An existing queue dialog for the host is restored and activated rather
						// than opened again.
						if(parent != null)
						{ 
							if(parent.WindowState == FormWindowState.Minimized)
							{
								parent.WindowState = FormWindowState.Normal;
							}
							parent.Activate();
						}
						else
						{
							// Nothing opens once the window manager's limit for QueueInfoDialog is
							// reached.
							if(!wm.IsMaximumWindowsOpened(typeof(QueueInfoDialog)))
							{							
								QueueInfoDialog dlg = new QueueInfoDialog(host.HostName, key);
								
								//Add Dialog Window Name and Dialog Window to Dict UID.
								wm.SetDialogWindow(key, dlg );
								
								//Show Dialog.
								wm.CenterFormTo(dlg, WorkbenchForm.Instance);
								dlg.Show();	
							}
						}
					}
				}
			}
			catch( Exception ex ) 
			{
				// An exception stops processing of the remaining hosts and is only logged.
				logger.Debug("QueueDetailsCommand.Run() caught exception: ", ex);
				// Exception no handle
			}			
		}
	}

	/// <summary>
	/// Shows help for Host Info
	/// </summary>	
	public class HelpToolCommand : AbstractKMToolCommand
	{		
		public override void Run()
		{
		    // A new Form that is never shown serves as the help window's parent; the topic is
		    // looked up in the workbench's help file.
		    Form f = new Form();
			Help.ShowHelp(f, WorkbenchForm.Instance.HelpFilePath, 
				HelpNavigator.Topic, "76270.html" );
			
		}
	}

	/// <summary>
	/// Refresh selected driver's host.
	/// </summary>
	public class RefreshDriverToolCommand : AbstractKMToolCommand
	{
		public override void Run()
		{ 
			List<String> hosts = new List<String>(0);
			HostLoginInfo login;
			
			// Several selected drivers can share one host, and the Contains check keeps each host
			// name once and skips repeated login lookups; drivers on hosts A, A and B give the
			// list A, B.
			foreach(DriverValue driver in HostInfoManager.Instance.GetSelectedDrivers())
			{
				if(!hosts.Contains(driver.HostName))
				{
					login = HostInfoManager.Instance.GetHostLoginInfo(driver.HostName);
					
					if(login != null)
					{
						hosts.Add(driver.HostName);
					}
				}
			}
			
			HostInfoManager.Instance.RefreshHostsWithProgress(hosts);
		}		
	}

	/// <summary>
	/// Refresh selected queue's host.
	/// </summary>
	public class RefreshQueueToolCommand : AbstractKMToolCommand
	{
		public override void Run()
		{ 
			List<String> hosts = new List<String>(0);
			HostLoginInfo login;
			
			// Queues are collapsed to distinct host names in the same way, so a host is refreshed
			// once however many of its queues are selected.
			foreach(QueueValue queue in HostInfoManager.Instance.GetSelectedQueues())
			{
				
				if(!hosts.Contains(queue.HostName))
				{
					login = HostInfoManager.Instance.GetHostLoginInfo(queue.HostName);
					
					if(login != null)
					{
						hosts.Add(queue.HostName);
					}
				}
			}
			
			HostInfoManager.Instance.RefreshHostsWithProgress(hosts);
		}		
	}

	
	/// <summary>
	/// Manager view that displays a list of hosts.
	/// </summary>
	public class HostManagerView : DefaultHostManagerView
	{		
		internal static ILog logger = LogManager.GetLogger("fenvevo.log");

		#region constructor

		/// <summary>
		/// Building a view replaces whatever view HostInfoManager held, so it works with the most
		/// recently created HostManagerView.
		/// </summary>
		public HostManagerView():base()
		{
		    //attach this view to hostInfoManager
			HostInfoManager.Instance.HostView = this;
		}
		#endregion

		
		#region public functions

		protected override void CreateContentView()
		{
		    // This sets the inherited control field, which Select later uses to show the chosen
		    // quick view.
		    control = new HostViewControl();
		}
		#endregion

		#region overridden functions
		
		//Manual view image
		public override Image ManualViewImage
		{
			get { return Resources.ImageResource.Host; }
		}
		
		//Dynamic view image.
		public override Image DynamicViewImage
		{
			get { return Resources.ImageResource.Dynamic_Host; }
		}

		//Default view image.
		public override Image DefaultViewImage
		{
			get {return Resources.ImageResource.Host;}
		}

		/// <summary>
		/// Search the View for child view using the criteria.
		/// </summary>
		/// <param name="sSearchCriteria">The search criteria.</param>
		public override void Search(String sSearchCriteria)
		{
			// The criteria are stored before the refresh runs, so SearchCriteria returns the new
			// text even if the refresh throws.
			HostInfoManager.Instance.AdvancedSearchCriteria = sSearchCriteria;
			HostDataManager.Instance.RefreshHostData(sSearchCriteria); // an invalid expression throws here, to the search's caller
			// Marking the quick view changed and firing HOST_UPDATE_HOST happen only when the
			// refresh returns normally.
			WorkbenchForm.Instance.SetQuickViewChanged(true);
			EventManagerFactory.GetEventManager().FireAsynchronizedEvent("HOST_UPDATE_HOST", 
				this, new GlobalEventArgs("HOST_UPDATE_HOST"));
		}

		/// <summary>
		/// Returns the search criteria.
		/// </summary>
		public override string SearchCriteria 
		{
			get { return HostInfoManager.Instance.AdvancedSearchCriteria; }
		}

		
		/// <summary>
		/// Select a quick view.
		/// </summary>
		/// <param name="quickViewProperties"></param>
		public override void Select(ICSharpCode.Core.Properties quickViewProperties)
		{
			// The base selection runs first; null properties then clear the criteria, and
			// otherwise the criteria come from the "Criteria" entry.
			base.Select(quickViewProperties);
		    if(quickViewProperties == null)
			{                
				HostInfoManager.Instance.AdvancedSearchCriteria = string.Empty;
			}
			else
			{
				HostInfoManager.Instance.AdvancedSearchCriteria = quickViewProperties["Criteria"];           
			}		    
		
		    // ShowView gets the same properties object, including null, and HOST_UPDATE_HOST
		    // follows so listeners see the updated criteria.
		    control.ShowView(quickViewProperties); 					
			EventManagerFactory.GetEventManager().FireAsynchronizedEvent("HOST_UPDATE_HOST", 
				this, new GlobalEventArgs("HOST_UPDATE_HOST"));
		}

		/// <summary>
		/// Determines whether 'Remove From View' is enabled. 
		/// </summary>
		public override bool IsRemoveFromViewEnabled
		{
			get
			{
				try
				{
					// The evaluator is called with a null caller and a condition with empty
					// properties; if it throws, the exception is logged and the command counts as
					// disabled.
					HostRemoveFromViewConditionEvaluator conditionEvaluator = new HostRemoveFromViewConditionEvaluator();
					return conditionEvaluator.IsValid(null, new ICSharpCode.Core.Condition("Host_RemoveFromView", new ICSharpCode.Core.Properties()));
				}
				catch(Exception ex)
				{
					logger.Debug("HostManagerView.IsRemoveFromViewEnabled", ex);
				}
				return false;
			}
		}
		#endregion	
	}
	
	/// <summary>
	/// Handler for Host (mainly for WSE configurations).
	/// </summary>
	public class ExportImportHandler : IWSImportExport
	{
		public ICSharpCode.Core.Properties GetExportData(string exportDir)
		{
			// The path is built by joining with a backslash, so an exportDir of "exp" gives
			// "exp\host-info.xml"; a trailing separator on exportDir would double it.
			string hostServiceFile = exportDir + @"\host-info.xml";

			//serialize host information service.
			HostDataManager.Instance.HostDataSource.WriteXml(hostServiceFile);

			// AddInData stores only the file name, relative to the directory, and
			// ProcessImportData joins it back onto importDir.
			ICSharpCode.Core.Properties wsData = new ICSharpCode.Core.Properties(); 

			wsData.Set("AddInVersion", "1.0.0.0");
			wsData.Set("Description", "Host Information");
			wsData.Set("AddInDataVersion", "1.0.0.0");
			wsData.Set("AddInData", @"host-info.xml");

			return wsData;
		}

		public void ProcessImportData(ICSharpCode.Core.Properties wsData, string importDir)
		{
			// "host-info.xml" is used when wsData has no AddInData entry.
			string hostService = importDir + @"\" + wsData.Get("AddInData", @"host-info.xml");
			
			// If the file is missing, the import is skipped without notice and the current host
			// data is not read over.
			if(File.Exists(hostService)) HostDataManager.Instance.HostDataSource.ReadXml(hostService);

			
		}
	}
}
