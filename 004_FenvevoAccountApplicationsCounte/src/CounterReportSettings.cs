/*
 * A dialog that edits one ReportSettingsValue for a counter report: the schedule mode, time,
 * weekday or month day, recipients, subject, file format and automatic reset. The constructor
 * fills the month-day list and registers the text boxes with their checkers. Shown copies the
 * settings into the controls, and OK copies them back. OK then runs the checks, works out the next
 * report moment into LastReport and asks about reset and empty views before closing with OK. The
 * two checker classes below it validate a small month number and a comma-separated list of at most
 * three mail addresses.
 */
using System;
using System.Windows.Forms;

using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonDeviceProperties.WindowManager;
using Fenvevo.Device.Applications.CommonDeviceProperties.CharSets;
using Fenvevo.Account.Applications.CounterReport.Data;
using Fenvevo.Core.Workbench;
using System.Globalization;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Dialog for counter report parameters
    /// </summary>
    public partial class CounterReportSettings : Form
    {

        #region Class Data

        private CheckBox chbAutoReset;
        private TextBox tbReportName;
        private Label lblReportName;
        private ComboBox cbInterval;
        private Label lblInterval;
        private Label lblTime;
        private Label lblDate;
        private ComboBox cbDay;
        private Label lblDay;
        private TextBox tbEmail;
        private TextBox tbEmailSubject;
        private Label lblEmailSubject;
        private ComboBox cbFormat;
        private Label lblFormat;
        private DateTimePicker tPTime;
        private Button btOk;
        private Button btCancel;
        private ComboBox cbDate;
        private Label label3;
        private Label label1;

        /// <summary>
        /// Set by the constructor and edited in place by btOk_Click, so the caller sees the changes
        /// through the same object.
        /// </summary>
        private ReportSettingsValue reportSettings = null;
        private bool IsNewReport = true;
        /// <summary>
        /// Uses ',' because ReportSendMailJob splits EmailAddresses on the same character.
        /// </summary>
        private readonly MultiMailTextBoxCheker mailChecker = new MultiMailTextBoxCheker(',');
        private readonly TextBoxValueCharSetChecker U2Checker = new TextBoxValueCharSetChecker(CharPatterns.Default);
        /// <summary>
        /// Once set it is never cleared, so from then on the HelpRequested handler opens no help
        /// topic for this dialog.
        /// </summary>
        private bool isAutomaticHelp = false;  
        #endregion

        #region Constructor Destructor

        /// <summary>
        /// Passes false, so the title uses the edit caption.
        /// </summary>
        public CounterReportSettings(ReportSettingsValue reportSettings)
            : this(reportSettings, false)
        {
        }

        public CounterReportSettings(ReportSettingsValue reportSettings, bool isNew)
            : base()
        {
                
            InitializeComponent();
            // Shows only the time, in the current culture's short time pattern, through the
            // spinner style set in the designer.
            tPTime.CustomFormat = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;

            WindowManager.SetFormIcon(this);
            WindowManager.Instance().CenterFormTo(this, WorkbenchForm.Instance);

			// Checked only after the controls are built and the window placed, so a null argument
			// still costs a full InitializeComponent.
			if (reportSettings == null)
                throw new ArgumentNullException("The ReportSettingsValue object can't be null.");
            this.ReportSettings = reportSettings;

            // Items 0 to 30 hold "1" to "31" and item 31 is the last-day entry, so SelectedIndex +
            // 1 gives MonthDay 1 to 32, where 32 means the last day of the month.
            for (int i = 1; i < 32; i++)
            {
                cbDate.Items.Add(i.ToString());
            }
            cbDate.Items.Add(LocalizeManager.GetLocalized("last_day_of_the_month"));

            mailChecker.RegisterTextBox(tbEmail);
            U2Checker.RegisterTextBox(tbEmailSubject);
            U2Checker.RegisterTextBox(tbReportName);

            // The caption becomes the add or edit text, a dash, then the view name for the report
            // id.
            this.Text = isNew ? LocalizeManager.GetLocalized("add_counter_report_dialog"): LocalizeManager.GetLocalized("edit_counter_report_dialog");
            this.Text = this.Text + "-" + ReportSettingsValue.GetViewName(reportSettings.ReportId);
        }
        #endregion

        #region Class Property

        public ReportSettingsValue ReportSettings
        {
            get 
            {
                return reportSettings;
            }
            set 
            {
                reportSettings = value;
            }
        }
        #endregion


        #region Class Event Handlers
        private void btOk_Click(object sender, EventArgs e)
        {
            // Any exception in the block is caught and dropped, and DialogResult stays unset, so
            // the dialog remains open.
            try
            {
                // The combo indexes are cast straight to the enums, so the item order in the
                // resources must match the enum values. These fields are written before the
                // checks; the name and addresses are written only after both checks pass.
                ReportSettings.ReportMode = (CounterReportMode)cbInterval.SelectedIndex;
                ReportSettings.Time = tPTime.Value;
                // Index 0 casts to DayOfWeek.Sunday, index 6 to Saturday.
                ReportSettings.WeekDay = (DayOfWeek)cbDay.SelectedIndex;
                ReportSettings.MonthDay = cbDate.SelectedIndex + 1;
                ReportSettings.EmailSubject = tbEmailSubject.Text;
                ReportSettings.FileFormat = (FileFormat)cbFormat.SelectedIndex;
                ReportSettings.AutomaticReset = chbAutoReset.Checked;

                // Both checkers are asked with false; when either fails nothing below runs and the
                // dialog stays open.
                if (mailChecker.CheckAllAndAlarm(false) && U2Checker.CheckAllAndAlarm(false))
                {
                    ReportSettings.ReportName = tbReportName.Text;
                    ReportSettings.EmailAddresses = tbEmail.Text;
                    ReportSettings.EmailSubject = tbEmailSubject.Text;

                    int days = 0;
                    DateTime newDate = DateTime.Now;

                    switch (ReportSettings.ReportMode)
                    {
                        case CounterReportMode.Daily:
                            // Today at the chosen hour and minute, one day later if that time has
                            // already passed. For example, 08:30 chosen at 10:00 gives tomorrow
                            // 08:30.
                            ReportSettings.LastReport = DateTime.Now.Date.AddHours(ReportSettings.Time.Hour).AddMinutes(ReportSettings.Time.Minute).AddDays((ReportSettings.Time.TimeOfDay < DateTime.Now.TimeOfDay) ? 1 : 0);
                            break;
                        case CounterReportMode.Weekly:
                            // Sunday (0) is renumbered to 7 so that Monday to Sunday run 1 to 7
                            // and the day difference needs no wrap at the week's start.
                            int timerDayNum = (int)ReportSettings.WeekDay == 0 ? 7 : (int)ReportSettings.WeekDay;
                            int currentDayNum = (DateTime.Now.DayOfWeek != 0) ? (int)DateTime.Now.DayOfWeek : 7;
                            if (timerDayNum > currentDayNum)
                                days = timerDayNum - currentDayNum;
                            else
                            {
                                // On the same weekday the report stays today only while the time
                                // is still ahead; otherwise it moves a full week. For example,
                                // Monday (1) chosen on Wednesday (3) gives 7 - 3 + 1 = 5 days.
                                if ((timerDayNum == currentDayNum) && (ReportSettings.Time.TimeOfDay > DateTime.Now.TimeOfDay))
                                    days = 0;
                                else
                                    days = 7 - currentDayNum + timerDayNum;
                            }

                            //Расчитываем следующую дату отчета
                            newDate = DateTime.Now.AddDays(days);
                            // Seconds are set to zero; the date keeps the hour and minute of the
                            // chosen time.
                            ReportSettings.LastReport = new DateTime(newDate.Year, newDate.Month, newDate.Day, ReportSettings.Time.Hour, ReportSettings.Time.Minute, 0);
                            break;
                        case CounterReportMode.Monthly:
                            // Monthly: 32 becomes the number of days in the current month.
                            days = ReportSettings.MonthDay;
                            if (days == 32)
                                days = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                            // On the chosen day itself the date stays in this month only while the
                            // chosen time is still ahead. For example, day 5 chosen on 20 March
                            // gives 5 April.
                            newDate = DateTime.Now.AddMonths((days < DateTime.Now.Day || (days == DateTime.Now.Day && ReportSettings.Time.TimeOfDay < DateTime.Now.TimeOfDay)) ? 1 : 0);
                            // The day is clamped to the target month's length, so day 31 falling
                            // into a 30-day month gives the 30th.
                            ReportSettings.LastReport = new DateTime(newDate.Year, newDate.Month, Math.Min(days, DateTime.DaysInMonth(newDate.Year, newDate.Month)), ReportSettings.Time.Hour, ReportSettings.Time.Minute, 0);
                            break;
                    }

                    // Only a checked box asks; answering No clears both the setting and the box,
                    // and saving goes on.
                    if (chbAutoReset.Checked)
                    {   
                        isAutomaticHelp = true;
                        // The two branches show the same question; the right-to-left one adds
                        // right alignment and right-to-left reading.
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            if (MessageBox.Show(this, LocalizeManager.GetLocalized("resetMessage"), this.Text,
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                      MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.No)
                            {
                                ReportSettings.AutomaticReset = chbAutoReset.Checked = false;
                            }
                        }
                        else
                        {
                            if (MessageBox.Show(this, LocalizeManager.GetLocalized("resetMessage"), this.Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                ReportSettings.AutomaticReset = chbAutoReset.Checked = false;
                            }
                        }
                    }

                    //Выводим сообщение о том, что вид не содержит ни одной измеренной величины
                    QuickView viewQuick = ReportSettingsValue.GetView(ReportSettings.ReportId);
                    // A null view skips the warning. Answering No returns before DialogResult is
                    // set, so the dialog stays open for editing.
                    if ((viewQuick != null) && (viewQuick.ManagerView.DisplayItemTotalCount < 1))
                    {
                        
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            if (MessageBox.Show(this, LocalizeManager.GetLocalized("message_view_have_no_items"),
                                LocalizeManager.GetLocalized("warning"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.No)
                                return;
                        }
                        else
                        {
                            if (MessageBox.Show(this, LocalizeManager.GetLocalized("message_view_have_no_items"),
                                LocalizeManager.GetLocalized("warning"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                return;
                        }
                    }

                    // Setting DialogResult on a modal form closes it.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads in Shown rather than the constructor. Setting cbInterval fires its change handler,
        /// and the explicit UpdateControls below covers the case where the index does not change.
        /// </summary>
        private void CounterReportSettings_Shown(object sender, EventArgs e)
        {
            this.tbReportName.Text = ReportSettings.ReportName;
            this.cbInterval.SelectedIndex = (int)ReportSettings.ReportMode;
            this.tPTime.Value = ReportSettings.Time;
            this.cbDay.SelectedIndex = (int)ReportSettings.WeekDay;
            // MonthDay 32 maps to index 31, the last-day entry.
            this.cbDate.SelectedIndex = ReportSettings.MonthDay - 1;
            this.tbEmail.Text = ReportSettings.EmailAddresses;
            this.cbFormat.SelectedIndex = (int)ReportSettings.FileFormat;
            this.tbEmailSubject.Text = ReportSettings.EmailSubject;
            this.chbAutoReset.Checked = ReportSettings.AutomaticReset;


            UpdateControls();
        }
        /// <summary>
        /// Index 1 enables only the weekday list and index 2 only the month-day list; any other
        /// mode disables both.
        /// </summary>
        private void UpdateControls()
        {
            this.cbDay.Enabled = (cbInterval.SelectedIndex == 1);
            this.cbDate.Enabled = (cbInterval.SelectedIndex == 2);
        }

        #endregion



        private void cbInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void CounterReportSettings_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!this.isAutomaticHelp)
            {
                // Opens a fixed topic of the workbench help file, with a new unshown form as the
                // owner.
                System.Windows.Forms.Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath,
                    HelpNavigator.Topic, "66232.html");
            }
        }

    }

    #region Checkers

    /// <summary>
    /// Represent the checker for the month's text box.
    /// </summary>
    public class MonthChecker : TextBoxValueChecker
    {

        #region Checker work

        /// <summary>
        /// Gets the incorrect value message.
        /// </summary>
        /// <returns>The localized incorrect value message</returns>
        public override string ValueDescription
        {
            get { return LocalizeManager.GetLocalized("incorrectValue"); }
        }


        /// <summary>
        /// Checks if the string has the correct value.
        /// </summary>
        /// <param name="s">The string to check.</param>
        /// <returns>If <paramref name="s"/> has the correct format value returns true, otherway
        /// it returns false.</returns>
        public override bool CheckValue(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            System.Text.RegularExpressions.Match matchMonth = patternMonth.Match(s);
            // The pattern allows only digits, and empty input was already rejected, so "0" to "28"
            // pass and "29" fails. A digit string too long for int makes int.Parse throw.
            return matchMonth.Success && (int.Parse(s) < 29);

        }
        #endregion

        #region Class Data

        private System.Text.RegularExpressions.Regex patternMonth = new System.Text.RegularExpressions.Regex(@"^[0-9]*$");

        #endregion
    }

    /// <summary>
    /// Checker for the text box that should contain list of mail addresses.
    /// </summary>
    public class MultiMailTextBoxCheker : MailTextBoxCheker
    {
        #region Constructor Destructor

        public MultiMailTextBoxCheker(char separator)
        {
            Separator = separator;
        }

        #endregion

        #region Property
      
        /// <summary>
        /// Gets the separator between mail addresses.
        /// </summary>
        public char Separator
        {
            get { return separator; }
            set { separator = value; }

        }
        #endregion

        #region Class Implementation
        public override string ValueDescription
        {
            get
            {
                // Depends on the last CheckValue call: when it found too many addresses the
                // message is about the maximum, otherwise the base description.
                return (isMax)? LocalizeManager.GetLocalized("maxEmails") : base.ValueDescription;
            }
        }


        public override bool CheckValue(string s)
        {
            string[] emails;

            if (string.IsNullOrEmpty(s))
                return (this.isMax = false);
            
            s = s.Trim();
            emails = s.Split(new char[] { separator });
            isMax = emails.Length > 3;
            if (isMax)
            {
                return false;
            }
            foreach (string email in emails)
            {
                if (string.IsNullOrEmpty(email.Trim()) || !base.CheckValue(email.Trim()))
                    return false;
            }
            return true;

        }
        #endregion

        #region Class Data

        /// <summary>
        /// Always replaced by the constructor's argument.
        /// </summary>
        private char separator = ' ';
        private bool isMax = false;
        #endregion
    }
    #endregion
}
