using System;

namespace Fenvevo.Account.Services.AccountInfoPolling.Api
{
    /// <summary>
    /// When a device's accounts are polled (its own record, or the default one for every device
    /// without one), and the warning level of the account status.
    /// </summary>
    public class AccountPollingRecord
    {
        public enum AccountPollingMode
        {
            Daily,
            Weekly,
            Monthly
        }

        /// <summary>In the order of DayOfWeek.</summary>
        public enum Weekdays
        {
            Sunday,
            Monday,
            Tuesday,
            Wednesday,
            Thursday,
            Friday,
            Saturday
        }

        /// <summary>Share of a limit past which an account is in warning.</summary>
        public enum WarningLevels
        {
            PERCENTAGE_60,
            PERCENTAGE_80,
            Level1 = PERCENTAGE_60,
            Level2 = PERCENTAGE_80
        }

        /// <summary>The default record (no device).</summary>
        public AccountPollingRecord()
            : this(null)
        {
        }

        public AccountPollingRecord(string deviceId)
        {
            DeviceID = deviceId;
            Enable = true;
            MonthDay = 1;
            Time = DateTime.Today;
            WarningLevel = WarningLevels.Level2;
        }

        public string DeviceID { get; private set; }

        public bool Enable { get; set; }

        public AccountPollingMode Mode { get; set; }

        /// <summary>Day of the month for the monthly mode; 32 (or a day the month lacks) is its last day.</summary>
        public int MonthDay { get; set; }

        public Weekdays Weekday { get; set; }

        /// <summary>The time of day of the poll (its date is not used).</summary>
        public DateTime Time { get; set; }

        public WarningLevels WarningLevel { get; set; }

        /// <summary>The warning level as a share of the limit.</summary>
        public decimal WarningShare
        {
            get { return WarningLevel == WarningLevels.Level1 ? 0.6M : 0.8M; }
        }

        /// <summary>The first time of the schedule after the given one.</summary>
        public DateTime NextDue(DateTime after)
        {
            for (DateTime day = after.Date; ; day = day.AddDays(1))
            {
                DateTime due = day + new TimeSpan(Time.Hour, Time.Minute, 0);
                bool dueDay = Mode == AccountPollingMode.Daily
                    || (Mode == AccountPollingMode.Weekly && (int)day.DayOfWeek == (int)Weekday)
                    || (Mode == AccountPollingMode.Monthly && day.Day == Math.Min(MonthDay, DateTime.DaysInMonth(day.Year, day.Month)));
                if (dueDay && due > after)
                    return due;
            }
        }
    }

    /// <summary>The outcome of a device's poll, fired as ACCOUNT_POLLING_RESULT as it goes (Progress 0-100).</summary>
    public class AccountPollingResult
    {
        public AccountPollingResult(string deviceId, bool result, string reason, int progress)
        {
            DeviceID = deviceId;
            Result = result;
            Reason = reason;
            Progress = progress;
        }

        public string DeviceID { get; private set; }

        public bool Result { get; private set; }

        /// <summary>Why the poll failed: a key of the common string table.</summary>
        public string Reason { get; private set; }

        public int Progress { get; private set; }

        /// <summary>The progress of the device's whole poll.</summary>
        public int TotalProgress
        {
            get { return Progress; }
        }
    }
}
