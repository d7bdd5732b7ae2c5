/*
 * Connects the notification module to the host. At initialization it registers the module's
 * neutral string resources and subscribes two notification-controller handlers to the event
 * manager: one for account-notification updates and one for device deletion. Start and Stop do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;

namespace Fenvevo.Account.Applications.Notification
{
    class Activator : IActivator
    {

        #region IActivator interface implementation
        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        public event EventHandler OwnerChanged;

        object owner;

        public void Initialize( Dictionary<string,string[]> args )
        {
            ResourceManager resourceManager = new ResourceManager(typeof(Fenvevo.Account.Applications.Notification.Resources.StringResource));
            ResourceService.RegisterNeutralStrings(resourceManager);
            // Both subscriptions bind handlers on the object returned by
            // NotifController.Instance(). The settings dialog reads and writes its settings
            // through that same call.
            EventManagerFactory.GetEventManager().AddHandler("EVENT_ACCOUNTING_SETTINGS_DATA_UPDATE_ACCOUNT_NOTIFICATION", NotifController.Instance().HandleAccountUpdated);
            EventManagerFactory.GetEventManager().AddHandler("delete_devices_event", NotifController.Instance().HandleDeviceDeleted);
        }

        public void Start( Dictionary<string, string[]> args )
        {
        }

        public void Stop( Dictionary<string, string[]> args )
        {
        }

        #endregion
    }
}
