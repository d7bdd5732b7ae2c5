/*
 * Per-device notification settings that NotifController reads when a device's counters change. The
 * fields decide which checks run, what kind of notification is built and which email addresses
 * receive it.
 */
namespace Fenvevo.Account.Applications.Notification
{
    public class NotifSettingsDetail
    {
        private string deviceId;
        public string DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
            }
        }

        /// <summary>
        /// Passed unchanged to the NotificationDetail constructor; its meaning is defined there.
        /// </summary>
        private int notificationType = 0;
        public int NotificationType
        {
            get
            {
                return notificationType;
            }

            set
            {
                notificationType = value;
            }
        }

        /// <summary>
        /// Empty and null email slots are both skipped when building targets, so the default means
        /// no recipient for that slot.
        /// </summary>
        private string email1 = "";
        public string Email1
        {
            get
            {
                return email1;
            }

            set
            {
                email1 = value;
            }
        }

        private string email2 = "";
        public string Email2
        {
            get
            {
                return email2;
            }

            set
            {
                email2 = value;
            }
        }
        
        private string email3 = "";
        public string Email3
        {
            get
            {
                return email3;
            }

            set
            {
                email3 = value;
            }
        }

        /// <summary>
        /// Bit mask of NotifConst flags: 1 enables the warning-level check, 2 the limit check and 3
        /// both. The default 0 makes HandleAccountUpdated return before checking any counter.
        /// </summary>
        private int monitoredErrors = 0;
        public int MonitoredErrors
        {
            get
            {
                return monitoredErrors;
            }
            set
            {
                monitoredErrors = value;
            }
        }
    }
}
