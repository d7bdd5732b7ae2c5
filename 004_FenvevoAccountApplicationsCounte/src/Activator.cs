/*
 * Two add-in activators connect the counter report feature to the host. Activator registers the
 * neutral string resources and routes the DELETED_MY_VIEW global event to
 * ExportData.DeletedMyView. On Stop it removes the counter report jobs through ExportData.Stop.
 * WorkbenchAutoStart calls ExportData.Start when it is started, and that method reschedules the
 * stored reports. Neither class keeps state of its own beyond WorkbenchAutoStart's owner; both
 * hand their work to the static ExportData methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quartz;
using System.Resources;
using ICSharpCode.Core;

using log4net;

using Fenvevo.Core.Extension;

using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Services.Messaging;

using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Account.Applications.CounterReport.Resources;

using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Activator of the counter report add-in
    /// </summary>
    internal class Activator : IActivator
    {
        public object Owner { set; get; }
        public event EventHandler OwnerChanged;
        public void Initialize(Dictionary<string, string[]> args)
        {
            ResourceManager _defaultResourceManager = new ResourceManager(typeof(StringResource));
            ResourceService.RegisterNeutralStrings(_defaultResourceManager);
            // Deleting a view through this event stops the view's scheduled report job and then
            // deletes its stored report settings.
            EventManagerFactory.GetEventManager().AddHandler("DELETED_MY_VIEW", new GlobalEventHandler(ExportData.DeletedMyView));
        }

        public void Start(Dictionary<string, string[]> args)
        {
        }

        public void Stop(Dictionary<string, string[]> args)
        {
            ExportData.Stop();

        }
    }

    internal sealed class WorkbenchAutoStart : IActivator
    {
		public event EventHandler OwnerChanged;

        private object pOwner;
		public WorkbenchAutoStart()
		{
		}

		public WorkbenchAutoStart(object pOwner)
		{
            this.pOwner = pOwner;
		}

		public object Owner
		{
            get 
            {
                return pOwner;
            }
            set
            {
                pOwner = value;
            }
        }
		
		public void Initialize(Dictionary<string, string[]> args)
		{
		}

		public void Stop(Dictionary<string, string[]> args)
		{
		}

		public void Start(Dictionary<string, string[]> args)
        {
            ExportData.Start();
        }
	}
}
