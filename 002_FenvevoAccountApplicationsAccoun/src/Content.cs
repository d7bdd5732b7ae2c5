/*
 * Plain property holders that carry the accounts and devices a dialog picked to UIController,
 * which reads their IDs and names.
 */
namespace Fenvevo.Account.Applications.AccountInfo.AddRemove
{
    /// <summary>An account as the add and remove dialogs hand it to UIController.</summary>
    public class AccountContent
    {
        /// <summary>
        /// Leaves every string null and every flag false; the properties are filled in afterwards.
        /// </summary>
        public AccountContent()
        {
        }

        public AccountContent(bool isChecked, string accountId, string accountName, string accountSubName)
        {
            IsChecked = isChecked;
            AccountId = accountId;
            AccountName = accountName;
            AccountSubName = accountSubName;
        }

        public string AccountId { get; set; }

        public string AccountName { get; set; }

        public string AccountSubName { get; set; }

        public bool IsChecked { get; set; }

        public bool IsChanged { get; set; }

        public bool IsVisisble { get; set; }
    }

    /// <summary>A device as the add and remove dialogs hand it to UIController.</summary>
    public class DeviceContent
    {
        /// <summary>
        /// Only IsChecked can change after construction; the device's ID, name and address fields
        /// are fixed here.
        /// </summary>
        public DeviceContent(bool isChecked, string deviceId, string displayName, string ipAddress, string hostName)
        {
            IsChecked = isChecked;
            DeviceId = deviceId;
            DisplayName = displayName;
            IpAddress = ipAddress;
            HostName = hostName;
        }

        public bool IsChecked { get; set; }

        /// <summary>
        /// UIController reaches the device by this ID, and shows DisplayName in its place when
        /// DisplayName is not null.
        /// </summary>
        public string DeviceId { get; private set; }

        public string DisplayName { get; private set; }

        public string IpAddress { get; private set; }

        public string HostName { get; private set; }
    }
}
