/*
 * Holds five public string fields that start as null and are filled in one by one by whoever
 * creates the object.
 */
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Account.Data.AccountInfoData;

using log4net;

namespace Fenvevo.Account.Applications.KMACImport
{
    class Credentials
    {
        public string Code_Password = null;
        public string Code_UserID = null;
        public string Code_Admin = null;
        public string Community = null;
        public string SerialNumber = null;
    }
}
