/*
 * Builds the first page of the device-view wizard. When the page loads, it collects the addresses
 * and host names of the selected devices. In a progress window it then asks every known host for
 * its printers and keeps, per host, the drivers and queue names whose port matches one of them.
 * Matching hosts are listed with their queues, checked by default or as chosen before; if none
 * match, the wizard closes. Next stores the checked hosts with those lists in the shared
 * parameters for the printer selection page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.HostController;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.HVGUI.FromDeviceView
{
    /// <summary>
    /// First step of the device-view wizard: each host of the workspace is asked for its queues,
    /// and those whose port prints to a selected device (by its address or host name) are listed
    /// with their queues; the checked hosts go on, their device queues ticked in the next step.
    /// </summary>
    internal class HostList : BaseHostUnInstallControl
    {
        ListView listHosts = new ListView();
        /// <summary>
        /// Flips on each column click, whichever column it is, so the first click sorts descending.
        /// </summary>
        SortOrder order = SortOrder.Ascending;
        /// <summary>
        /// Filled by the progress delegate and read on this thread after the progress dialog
        /// closes.
        /// </summary>
        List<HostProperties> found = new List<HostProperties>();

        public HostList()
        {
            labelBaseTopCaption.Text = StringResources.device_hosts_caption;
            labelBasePanelDescription.Text = StringResources.device_hosts_description;
            listHosts.SetBounds(12, 44, 460, 230);
            listHosts.View = View.Details;
            listHosts.CheckBoxes = true;
            listHosts.FullRowSelect = true;
            listHosts.Columns.Add(StringResources.hostname, 150);
            listHosts.Columns.Add(StringResources.queuename, 300);
            listHosts.ColumnClick += delegate(object sender, ColumnClickEventArgs e)
            {
                order = order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                listHosts.ListViewItemSorter = new ListViewItemComparerDV(e.Column, order);
            };
            panelBaseCenter.Controls.Add(listHosts);
            NextClick += buttonNext_Click;
            // Posting the search lets the page finish showing before the modal progress window
            // opens.
            Load += delegate { BeginInvoke(new MethodInvoker(FindHosts)); };
        }

        public override Type NextStepType
        {
            get { return typeof(SelectRemotePrinter); }
        }

        void FindHosts()
        {
            // Both sides are upper-cased, so matching against each printer's port host ignores
            // case.
            List<string> addresses = new List<string>();
            if (WorkbenchForm.Instance != null && WorkbenchForm.Instance.ActiveManagerView != null)
                foreach (string deviceId in WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds)
                    foreach (string column in new string[] { "IP_ADDRESS", "HOST_NAME" })
                        if (DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, column) != null)
                            addresses.Add(DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, column).ToString().ToUpper());
            LoadingWindow loading = new LoadingWindow();
            loading.SetWindowCaption(LocalizeManager.GetLocalized("authorization"));
            loading.SetHeaderText(StringResources.wait_while_host_authorizing);
            loading.EnanleCancel = false;
            loading.SetProgressType(ProgressBarStyle.Marquee);
            loading.ProcessDelegate = delegate(IProgressSender progress)
            {
                // Cleared first, since the delegate fills a field that outlives each run.
                found.Clear();
                foreach (HostValue host in HostInfoManager.Instance.GetAllHosts())
                {
                    HostProperties properties = new HostProperties(host.HostName);
                    PrinterList printers = huc.PrinterDriverList(host.HostName);
                    for (int i = 0; i < printers.Count; i++)
                    {
                        // Only printers whose port host equals a selected device's address or name
                        // are kept.
                        if (!addresses.Contains(printers[i].PortHost_IP.ToUpper()))
                            continue;
                        // Printers are grouped by driver: two matching queues on one driver give
                        // one driver entry that lists both queue names.
                        PrinterDriverParameters driver = properties.PrinterDriverProperties.Find(d => d.DriverName == printers[i].DriverName);
                        if (driver == null)
                        {
                            driver = new PrinterDriverParameters();
                            driver.DriverName = printers[i].DriverName;
                            properties.PrinterDriverProperties.Add(driver);
                        }
                        driver.PrinterNames.Add(printers[i].PrinterName);
                    }
                    // Hosts with no matching printer are left out of the list.
                    if (properties.PrinterDriverProperties.Count > 0)
                        found.Add(properties);
                }
                progress.Result = found.Count;
                progress.CloseProgress();
            };
            // The wizard is disabled while the modal progress window runs and enabled again after
            // it.
            ParentForm.Enabled = false;
            loading.ShowDialog();
            ParentForm.Enabled = true;
            if (found.Count == 0)
            {
                MessageBox.Show(ParentForm, StringResources.no_hosts_for_device, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // With no match, the wizard closes from its first page.
                ParentForm.Close();
                return;
            }
            foreach (HostProperties host in found)
            {
                List<string> queues = new List<string>();
                host.PrinterDriverProperties.ForEach(d => queues.AddRange(d.PrinterNames));
                ListViewItem item = listHosts.Items.Add(host.HostName);
                item.SubItems.Add(string.Join(", ", queues.ToArray()));
                // On first entry every host is checked; when the parameters already hold hosts
                // from an earlier Next, only those stay checked.
                item.Checked = parameters.HostPropertyList.Count == 0 || parameters.HostPropertyList.Exists(h => h.HostName == host.HostName);
                // The tag carries the host's driver and queue lists through to Next.
                item.Tag = host;
            }
        }

        void buttonNext_Click(object sender, NextClickEventArgs e)
        {
            // The veto keeps the wizard on this page until at least one host is checked.
            if (listHosts.CheckedItems.Count == 0)
            {
                MessageBox.Show(ParentForm, StringResources.select_a_host, WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.AllowProceed = false;
                return;
            }
            // Replaces rather than extends the list, so hosts unchecked since an earlier pass drop
            // out.
            parameters.HostPropertyList.Clear();
            foreach (ListViewItem item in listHosts.CheckedItems)
                parameters.HostPropertyList.Add((HostProperties)item.Tag);
        }
    }
}
