/*
 * Coordinates the host, driver and queue views with the shared HostDataManager model and the
 * PollingManager. Views register through the HostView, DriverView and QueueView properties. When a
 * polling response arrives, the current selections are saved and the model is updated. Update
 * events then run refresh callbacks on the workbench UI thread, which put the saved selections
 * back. Refreshing hosts opens one polling session per call and uses credentials from an
 * upper-cased per-host table, with a domain-wide login as the fallback. The wait for polling to
 * finish happens either on the calling thread or on a BackgroundWorker while a progress dialog is
 * shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using log4net;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;
using Fenvevo.Host.Services.HostPolling;
using Fenvevo.Host.Applications.HostInfo.Gui;

namespace Fenvevo.Host.Applications.HostInfo
{
    public class HostInfoManager
    {               
        public const string FEATURE_HOST = "Host";

        /// <summary>
        /// Instance creates this on first access. The constructor subscribes to events, so each
        /// additional instance would register another full set of handlers.
        /// </summary>
        private static HostInfoManager instance;
        private HostLoginInfo domainLoginInfo;
        /// <summary>
        /// Keys are upper-cased host names. Every accessor upper-cases its key, so "web01" and
        /// "WEB01" share one entry.
        /// </summary>
        private Hashtable hostLoginTable;
        private ExportHost exportHost;
        private HostManagerView hostMgrView;
        private DriverManagerView driverMgrView;
        private QueueManagerView queueMgrView;
        private BackgroundWorker refreshWorker;
        private RefreshProgressDialog dlgProgress;
        /// <summary>
        /// UpdateHostCallback passes this value to RefreshHostData on every host update event.
        /// </summary>
        private string advancedSearchCriteria = string.Empty;

        /// <summary>
        /// These snapshots are taken in HandlePollingResponse and reapplied by the matching Update
        /// callbacks. Each stays null until a response arrives while its view is registered.
        /// </summary>
        private List<string> selectedQueueIds = null;
        private List<string> selectedHostIds = null;
        private List<string> selectedDriverIds = null;

        ILog logger = LogManager.GetLogger("fenvevo.log");
        public static HostInfoManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new HostInfoManager();

                return instance;
            }
        } 

       public HostInfoManager()
        {
            hostLoginTable = new Hashtable();
            exportHost = new ExportHost();
            // Polling is shut down when the application exits.
            Application.ApplicationExit += new EventHandler(OnApplicationExit);
            IEventManager events = EventManagerFactory.GetEventManager();
            events.AddHandler("HOST_POLLING_RESPONSE", HandlePollingResponse);
            events.AddHandler(HostDataManager.EVENT_HOST_UPDATE_HOST, HandleUpdateHost);
            events.AddHandler(HostDataManager.EVENT_HOST_UPDATE_DRIVER, HandleUpdateDriver);
            events.AddHandler(HostDataManager.EVENT_HOST_UPDATE_QUEUE, HandleUpdateQueue);
        }

       public HostManagerView HostView
       {
           get { return hostMgrView; }
           set { hostMgrView = value; }
       }

       public DriverManagerView DriverView
       {
           get { return driverMgrView; }
           set { driverMgrView = value; }
       }

       public QueueManagerView QueueView
       {
           get { return queueMgrView; }
           set { queueMgrView = value; }
       }

       public ExportHost ExportHost
       {
           get { return exportHost; }
       }

       public string AdvancedSearchCriteria
       {
           get { return advancedSearchCriteria; }
           set { advancedSearchCriteria = value; }
       }

 
       /// <summary>
       /// Selections are captured before SetHost replaces the model data, because refreshing the
       /// views loses the current selection. Each list is only overwritten when its view is
       /// registered, otherwise the older snapshot stays.
       /// </summary>
       public void HandlePollingResponse(object sender, GlobalEventArgs args)
        {           
            // store selected items
            if (this.HostView != null)
            {
                this.selectedHostIds = this.HostView.SelectedItemIds;
            }

            if (this.DriverView != null)
            {
                this.selectedDriverIds = this.DriverView.SelectedItemIds;
            }

            if (this.QueueView != null)
            {
                this.selectedQueueIds = this.QueueView.SelectedItemIds;
            }

            // retrieve returned values
            HostValue host = args["host"] as HostValue;
            // The as casts yield null when a key is missing or holds another type. Those nulls are
            // passed to SetHost unchanged.
            List<DriverValue> drivers = args["driver-list"] as List<DriverValue>;
            List<QueueValue> queues = args["queue-list"] as List<QueueValue>;
            // refresh data model
            HostDataManager.Instance.SetHost(host, drivers, queues);
        }

       public void HandleUpdateDriver(object sender, GlobalEventArgs args)
       {
           // Invoke runs the callback on the workbench UI thread and blocks this handler until the
           // callback finishes, since the callback touches view controls.
           WorkbenchForm.Instance.Invoke(new updateViewDelegate(this.UpdateDriverCallback));
       }

       public delegate void updateViewDelegate();
      
       public void UpdateDriverCallback()
       {
           HostDataManager.Instance.RefreshDriverData();
           // A selection is only restored when it holds 1 to 19 ids. For example, 5 selected
           // drivers are reselected, but 25 are not, and the view keeps whatever selection the
           // refresh left.
           if (this.DriverView != null && this.selectedDriverIds != null && this.selectedDriverIds.Count > 0 &&this.selectedDriverIds.Count<20)
           {
               this.DriverView.SetSelectedItems(this.selectedDriverIds);
           }
           // Runs even when the restore was skipped, as long as a driver view is set.
           if (this.DriverView != null)
           {
               this.DriverView.ShowSelectionString();
           }
       }


       public void HandleUpdateHost(object sender, GlobalEventArgs args)
       {
           // The search criteria are read at this moment and handed to the callback as its
           // argument.
           WorkbenchForm.Instance.Invoke(new updateHostViewDelegate(this.UpdateHostCallback), this.AdvancedSearchCriteria);
       }

       public delegate void updateHostViewDelegate(string s);

       public void UpdateHostCallback(string s)
       {
           // Host data is reloaded through the advanced search criteria before the selection is
           // restored, with the same 1 to 19 limit as drivers.
           HostDataManager.Instance.RefreshHostData(s);

           if (this.HostView != null && this.selectedHostIds != null && this.selectedHostIds.Count > 0 && this.selectedHostIds.Count < 20)
           {
               this.HostView.SetSelectedItems(this.selectedHostIds);
           }
           if (this.HostView != null)
           {
               this.HostView.ShowSelectionString();
           }
       }


       public void HandleUpdateQueue(object sender, GlobalEventArgs args)
       {
           WorkbenchForm.Instance.Invoke(new updateViewDelegate(this.UpdateQueueCallback));
       }

       public void UpdateQueueCallback()
       {
           // Queues follow the same refresh-then-restore sequence as drivers.
           HostDataManager.Instance.RefreshQueueData();
           if (this.QueueView != null && this.selectedQueueIds != null && this.selectedQueueIds.Count > 0 && this.selectedQueueIds.Count < 20)
           {
               this.QueueView.SetSelectedItems(this.selectedQueueIds);
           }
           if (this.QueueView != null)
           {
               this.QueueView.ShowSelectionString();
           }
       }


        public void DeleteSelectedHosts()
        {
            try
            {
                // Each host is deleted from the model and its stored login is dropped. An
                // exception ends the loop and is only logged, so hosts handled earlier stay
                // deleted.
                List<HostValue> list = this.GetSelectedHosts();
                foreach (HostValue hostInfo in list)
                {
                    HostDataManager.Instance.DeleteHost(hostInfo);
                    this.RemoveHostLogin(hostInfo.HostName);
                }
            }
            catch (Exception ex)
            {
                logger.Error("HostInfoManager.DeleteSelectedHosts() Exception catch: ", ex);
            }
        }

        public DataView GetExcludedHostViewData()
        {
            return HostDataManager.Instance.HostDataSource.GetExcludedHostViewData();
        }

        public DataTable GetHostViewData()
        {
	        return HostDataManager.Instance.HostDataSource.GetHostViewData();
        }

        public DataTable GetDriverViewData()
        {
            return HostDataManager.Instance.HostDataSource.GetDriverViewData() ;
        }

        public DataTable GetQueueViewData()
        {
            return HostDataManager.Instance.HostDataSource.GetQueueViewData();
        }

        public List<HostValue> GetSelectedHosts()
        {
            List<HostValue> tmp = new List<HostValue>();
            if (this.HostView != null)
            {
                // Selected ids are used directly as host ids. Ids with no matching host are
                // skipped, so the result can be shorter than the selection.
                foreach (string hostName in this.HostView.SelectedItemIds)
                {
                    HostValue hostInfo = HostDataManager.Instance.GetHostById(hostName);
                    if (hostInfo != null)
                    {
                        tmp.Add(hostInfo);
                    }
                }
            }
            return tmp;
        }

        public List<HostValue> GetAllHosts()
        {
            return HostDataManager.Instance.GetAllHosts();            
        }

        public List<DriverValue> GetAllDrivers()
        {
            return HostDataManager.Instance.GetAllDrivers();
        }

        public List<QueueValue> GetAllQueues()
        {
            return HostDataManager.Instance.GetAllQueues();
        }

        public List<DriverValue> GetSelectedDrivers()
        {
            List<DriverValue> tmp = new List<DriverValue>();
            if (this.DriverView != null)
            {
                char[] separator = new char[] { ',' };
                // Each selected id is split on commas into host and driver parts. Ids that match
                // no driver are left out.
                foreach (string driverId in this.DriverView.SelectedItemIds)
                {
                    string[] key = driverId.Split(separator); // key[0]=host; key[1]=driver
                    
                    DriverValue driverInfo = HostDataManager.Instance.GetDriverById(key[0],key[1]);
                    if (driverInfo != null)
                    {
                        tmp.Add(driverInfo);
                    }
                }
            }
            return tmp;
        }

        public List<QueueValue> GetSelectedQueues()
        {
            List<QueueValue> tmp = new List<QueueValue>();
            if (this.QueueView != null)
            {
                char[] separator = new char[] { ',' };
                // Queue ids use the same comma-separated host,queue form as driver ids.
                foreach (string queueId in this.QueueView.SelectedItemIds)
                {
                    string[] key = queueId.Split(separator); // key[0]=host; key[1]=queue
                    QueueValue queueInfo = HostDataManager.Instance.GetQueueById(key[0], key[1]);
                    if (queueInfo != null)
                    {
                        tmp.Add(queueInfo);
                    }
                }
            }
            return tmp;
        }

        public HostLoginInfo GetHostLoginInfo(string hostName)
        {
            return GetHostLoginInfo(hostName, true);     
        }

        /// <summary>
        /// Lookup order is the host's own entry first, then the domain login, then, when allowed,
        /// the login dialog. The value returned after the dialog is whatever domainLoginInfo holds
        /// once it closes, which may still be null.
        /// </summary>
        public HostLoginInfo GetHostLoginInfo(string hostName, bool showDialog)
        {
            // A host stored with a null login still counts as present, so null is returned without
            // falling back to the domain login.
            if (hostLoginTable.ContainsKey(hostName.ToUpper()))
            {
                return hostLoginTable[hostName.ToUpper()] as HostLoginInfo;
            }
            else if (domainLoginInfo != null)
            {
                return domainLoginInfo;
            }
            else
            {
                // RefreshHosts passes false here so polling, which may run on a worker thread,
                // never opens a dialog.
                if (showDialog)
                {
                    DomainAdminLoginDialog dialog = new DomainAdminLoginDialog();
                    dialog.ShowDialog(WorkbenchForm.Instance);
                    dialog.Dispose();
                }
                return domainLoginInfo;
            }
        }

        public HostLoginInfo GetDomainLoginInfo()
        {
            return GetDomainLoginInfo(true);
        }

        /// <summary>
        /// Same dialog fallback as GetHostLoginInfo, but without consulting the per-host table.
        /// </summary>
        public HostLoginInfo GetDomainLoginInfo(bool showDialog)
        {
            if (domainLoginInfo != null)
            {
                return domainLoginInfo;
            }
            else
            {
                if (showDialog)
                {
                    DomainAdminLoginDialog dialog = new DomainAdminLoginDialog();
                    dialog.ShowDialog(WorkbenchForm.Instance);
                    dialog.Dispose();
                }
                return domainLoginInfo;
            }
        }

        public HostLoginInfo DomainLogin
        {
            get
            {
                return domainLoginInfo;
            }

            set
            {
                domainLoginInfo = value;
            }
        }

        /// <summary>
        /// There is no domain fallback here. A missing key gives null through the Hashtable
        /// indexer.
        /// </summary>
        public HostLoginInfo FindHostLogin(string hostName)
        {
            return hostLoginTable[hostName.ToUpper()] as HostLoginInfo;
        }

        public void SetHostLogin(string hostName, HostLoginInfo loginInfo)
        {
            hostLoginTable[hostName.ToUpper()] = loginInfo;
        }

        public void RemoveHostLogin(string hostName)
        {
            if (hostLoginTable.ContainsKey(hostName.ToUpper()))
                hostLoginTable.Remove(hostName.ToUpper());
        }

        /// <summary>
        /// Each call builds a new worker and overwrites the previous reference. The worker starts
        /// before the dialog is shown, and any dialog left from an earlier refresh is closed first.
        /// </summary>
        public void RefreshHostsWithProgress(List<string> hostNames)
        {
            this.refreshWorker = new BackgroundWorker();
            this.refreshWorker.WorkerReportsProgress = true;
            this.refreshWorker.WorkerSupportsCancellation = true;
            this.refreshWorker.DoWork += new DoWorkEventHandler(refreshWorker_DoWork);
            this.refreshWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(refreshWorker_RunWorkerCompleted);
            this.refreshWorker.ProgressChanged += new ProgressChangedEventHandler(refreshWorker_ProgressChanged);

            try
            {
                refreshWorker.RunWorkerAsync(hostNames);

                if (this.dlgProgress != null)
                {
                    this.dlgProgress.Close();
                    this.dlgProgress.Dispose();
                    this.dlgProgress = null;
                }

                dlgProgress = new RefreshProgressDialog();
                dlgProgress.Show(WorkbenchForm.Instance);

            }
            catch (Exception ex)
            {
                this.logger.Warn("HostManager refresh failed... ", ex);
            }
        }

        /// <summary>
        /// This blocks the calling thread for the whole wait, including while polling runs.
        /// </summary>
        public void RefreshHostsWithoutProgress(List<string> hostNames)
        {
            try
            {
                string session = this.RefreshHosts(hostNames);

                // wait until session is complete               
                long timeout = 0;

                System.Threading.Thread.Sleep(2000);
                while (PollingManager.Instance.HasOngoingPolling(session))
                {
                    System.Threading.Thread.Sleep(1000);
                    timeout += 1000;
                    // The first check comes after 2 s, then checks repeat every 1 s. After 600
                    // checks the counter is exactly 600000, which is not greater, so the loop only
                    // stops on the 601st. The worst case is roughly 2 + 601 = 603 seconds of
                    // sleeping.
                    if (timeout > 600000) //10 minutes
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                this.logger.Warn("HostInfoManager failed to refresh hosts... ", ex);
            }
        }
       

        /// <summary>
        /// This is the same bounded wait, run on the worker thread. Exceptions are caught here, so
        /// RunWorkerCompleted still fires and closes the dialog.
        /// </summary>
        private void refreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<string> hostNames = e.Argument as List<string>;
                string session = this.RefreshHosts(hostNames);

                // wait until session is complete               
                long timeout = 0;

                System.Threading.Thread.Sleep(2000);
                while (PollingManager.Instance.HasOngoingPolling(session))
                {
                    System.Threading.Thread.Sleep(1000);
                    timeout += 1000;
                    if (timeout > 600000) //10 minutes
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                this.logger.Warn("HostInfoManager failed to refresh hosts... ", ex);
            }
        }

        private void refreshWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
        }

        private void refreshWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the worker was started from the UI thread, this runs there. The Disposing check
            // avoids closing a dialog that is already being torn down.
            if (this.dlgProgress != null &&
                !this.dlgProgress.Disposing)
            {
                this.dlgProgress.Close();
                this.dlgProgress.Dispose();
                this.dlgProgress = null;
            }         
         }
  

        /// <summary>
        /// An empty list returns null without opening a session. Otherwise all hosts share one
        /// session id, and that id is returned even if no host had credentials and nothing was
        /// polled.
        /// </summary>
        public string RefreshHosts(List<string> hostNames)
        {
            if (hostNames.Count > 0)
            {
                string session = PollingManager.Instance.StartPollingSession();

                foreach (string hostName in hostNames)
                {
                    // Hosts with no per-host or domain login are skipped silently.
                    HostLoginInfo loginInfo = this.GetHostLoginInfo(hostName, false);
                    if (loginInfo != null)
                    {
                        PollingParam param = new PollingParam();
                        param.HostNameOrIP = hostName;
                        param.PollingType = PollingType.POLLING_SINGLE_HOST;
                        param.UserName = loginInfo.UserName;
                        param.Password = loginInfo.Password;
                        param.Domain = loginInfo.Domain;
                        param.Session = session;
                        // GetHostById can return null (GetSelectedHosts checks for it). The
                        // previous address is only set when the host is known.
                        HostValue host = HostDataManager.Instance.GetHostById(hostName);
                        if (host != null)
                        {
                            param.PreviousIPaddress = host.IpAddress; // tag the prev ip present on the system
                        }

                        PollingManager.Instance.StartPolling(param);

                    }
                }
                return session;
            }
            return null;
        }

        /// <summary>
        /// This wraps a single name in a list, so it shares RefreshHosts' session and skip rules.
        /// </summary>
        public string RefreshHost(string hostName)
        {
            List<string> hostNames = new List<string>();
            hostNames.Add(hostName);
            return RefreshHosts(hostNames);
        }

        /// <summary>
        /// Failures during shutdown are only logged at debug level, so exit continues.
        /// </summary>
        public void OnApplicationExit(object sender, System.EventArgs e)
        {
            try
            {                
                PollingManager.Instance.Shutdown();
            }
            catch (Exception ex)
            {
                this.logger.DebugFormat("Error occurred while stopping pollings... " + ex, new object[0]);                
            }
        }

    }

}
