namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>
    /// A cron expression of a job run at a time of day: every day, on a day of the week ("1" =
    /// Sunday .. "7") or on a day of the month ("1".."31", "L" = the last). Quartz's form: seconds
    /// (0, or as the parsed text has them), minutes, hours, day of month, month, day of week; the
    /// unused day field is "?".
    /// </summary>
    public class CronSchedule
    {
        private string second = "0";
        private string minute = "0";
        private string hour = "0";
        private string dayOfMonth = "*";
        private string dayOfWeek = "?";

        public CronSchedule()
        {
        }

        public CronSchedule(string cron)
        {
            string[] fields = cron.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            second = fields[0];
            minute = fields[1];
            hour = fields[2];
            dayOfMonth = fields[3];
            dayOfWeek = fields[5];
        }

        public string GetSelectedMinute()
        {
            return minute;
        }

        public string GetSelectedHour()
        {
            return hour;
        }

        public string GetSelectedDayOfWeek()
        {
            return dayOfWeek;
        }

        public string GetSelectedDayOfMonth()
        {
            return dayOfMonth;
        }

        public void SetSelectedMinute(string value)
        {
            minute = value;
        }

        public void SetSelectedHour(string value)
        {
            hour = value;
        }

        public void SetSelectedDayOfWeek(string value)
        {
            dayOfWeek = value;
            dayOfMonth = "?";
        }

        public void SetSelectedDayOfMonth(string value)
        {
            dayOfMonth = value;
            dayOfWeek = "?";
        }

        public override string ToString()
        {
            return second + " " + minute + " " + hour + " " + dayOfMonth + " * " + dayOfWeek;
        }
    }
}
