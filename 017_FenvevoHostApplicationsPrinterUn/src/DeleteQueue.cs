/*
 * Deletes the selected queues once the user confirms a question that states their count. Each
 * queue is deleted by its own controller call on the calling thread, under the wait cursor. All
 * failures are then shown together in one message, and each affected host is refreshed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.Applications.HostInfo;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using Fenvevo.Host.Data.HostInfoData;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>Deletes the queues selected in the queues view from their hosts, then refreshes those hosts.</summary>
    public class DeleteQueue
    {
        public void DeleteSelectedQueue()
        {
            List<QueueValue> queues = HostInfoManager.Instance.GetSelectedQueues();
            // Nothing happens when no queue is selected or the answer is not Yes.
            if (queues.Count == 0 || MessageBox.Show(WorkbenchForm.Instance, string.Format(StringResources.delete_queue_confirm, queues.Count),
                WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            List<string> hosts = new List<string>();
            List<string> errors = new List<string>();
            Cursor.Current = Cursors.WaitCursor;
            foreach (QueueValue queue in queues)
            {
                int status = new PrinterUnInstallController(queue.HostName).printerUnInstallation(queue.HostName, queue.QueueName, false);
                if (status != PrinterUnInstallController.STATUS_OK)
                    errors.Add(string.Format(StringResources.delete_queue_failed, queue.QueueName, queue.HostName,
                        status == PrinterUnInstallController.STATUS_BUSY ? LocalizeManager.GetLocalized("busystatus") : StringResources.un_Installed_printerfailed + " (" + status + ")"));
                // Hosts are recorded even when deletion failed, and only once, so a host with
                // three selected queues is refreshed a single time.
                if (!hosts.Contains(queue.HostName))
                    hosts.Add(queue.HostName);
            }
            Cursor.Current = Cursors.Default;
            if (errors.Count > 0)
                MessageBox.Show(WorkbenchForm.Instance, string.Join("\n", errors.ToArray()), WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            HostInfoManager.Instance.RefreshHostsWithProgress(hosts);
        }
    }
}
