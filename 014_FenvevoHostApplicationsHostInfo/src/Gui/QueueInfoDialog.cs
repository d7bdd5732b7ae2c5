/*
 * Shows one host's details and print queues as text. Each constructor subscribes
 * HandlePollingResponse to the global HOST_POLLING_RESPONSE event, then calls RefreshHost, which
 * starts HOST_DETAILS polling with the host's stored login. Responses for other hosts are dropped.
 * A matching response is passed through Invoke to ShowData, which fills the read-only text box and
 * ends the waiting state set by the refresh button. FormClosing unsubscribes the handler, and
 * FormClosed unregisters the window from WindowManager when a window key was given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Fenvevo.Host.Data.HostInfoData;
using Fenvevo.Host.Services.HostPolling;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Services.Messaging;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;

using ICSharpCode.Core;

using log4net;
using log4net.Config;


namespace Fenvevo.Host.Applications.HostInfo.Gui
{
	/// <summary>
	/// Description of QueueInfoDialog.
	/// </summary>
	public partial class QueueInfoDialog : Form
	{
		/// <summary>
		/// Host whose details are shown. Responses for other hosts are ignored, and while this is
		/// null, as when the default constructor finds no selected host, all responses are ignored.
		/// </summary>
		string hostName;
		/// <summary>
		/// Set only by the second constructor; when present, FormClosed unregisters the dialog from
		/// WindowManager under this key.
		/// </summary>
		string windowKey;
		private GlobalEventHandler pollingResponseHandler;
		private ILog logger = LogManager.GetLogger("fenvevo.log");
		
		public QueueInfoDialog()
		{
			InitializeComponent();
			
			
			//Calc refresh button size
			using (Graphics g = this.CreateGraphics())
			{
				// Widens the refresh button to its text width plus 10, and only when the text is
				// wider than 75 pixels; e.g. a measured 90 gives 100.
				SizeF size = g.MeasureString(btnRefresh.Text, btnRefresh.Font);
				if (size.Width > 75)
					btnRefresh.Width = (int)size.Width+10;
			}
     		
     		WindowManager.SetFormIcon(this);

     		pollingResponseHandler = new GlobalEventHandler(HandlePollingResponse);
			EventManagerFactory.GetEventManager().AddHandler("HOST_POLLING_RESPONSE", pollingResponseHandler);

			List<HostValue> selectedHosts = HostInfoManager.Instance.GetSelectedHosts();
			if (selectedHosts.Count > 0)
				hostName = selectedHosts[0].HostName;

			RefreshHost();

		}
		
		
		public QueueInfoDialog(string hostName, string windowKey)
		{
			InitializeComponent();
			
			using (Graphics g = this.CreateGraphics())
			{
				SizeF size = g.MeasureString(btnRefresh.Text, btnRefresh.Font);
				if (size.Width > 75)
					btnRefresh.Width = (int)size.Width+10;
			}

     		WindowManager.SetFormIcon(this);
         		
     		pollingResponseHandler = new GlobalEventHandler(HandlePollingResponse);
			EventManagerFactory.GetEventManager().AddHandler("HOST_POLLING_RESPONSE", pollingResponseHandler);
			
			this.hostName = hostName;
			this.windowKey = windowKey;
			
			RefreshHost();

		}
		
		
		public void RefreshHost()
		{
			// Without a stored login no polling starts, and the dialog keeps whatever it last
			// showed.
			HostLoginInfo hostLoginInfo = HostInfoManager.Instance.GetHostLoginInfo(hostName, false);

			logger.DebugFormat("QueueInfoDialog.RefreshHost(): hostLogin check: {0}, hostName: \"{1}\"", (hostLoginInfo == null), hostName);
				
			if (hostLoginInfo != null)
			{
				PollingParam pollingParm = new PollingParam();
				pollingParm.HostNameOrIP = hostName;
				pollingParm.PollingType = PollingType.HOST_DETAILS;
				pollingParm.UserName = hostLoginInfo.UserName;
				pollingParm.Password = hostLoginInfo.Password;
				pollingParm.Domain = hostLoginInfo.Domain;
				pollingParm.Session = PollingManager.Instance.StartPollingSession();
				
				HostValue host = HostDataManager.Instance.GetHostById(hostName);
				// Besides the name, the polling request carries a fresh session and the host's
				// currently known IP address.
				pollingParm.PreviousIPaddress = host.IpAddress;
				
				PollingManager.Instance.StartPolling(pollingParm);
			}
				
		}
		
		public void HandlePollingResponse(object sender, GlobalEventArgs args)
		{
			HostValue host = args["host"] as HostValue;
			
			logger.DebugFormat("QueueInfoDialog.HandlePollingResponse(): hostValue.HostName: \"{0}\", hostName: \"{1}\"", host.HostName, hostName);

			// Both names are upper-cased before comparing, so case differences between the event
			// and this dialog's host don't matter.
			if (hostName != null && host.HostName.ToUpper().Equals(hostName.ToUpper()))
			{
				List<QueueValue> queueList = args["queue-list"] as List<QueueValue>;
				
				updateQueueDetailDelegate updateQueueUI= new updateQueueDetailDelegate(this.ShowData);
				// Invoke runs ShowData on the thread that owns the form's handle and waits for it,
				// so the controls are touched only from their own thread.
				this.Invoke(updateQueueUI, new object[] {host, queueList});
			}
		
		}
		
		
		public delegate void updateQueueDetailDelegate(HostValue host, List<QueueValue> queueList);
		private void ShowData(HostValue host, List<QueueValue> queueList)
		{
			// A null host returns early, leaving the waiting label and the disabled refresh button
			// as they were.
			if (host == null)
			{
				logger.Debug("QueueInfoDialog.ShowData(): host == null");
				return;
			}
			
			//Build Info
			StringBuilder sb = new StringBuilder ();
			// Each line fills the value into a localized format string. A blank line and the
			// print-queue heading separate host details from the per-queue blocks, and each block
			// ends with its own blank line.
			sb.Append(String.Format(ResourceService.GetString("host_name_msg"), host.HostName)).Append(Environment.NewLine)
				.Append(String.Format(ResourceService.GetString("ip_address_msg"), host.IpAddress)).Append(Environment.NewLine)
				.Append(String.Format(ResourceService.GetString("os_info_msg"), host.OsInfo)).Append(Environment.NewLine)
				.Append(String.Format(ResourceService.GetString("bit_type_msg"), host.BitType)).Append(Environment.NewLine)
				.Append(Environment.NewLine).Append(ResourceService.GetString("print_queues")).Append(":").Append(Environment.NewLine);
			foreach (QueueValue qval in queueList)
			{
				sb.Append(String.Format(ResourceService.GetString("queue_name_msg"), qval.QueueName)).Append(Environment.NewLine)
					.Append(String.Format(ResourceService.GetString("driver_name_msg"), qval.DriverName)).Append(Environment.NewLine)
					.Append(String.Format(ResourceService.GetString("share_name_msg"), qval.ShareName)).Append(Environment.NewLine)
					.Append(String.Format(ResourceService.GetString("port_name_msg"), qval.PortName)).Append(Environment.NewLine)
					.Append(String.Format(ResourceService.GetString("comments_msg"), qval.Comments)).Append(Environment.NewLine)
					.Append(Environment.NewLine);
			}
			
			// Replacing the text and re-enabling refresh here ends the waiting state that
			// btnRefresh_Click began.
			txbDetail.Text = sb.ToString();
			lblMsg.Visible = false;
			btnRefresh.Enabled = true;
		}
		
		void btnOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		void btnRefresh_Click(object sender, EventArgs e)
		{
			// The label and disabled button stay until ShowData runs for a response for this host.
			RefreshHost();
			lblMsg.Visible = true;
			btnRefresh.Enabled = false;
		}
		
		void QueueInfoDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			logger.Debug("QueueInfoDialog.QueueInfoDialog_FormClosing(): hostName: " + hostName);
			// Unsubscribing here stops later polling responses from reaching this closing form.
			EventManagerFactory.GetEventManager().RemoveHandler("HOST_POLLING_RESPONSE", pollingResponseHandler);
		}
		
		void QueueInfoDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			Help.ShowHelp(new Form(),WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic,"76315.html");
		}
		

		void QueueInfoDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (windowKey != null)
			{
				WindowManager.Instance().RemoveDialogWindow(windowKey);
			}
		}
	}
}
