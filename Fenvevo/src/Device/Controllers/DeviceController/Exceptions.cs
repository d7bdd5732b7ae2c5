using System;

namespace Fenvevo.Device.Controllers.DeviceController
{
    /// <summary>The device can't be reached: it is not in the device list.</summary>
    public class ConnectException : Exception
    {
        public ConnectException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The device stayed busy (exclusive access) longer than the caller would wait.</summary>
    public class DeviceControllerTimeoutException : Exception
    {
        public DeviceControllerTimeoutException(string message)
            : base(message)
        {
        }
    }
}
