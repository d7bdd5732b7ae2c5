/*
 * Coordinates host discovery for the wizard and for scheduled jobs through one lazily created
 * shared instance. An immediate run goes from StartDiscovery to the BackgroundWorker's DoWork.
 * DoWork calls DiscoverHosts, which finds hosts and starts one host-info poll per host in a new
 * polling session, and then waits for that session to finish. RunWorkerCompleted then closes the
 * progress dialog and reports the outcome. Polling responses arrive as HOST_POLLING_RESPONSE
 * events and mark their session in pollingResponseTable, which the completion step reads.
 * Scheduled runs are only recorded and saved, and the controller also keeps the IP and host-name
 * autocomplete histories as text files beside the assembly.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Fenvevo.Host.Services.HostDiscovery;
using Fenvevo.Host.Applications.HostDiscoveryApp.Gui;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Services.HostPolling;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using System.Drawing;
using Fenvevo.Core.Common.Util;
using log4net;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{

    public class DiscoveryController
    {
        private ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Backing field for Instance; it is created on first access.
        /// </summary>
        private static DiscoveryController instance;

        private System.ComponentModel.BackgroundWorker discoveryWorker;
        private DiscoveryProgressDialog dlgProgress;

        /// <summary>
        /// Holds discovery parameters that carry a Schedule. It is persisted through
        /// SaveScheduledDiscoveries after each change made here.
        /// </summary>
        private ScheduledDiscoveryJobs scheduledDiscoveryJobs;

        /// <summary>
        /// The last wizard created by ShowDiscoveryWizard. It stays set after the wizard closes,
        /// and a non-null value changes the caption of the no-host message.
        /// </summary>
        private DiscoveryWizard wizardDialog = null;

        /// <summary>
        /// Maps a polling session id to true once any HOST_POLLING_RESPONSE for that session has
        /// arrived or StopPolling was called for it. A missing key means no response was recorded.
        /// </summary>
        private Dictionary<string, bool> pollingResponseTable;

        public DiscoveryController()
        {
            scheduledDiscoveryJobs = new ScheduledDiscoveryJobs();
            pollingResponseTable = new Dictionary<string, bool>();

            // Subscribes before any discovery can start, so responses for sessions created later
            // are recorded.
            EventManagerFactory.GetEventManager().AddHandler("HOST_POLLING_RESPONSE", new GlobalEventHandler(this.HandlePollingResponse));

            // Fills the autocomplete collections once per instance. A missing or unreadable file
            // leaves them empty.
            LoadPreviousIPs();
            LoadPreviousHosts();
        }

        public static DiscoveryController Instance
        {
            get
            {
                if (instance == null)
                    instance = new DiscoveryController();
                return instance;
            }
        }

        /// <summary>
        /// Shared by reference with the wizard text boxes as their AutoCompleteCustomSource, so
        /// anything added here shows up in their suggestions at once.
        /// </summary>
        protected readonly AutoCompleteStringCollection previousIPs = new AutoCompleteStringCollection();
        protected readonly AutoCompleteStringCollection previousHosts = new AutoCompleteStringCollection();

        public AutoCompleteStringCollection PreviousIPs
        {
            get
            {
                return previousIPs;
            }
        }

        public AutoCompleteStringCollection PreviousHosts
        {
            get
            {
                return previousHosts;
            }
        }
      
        protected void LoadPreviousIPs()
        {
            try
            {
                // The history file sits next to the executing assembly. Reading stops at the first
                // empty line or at end of file, and lines that fail NetUtil.ValidateIpAddress
                // after trimming are skipped. Any exception, including a missing file, is
                // swallowed.
                String histFile = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName + "\\" + ipHistoryFileName;
                using (FileStream history = new FileStream(histFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(history))
                    {		
                        String line;
                        while ((line = sr.ReadLine()) != null && line.Length > 0)
                        {
                            if(NetUtil.ValidateIpAddress(line.Trim()))
                                previousIPs.Add(line.Trim());
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void SavePreviousIPs()
        {
            try
            {
                String histFile = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName + "\\" + ipHistoryFileName;
                // FileMode.Create truncates the file, so it is rewritten with the whole collection
                // in its current order. Write failures are ignored.
                using (FileStream history = new FileStream(histFile, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(history))
                    {
                        foreach (string ip in previousIPs)
                            sw.WriteLine(ip);
                    }
                }
            }
            catch (Exception)
            { }
        }

        protected void LoadPreviousHosts()
        {
            try
            {
                // Same rules as LoadPreviousIPs, except that a line is kept when
                // NetUtil.ValidateHostName accepts it.
                String histFile = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName + "\\" + hostHistoryFileName;
                using (FileStream history = new FileStream(histFile, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(history))
                    {
                        String line;
                        while ((line = sr.ReadLine()) != null && line.Length > 0)
                        {
                            if (NetUtil.ValidateHostName(line.Trim()))
                                previousHosts.Add(line.Trim());
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        public void SavePreviousHosts()
        {
            try
            {
                String histFile = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName + "\\" + hostHistoryFileName;
                using (FileStream history = new FileStream(histFile, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(history))
                    {
                        foreach (string hostname in previousHosts)
                            sw.WriteLine(hostname);
                    }
                }
            }
            catch (Exception)
            { }
        }

        public ScheduledDiscoveryJobs ScheduledJobs 
        {
            get 
            {
                return scheduledDiscoveryJobs;
            }
        }

        private const string ipHistoryFileName = "ip.history";
        private const string hostHistoryFileName = "host.history";
        /// <summary>
        /// In milliseconds. DoWork adds 1000 after each one-second sleep, so it stops waiting once
        /// the total passes 600000, after about ten minutes.
        /// </summary>
        private const long HostInfoRetrieveTimeOut = 600000;

        public void ShowDiscoveryWizard()
        {
            // Reuses a wizard that is still visible instead of opening a second one.
            if (wizardDialog != null && wizardDialog.Visible)
            {
                wizardDialog.Activate();
            }
            else
            {
                wizardDialog = new DiscoveryWizard();
                // Centres the wizard on the workbench window. For example, workbench X=100 and
                // width 800 with wizard width 400 gives X = 100 + 400 - 200 = 300.
                wizardDialog.Location = new Point(WorkbenchForm.Instance.Location.X + (WorkbenchForm.Instance.Size.Width / 2) - (wizardDialog.Size.Width / 2),
                                            WorkbenchForm.Instance.Location.Y + (WorkbenchForm.Instance.Size.Height / 2) - (wizardDialog.Size.Height / 2));
                wizardDialog.Owner = WorkbenchForm.Instance;
                wizardDialog.Show();
            }
        }

        public void HandlePollingResponse(object sender, GlobalEventArgs args)
        {
            // Runs for every polling response. Any response at all marks the session as answered,
            // and repeated responses just write true again.
            pollingResponseTable[args["session"].ToString()] = true;
        }

        public void StartDiscovery(DiscoveryParam param)
        {


            // Without a domain login nothing is started or scheduled, and the method returns
            // without a message.
            HostLoginInfo login = HostInfoManager.Instance.GetDomainLoginInfo();
            if (login == null)
                return;

            // Without a Schedule the discovery runs now on a background thread. Otherwise it is
            // only stored for later execution.
            if (param.Schedule == null)
            {
                discoveryWorker = new System.ComponentModel.BackgroundWorker();

                discoveryWorker.WorkerReportsProgress = true;
                discoveryWorker.WorkerSupportsCancellation = true;

                discoveryWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(discoveryWorker_DoWork);
                discoveryWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.discoveryWorker_RunWorkerCompleted);
                discoveryWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.discoveryWorker_ProgressChanged);

                try
                {
                    // The worker starts before the progress dialog below is created. DoWork may
                    // therefore see dlgProgress as null or as an earlier dialog, and it checks
                    // before each use.
                    discoveryWorker.RunWorkerAsync(param);

                    // Closes a dialog left from a previous run, so only one progress dialog is
                    // shown.
                    if (dlgProgress != null)
                    {
                        dlgProgress.Close();
                        dlgProgress.Dispose();
                        dlgProgress = null;
                    }

                    dlgProgress = new DiscoveryProgressDialog();
                    dlgProgress.Show(WorkbenchForm.Instance);
                }
                catch (Exception err)
                {
                    // Failures to start the worker or show the dialog are only logged; the user
                    // gets no message.
                    logger.Warn("DiscoveryController StartDiscovery failed... ", err);
                }
            }
            else
            {
                scheduledDiscoveryJobs.AddScheduledJob(param);

                //save the scheduled jobs...
                scheduledDiscoveryJobs.SaveScheduledDiscoveries();

            }
        }

        public void RestartScheduledJob(DiscoveryParam param)
        {
            HostLoginInfo login = HostInfoManager.Instance.GetDomainLoginInfo();
            if (login == null)
                return;

            // Hands the changed parameters to the schedule and then saves the full list. Nothing
            // happens without a domain login.
            scheduledDiscoveryJobs.ReScheduleJob(param);

            //save the scheduled jobs...
            scheduledDiscoveryJobs.SaveScheduledDiscoveries();
        }


        public void SaveScheduledJobs()
        {
            scheduledDiscoveryJobs.SaveScheduledDiscoveries();
        }

        private void discoveryWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Copies this worker thread's culture into its UI culture before resource strings are
            // looked up here.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            if (dlgProgress != null && !dlgProgress.Disposing)
                dlgProgress.ShowStatus(ResourceService.GetString("start_discovery_msg"));

            try
            {
                DiscoveryParam param = e.Argument as DiscoveryParam;
                // Returns 0 when no domain login is found and also when nothing was discovered.
                int hostCount = DiscoverHosts(param);

                // Gives the UI thread a second to create the progress dialog when it does not
                // exist yet.
                if (dlgProgress == null)
                    System.Threading.Thread.Sleep(1000);

                // The session is handed to the dialog only when hosts were found.
                // RunWorkerCompleted reads it back from the dialog to choose the final message.
                if (hostCount > 0)
                    dlgProgress.PollingSession = param.PollingSession;

                if (dlgProgress != null && !dlgProgress.Disposing)
                    dlgProgress.ShowStatus(ResourceService.GetString("search_host_msg"));

                System.Threading.Thread.Sleep(2000);

                if (dlgProgress != null && !dlgProgress.Disposing)
                    dlgProgress.ShowStatus(ResourceService.GetString("retrieve_info_msg"));

                long timeWaited = 0;
                // Checks the session once a second until it finishes or the wait passes
                // HostInfoRetrieveTimeOut. A timeout ends only the wait; the polling itself is not
                // stopped here.
                while (PollingManager.Instance.HasOngoingPolling(param.PollingSession))
                {
                    System.Threading.Thread.Sleep(1000);
                    timeWaited += 1000;
                    if (timeWaited > HostInfoRetrieveTimeOut)
                    {
                        break;
                    }
                }

                System.Threading.Thread.Sleep(2000);
            }
            catch (Exception err)
            {
                logger.Warn("DiscoveryController failed to discover hosts... ", err);
            }
        }


        private void discoveryWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {

        }


        private void discoveryWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The session stays null when the dialog is already gone or never received a session,
            // for example when no hosts were found.
            String session = null;
            if (dlgProgress != null && !dlgProgress.Disposing)
            {
                session = dlgProgress.PollingSession;
                logger.Debug("DiscoveryController got polling session from progress dialog "+session);
                dlgProgress.Close();
                dlgProgress.Dispose();
                dlgProgress = null;
            }

            // A session with no entry in pollingResponseTable, or with a false entry, means that
            // no host answered its poll.
            if (session != null)
            {
                if (!this.pollingResponseTable.ContainsKey(session) ||
                    !this.pollingResponseTable[session])
                {
                    // The caption is the product label once a wizard has been created by this
                    // controller; otherwise it is the wizard title string.
                    System.Windows.Forms.MessageBox.Show(ResourceService.GetString("no_host_msg"),
                        wizardDialog != null? Configuration.ProductLabel : ResourceService.GetString("host_discovery_wizard"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }


            // No session reached the dialog. This happens when nothing was found, when no login
            // was available, or when DoWork failed before setting it.
            if (session == null)
            {
                System.Windows.Forms.MessageBox.Show("Host discovery session could not be started.  Please check your network connection.",
                    Configuration.ProductLabel,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        public int DiscoverHosts(DiscoveryParam param)
        {
            return DiscoverHosts(param, false);
        }

        /// <summary>
        /// Runs discovery first, then polls each found host for host info under one new polling
        /// session, whose id is written back into param.PollingSession. When no domain login
        /// exists, it either polls with an empty HostLoginInfo (useDefaultLogin, as the scheduled
        /// job passes) or returns 0 without polling.
        /// </summary>
        public int DiscoverHosts(DiscoveryParam param, bool useDefaultLogin)
        {
            // Discovery runs before the login check, so it happens even when the method then
            // returns 0.
            DiscoveryResult result = DiscoveryManager.Instance.DiscoverHosts(param);

            HostLoginInfo login = HostInfoManager.Instance.GetDomainLoginInfo(false);
            if (login == null)
            {
                if (useDefaultLogin)
                {
                    login = new HostLoginInfo();
                }
                else
                {
                    return 0;
                }
            }

            param.PollingSession = PollingManager.Instance.StartPollingSession();

            long pollingStartTime = 0;
            foreach (object obj in result.DiscoveredHostList)
            {
                PollingParam pollingParam = new PollingParam();

                pollingParam.HostNameOrIP = obj.ToString();
                pollingParam.PollingType = PollingType.HOST_INFO;
                pollingParam.UserName = login.UserName;
                pollingParam.Password = login.Password;
                pollingParam.Domain = login.Domain;
                pollingParam.Session = param.PollingSession;

                // A host already known by this name or IP passes its last stored address along
                // with the poll.
                HostValue host = HostDataManager.Instance.GetHostById(pollingParam.HostNameOrIP);
                if (host != null)
                    pollingParam.PreviousIPaddress = host.IpAddress;

                PollingManager.Instance.StartPolling(pollingParam);

                // Throttles large runs. The first 501 hosts (counter values 0 to 500) start
                // without delay, and the loop sleeps 2 s after each later host, so 503 hosts add 4
                // s.
                if (pollingStartTime > 500)
                {
                    try
                    {
                        System.Threading.Thread.Sleep(2000);
                    }
                    catch (Exception) { }
                }
                pollingStartTime++;
            }

            // The count of discovered hosts, each of which had a poll started.
            return result.DiscoveredHostList.Count;
        }

        /// <summary>
        /// Marking the session as answered keeps RunWorkerCompleted from reporting that no host was
        /// found after a stop.
        /// </summary>
        public void StopPolling(string session)
        {
            PollingManager.Instance.StopPollingSession(session);
            this.pollingResponseTable[session] = true;
            logger.Debug("DiscoveryController stop polling "+session);
        }
    }
}
