using System;
using System.Collections.Generic;
using System.Threading;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;

namespace Fenvevo.Device.Services.DeviceConnection
{
    public enum AccessMode
    {
        WriteMode,
        Create,
        Read
    }

    /// <summary>What an exclusive access is for: its name, mode, and the message shown while it is held.</summary>
    public class AccessLevel
    {
        public AccessLevel(string name, AccessMode mode)
        {
            Name = name;
            Mode = mode;
        }

        public string Name { get; private set; }

        public AccessMode Mode { get; private set; }

        public string StatusMsg { get; set; }
    }

    /// <summary>An exclusive access to one device, given back with ReleaseExclusiveAccess.</summary>
    public class AccessHandle
    {
        internal AccessHandle(string deviceId, AccessLevel level)
        {
            DeviceId = deviceId;
            AccessLevel = level;
        }

        public string DeviceId { get; private set; }

        public AccessLevel AccessLevel { get; private set; }
    }

    /// <summary>
    /// The way to the devices of the device table: one talk with a device at a time (exclusive
    /// access), and the connection (address, port, login) the controllers use.
    /// </summary>
    public class DeviceConnection
    {
        static readonly DeviceConnection instance = new DeviceConnection();
        readonly Dictionary<string, SemaphoreSlim> locks = new Dictionary<string, SemaphoreSlim>();

        public static DeviceConnection Instance
        {
            get { return instance; }
        }

        /// <summary>Waits until no one else talks with the device; a timeout of 0 waits as long as it takes.</summary>
        public AccessHandle RequestExclusiveAccess(string deviceId, AccessLevel level, int timeout)
        {
            SemaphoreSlim deviceLock;
            lock (locks)
                if (!locks.TryGetValue(deviceId, out deviceLock))
                    locks[deviceId] = deviceLock = new SemaphoreSlim(1);
            if (!deviceLock.Wait(timeout > 0 ? timeout : Timeout.Infinite))
                throw new TimeoutException("The device " + deviceId + " is busy");
            return new AccessHandle(deviceId, level);
        }

        public void ReleaseExclusiveAccess(AccessHandle handle)
        {
            lock (locks)
                locks[handle.DeviceId].Release();
        }

        /// <summary>The connection of a device of the device table.</summary>
        public ConnectionInfo GetPrimaryConnection(string deviceId)
        {
            if (DeviceInfoMemoryDB.GetPropertyByColumnName(deviceId, DbUtility.DevicesDBFields.IP_ADDRESS) == null)
                throw new ArgumentException("No device " + deviceId + " in the device list");
            return new ConnectionInfo(deviceId);
        }
    }
}
