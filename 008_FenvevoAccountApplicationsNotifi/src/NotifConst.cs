/*
 * Bit flags selecting which counter checks run: 1 is the warning level, 2 is the counter limit and
 * 3 is both, tested with & in NotifController. Also holds the event name raised when a
 * notification link is clicked.
 */
namespace Fenvevo.Account.Applications.Notification
{
    /// <summary>
    /// Constant definition
    /// </summary>
    public class NotifConst
    {
        public const int STATUS_EXCEEDS_WARNING_LEVEL = 1;
        public const int STATUS_EXCEEDS_COUNTER_LIMIT = 2;
        public const int STATUS_ALL = 3;

        public const string EVENT_TYPE_NOTIF_LINK_CLICK = "EVENT_ACCOUNTING_NOTIF_LINK_CLICK";
    }
}
