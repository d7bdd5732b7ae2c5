/*
 * Runs a stored discovery when Quartz fires the job. It shows a popup notification, reads the
 * DiscoveryParam kept in the job data under DISCOVERY_PARAM, and calls the shared controller's
 * DiscoverHosts, which falls back to an empty login when no domain login exists.
 */
using System;
using System.Text;
using Quartz;
using Fenvevo.Host.Services.HostDiscovery;
using System.Data;
using ICSharpCode.Core;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Messaging;

using Quartz.Util;
using Fenvevo.Core.Services.Log;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
    class DiscoveryJob : IJob
    {
        private const string DISCOVERY_PARAM = "discovery-param";

        private void ShowNotification(String PopupMessage, string PopupLinkedMessage)
        {
            NotificationDetail notificationDetail = new NotificationDetail(1);
            notificationDetail.PopupMessage = PopupMessage;
            notificationDetail.PopupLinkedMessage = PopupLinkedMessage;
            PopupNotificationHandler handler = new PopupNotificationHandler();
            handler.Handle(notificationDetail);
        }

        #region IJob Members


        /// <summary>
        /// The popup appears before the parameters are read. The discovery runs to completion on
        /// the calling thread, and the returned host count is discarded.
        /// </summary>
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            ShowNotification(ResourceService.GetString("automatic_host_discovery_msg"), String.Empty);
            DiscoveryParam param = (DiscoveryParam)context.JobDetail.JobDataMap[DISCOVERY_PARAM];
            DiscoveryController.Instance.DiscoverHosts(param, true);
        }

        #endregion
    }
}
