namespace Fenvevo.Host.Data.HostInfoData
{
    /// <summary>
    /// One print queue of a host (a row of HOST_QUEUE_INFO). PortName and Comments have no
    /// column, so the store leaves them empty.
    /// </summary>
    public class QueueValue
    {
        public string QueueId { get; set; }
        public string HostName { get; set; }
        public string QueueName { get; set; }
        public string DriverName { get; set; }
        public string ShareName { get; set; }
        public int Plugin { get; set; }
        public string PortName { get; set; }
        public string Comments { get; set; }
    }
}
