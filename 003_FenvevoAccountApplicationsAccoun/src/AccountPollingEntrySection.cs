/*
 * Edits the automatic account-info polling schedule for one device or a group of devices, reading
 * and writing AccountPollingRecord objects through the PollingManager singleton. The host first
 * passes device ids to SetProperties, which fills the month-day list and then loads either one
 * record (LoadData) or every record in the list (LoadMultiData). Save later follows the same
 * choice, through SaveSingle or SaveMulti. In group mode a control shows a value only when all
 * records agree, and controls left unset are skipped on save, so each record keeps its own value.
 * UpdateControls links the controls: the checkbox gates the schedule panel, the interval picks
 * which day list is usable, and everything is disabled when no selected device is managed.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Fenvevo.Core.Common.Gui;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;

namespace Fenvevo.Account.Applications.AccountInfoPollingSettings
{
    /// <summary>
    /// Страница настройки автоматического обновления данных об учетной записи устройства.
    /// </summary>
    public partial class AccountPollingEntrySection : UserControl, IPropertiesSection
    {
        public const string DEV_STATUS = "DEVICE_STATUS";
        /// <summary>
        /// Property key that IsDeviceManaged reads through AccountInfo.GetPropertyById.
        /// </summary>
        public const string DEV_MANAGE = "MANAGE";


        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set by the checkbox handler and cleared at the end of LoadData, because loading a record
        /// itself raises the change events.
        /// </summary>
        bool statusChanged = false;
        /// <summary>
        /// Same pattern for the schedule controls: the time, the interval and both day lists set
        /// it.
        /// </summary>
        bool statusIntervalChanged = false;

        /// <summary>
        /// Элемент управления - Страница настройки автоматического обновления данных об учетной записи устройства.
        /// </summary>
        public AccountPollingEntrySection()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent, so the designer's own initial
            // values do not raise them.
            chbEnablingPoll.CheckedChanged += chbEnablingPoll_CheckedChanged; ;
            tpTime.TextChanged += tpTime_TextChanged;
            cbRepInter.SelectedIndexChanged += cbRepInter_SelectedIndexChanged;
            cbDay.SelectedIndexChanged += cbDay_SelectedIndexChanged;
            comboBoxDaysOfMonth.SelectedIndexChanged += cbDay_SelectedIndexChanged;

            // The designer sets the picker to a custom format, and this makes it show only the
            // time, in the current culture's short form.
            tpTime.CustomFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
            // Created here so UpdateControls can loop over it in single-device mode as well, where
            // it stays empty.
            records = new List<AccountPollingRecord>();

            // Reading Handle makes WinForms create the window handle now, during construction.
            IntPtr controlHandle = Handle;
        }

        #region Реализация интерфейса IPropertiesSection

        Form formProperty;
        /// <summary>
        /// Ссылка на объект содержащий эту секцию настроек.
        /// </summary>
        public object Owner
        {
            get
            {
                return formProperty;
            }
            set
            {
                // Explicit cast: a non-Form owner throws InvalidCastException, and null is stored
                // as is.
                formProperty = (Form)value;
            }
        }

        string sectionId;
        /// <summary>
        /// Идентификатор вкладки свойств.
        /// </summary>
        public string SectionId
        {
            get
            {
                return sectionId;
            }
            set
            {
                sectionId = value;
            }
        }

        /// <summary>
        /// Главная панель страницы.
        /// </summary>
        public Panel SectionPanel
        {
            get
            {
                return cpPolling;
            }
        }

        /// <summary>
        /// Включает режим UI.
        /// </summary>
        public void Enable()
        {
        }

        /// <summary>
        /// Отключает режим UI.
        /// </summary>
        public void Disable()
        {
        }

        /// <summary>
        /// Обновляет информацию на странице вкладки.
        /// </summary>
        /// <returns>true - в случае успешного обновления, иначе - false.</returns>
        public bool RefreshPane()
        {
            return true;
        }

        /// <summary>
        /// Обновляет информацию на активной вкладке.
        /// </summary>
        /// <returns>true - в случае успешного обновления, иначе - false.</returns>
        public bool Refresh()
        {
            return true;
        }

        string deviceId;

        /// <summary>
        /// Сохранить изменения, допущенные пользователем.
        /// </summary>
        /// <returns>true - в случае успешного сохранения, иначе - false.</returns>
        public bool Save()
        {
            // A single device id takes priority over the list. If SetProperties set neither, the
            // method returns false.
            if (!string.IsNullOrEmpty(deviceId))
                return SaveSingle();

            if (deviceIdList != null)
                return SaveMulti();

            return false;
        }

        public bool SaveSingle()
        {
            bool success = false;
            if (deviceId == null)
                return success;

            // The record is fetched again instead of being kept from LoadData, and every field is
            // overwritten from the controls. If there is no record, the result is false.
            AccountPollingRecord record = PollingManager.Instance.GetAccountPollingRecord(deviceId);

            if (record != null)
            {
                record.Enable = chbEnablingPoll.Checked;
                // The list index is 0-based, so index 0 stores day 1 and index 31, the appended
                // last-day entry, stores 32.
                record.MonthDay = comboBoxDaysOfMonth.SelectedIndex + 1;
                // The interval and the weekday are stored as the enum value equal to the list
                // index, so the order of the resource items must match the enum order.
                record.Mode = (AccountPollingRecord.AccountPollingMode)cbRepInter.SelectedIndex;
                record.Time = tpTime.Value;
                record.Weekday = (AccountPollingRecord.Weekdays)cbDay.SelectedIndex;

                PollingManager.Instance.SetAccountPollingRecord(record);
                success = true;
            }

            return success;
        }

        List<AccountPollingRecord> records;
        public bool SaveMulti()
        {
            // Returns false when LoadMultiData found no records.
            if (deviceIdList == null || records.Count == 0)
                return false;

            foreach (AccountPollingRecord record in records)
            {
                // Each control is applied only when it holds a definite value. An indeterminate
                // checkbox or an unselected list leaves each record's own value unchanged.
                if (chbEnablingPoll.CheckState != CheckState.Indeterminate)
                    record.Enable = chbEnablingPoll.Checked;

                if (comboBoxDaysOfMonth.SelectedItem != null)
                    record.MonthDay = comboBoxDaysOfMonth.SelectedIndex + 1;

                if (cbRepInter.SelectedIndex != -1)
                    record.Mode = (AccountPollingRecord.AccountPollingMode)cbRepInter.SelectedIndex;

                if (cbDay.SelectedIndex != -1)
                    record.Weekday = (AccountPollingRecord.Weekdays)cbDay.SelectedIndex;

                // The picker is hidden while the loaded times differ. It becomes visible only
                // after the user changes numHider, and only then is the time written.
                if (tpTime.Visible)
                    record.Time = tpTime.Value;

                // Records of unmanaged devices are changed in memory but not sent back to
                // PollingManager. The method still returns true.
                if (IsDeviceManaged(record.DeviceID))
                    PollingManager.Instance.SetAccountPollingRecord(record);
            }

            return true;
        }

        /// <summary>
        /// Получить сообщение об ошибке
        /// </summary>
        public string GetErrorMessage()
        {
            return null;
        }

        /// <summary>
        /// Установить свойства.
        /// </summary>
        public void SetProperties(IDictionary prop)
        {
            // With null properties the section stays empty and Save returns false.
            if (prop == null)
                return;

            //Заполняем выпадающий список ComboBox числами 
            for (int i = 1; i < 32; i++)
            {
                // The list gets days 1 to 31 and then the localized last-day entry at index 31.
                // Each call adds the items again.
                comboBoxDaysOfMonth.Items.Add(i);
            }
            //Добавляем последний день месяца в список
            comboBoxDaysOfMonth.Items.Add(LocalizeManager.GetLocalized("last_day_of_the_month"));

            //Загрузка данных для одиночного режима 
            deviceId = (string)prop["deviceid"];
            // A non-empty deviceid selects single-device mode. Otherwise the deviceidlist entry is
            // cast to List<string> and loaded.
            if (!string.IsNullOrEmpty(deviceId))
                LoadData();
            // Загрузка данных для многорежимного режима 
            else
            {
                deviceIdList = (List<string>)prop["deviceidlist"];
                if (deviceIdList != null && deviceIdList.Count > 0)
                    LoadMultiData();
            }
        }

        /// <summary>
        /// Получить свойства.
        /// </summary>
        /// <returns>Свойства.</returns>
        public IDictionary GetProperties()
        {
            throw new NotSupportedException();
        }

        #region Реализация функционала страницы

        void LoadData()
        {
            if (string.IsNullOrEmpty(deviceId))
                return;

            AccountPollingRecord record = PollingManager.Instance.GetAccountPollingRecord(deviceId);
            if (record != null)
            {
                chbEnablingPoll.Checked = record.Enable;
                // MonthDay is 1-based, so a MonthDay of 32 selects the last-day entry.
                comboBoxDaysOfMonth.SelectedIndex = record.MonthDay - 1;
                cbRepInter.SelectedIndex = (int)record.Mode;
                tpTime.Value = record.Time;
                cbDay.SelectedIndex = (int)record.Weekday;
            }

            // Assigning the controls above fires their change handlers, so the flags can only be
            // cleared after all of the assignments.
            statusChanged = false;
            statusIntervalChanged = false;
            UpdateControls();
        }


        List<string> deviceIdList;
        void LoadMultiData()
        {
            if (deviceIdList == null || deviceIdList.Count <= 0)
                return;

            // Devices without a record are skipped and take no part in the comparison or the
            // saving.
            foreach (string deviceID in deviceIdList)
            {
                AccountPollingRecord record = PollingManager.Instance.GetAccountPollingRecord(deviceID);
                if (record != null)
                    records.Add(record);
            }

            // With no records, every control keeps its designer default.
            if (records.Count == 0)
                return;

            // An indeterminate checkbox is skipped by SaveMulti. WinForms still reports Checked as
            // true for it, so UpdateControls keeps the panel enabled.
            if (isPropertyEquals("Enable"))
                chbEnablingPoll.Checked = records[0].Enable;
            else
                chbEnablingPoll.CheckState = CheckState.Indeterminate;

            // When the values differ, the list keeps no selection, and UpdateControls and
            // SaveMulti treat that as mixed.
            if (isPropertyEquals("MonthDay"))
            {
                comboBoxDaysOfMonth.SelectedIndex = records[0].MonthDay - 1;
            }

            if (isPropertyEquals("Mode"))
                cbRepInter.SelectedIndex = (int)records[0].Mode;

            // This uses full DateTime equality, so 08:15 on two different dates counts as
            // different.
            if (isPropertyEquals("Time"))
                tpTime.Value = records[0].Time;
            else
            {
                // If assigning 1 changes the value, numHider_ValueChanged fires and swaps the two
                // controls. The visibility lines below undo that swap, so they must stay after
                // this line.
                numHider.Value = 1;
                numHider.Text = "";
                numHider.Visible = true;
                tpTime.Visible = false;
                // The hidden picker is reset to midnight, so it holds a known value when it is
                // shown again.
                tpTime.Value = new DateTime(2000, 1, 1, 0, 0, 0);
            }

            if (isPropertyEquals("Weekday"))
                cbDay.SelectedIndex = (int)records[0].Weekday;

            UpdateControls();
        }



        /// <summary>
        /// Reads the named property by reflection and compares each record with records[0] using
        /// Equals. A null first value counts as unequal. The name must exist on the record type,
        /// and the records must be non-empty.
        /// </summary>
        private bool isPropertyEquals(string propertyName)
        {
            if (records[0].GetType().GetProperty(propertyName).GetValue(records[0], null) == null)
                return false;

            foreach (AccountPollingRecord record in records)
            {
                object temp = record.GetType().GetProperty(propertyName).GetValue(record, null);

                if (!records[0].GetType().GetProperty(propertyName).GetValue(records[0], null).Equals(temp))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Compares only the hour and the minute, so 08:15:00 and 08:15:59 on different days count
        /// as equal.
        /// </summary>
        private bool isTimeEquals()
        {
            DateTime time = records[0].Time;
            foreach (AccountPollingRecord record in records)
                if (time.Minute != record.Time.Minute || time.Hour != record.Time.Hour)
                    return false;

            return true;
        }

        private void chbEnablingPoll_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
            statusChanged = true;
        }

        /// <summary>
        /// The constructor also subscribes this to comboBoxDaysOfMonth, so either day list sets the
        /// flag.
        /// </summary>
        private void cbDay_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            statusIntervalChanged = true;
        }

        /// <summary>
        /// The interval decides which day list is usable, so the controls are refreshed.
        /// </summary>
        private void cbRepInter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateControls();
            statusIntervalChanged = true;
        }

        private void tpTime_TextChanged(object sender, System.EventArgs e)
        {
            statusIntervalChanged = true;
        }

        private void UpdateControls()
        {
            pnlAccoutPolling.Enabled = chbEnablingPoll.Checked;

            // No interval selected means the modes are mixed or nothing is loaded. Each day list
            // is then enabled if any record uses its mode: one Monthly and one Weekly record
            // enable both lists.
            if (cbRepInter.SelectedIndex == -1)
            {
                bool daymonth = false;
                bool dayWeek = false;

                foreach (AccountPollingRecord record in records)
                {
                    if (record.Mode == AccountPollingRecord.AccountPollingMode.Monthly)
                        daymonth = true;
                    else if (record.Mode == AccountPollingRecord.AccountPollingMode.Weekly)
                        dayWeek = true;
                }

                cbDay.Enabled = dayWeek;
                comboBoxDaysOfMonth.Enabled = daymonth;
            }
            else
            {
                // Index 2 enables the month-day list and index 1 the weekday list. Any other index
                // disables both.
                comboBoxDaysOfMonth.Enabled = cbRepInter.SelectedIndex == 2;
                cbDay.Enabled = cbRepInter.SelectedIndex == 1;
            }

            bool managedDevice = false;
            // This checks the AccountInfo selection, not deviceId or deviceIdList. An empty
            // selection counts as no managed device.
            foreach (string deviceID in AccountInfo.AccountInfo.Instance.SelectedIds)
                if (IsDeviceManaged(deviceID))
                {
                    managedDevice = true;
                    break;
                }

            if (!managedDevice)
            {
                // Nothing in this class sets chbEnablingPoll enabled again.
                chbEnablingPoll.Enabled = false;
                pnlAccoutPolling.Enabled = false;
            }
        }

        /// <summary>
        /// The first value change swaps in the time picker, which makes SaveMulti write its time.
        /// </summary>
        private void numHider_ValueChanged(object sender, System.EventArgs e)
        {
            numHider.Visible = false;
            tpTime.Visible = true;
        }

        #endregion

        bool IsDeviceManaged(string deviceID)
        {
            int isManaged = 0;
            string isManagedRaw = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceID, DEV_MANAGE);
            // Only a value that parses to exactly 1 means managed. A missing or non-numeric value
            // gives false.
            if (Int32.TryParse(isManagedRaw, out isManaged))
                return isManaged == 1;
            else
                return false;
        }
        #endregion
    }


}
