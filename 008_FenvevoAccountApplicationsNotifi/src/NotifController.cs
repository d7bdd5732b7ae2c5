/*
 * Reacts to account counter updates from device polling. For each of nine counters it compares the
 * old and new values with the counter's restriction limit and with a warning level derived from
 * that limit. It then fires up to two notifications, one for counters that crossed the warning
 * level and one for counters that crossed the limit. Per-device settings live in a data set held
 * by a lazily created singleton, which also drops the settings of deleted devices. Each
 * notification carries email text, a popup message and a link handler that re-raises the click as
 * a global event carrying the device and account ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

using log4net;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Common.Localization;
using Fenvevo.Account.Applications.AccountInfo;
using Fenvevo.Account.Services.Api;
using Fenvevo.Account.Services.AccountInfoPolling;
using Fenvevo.Account.Services.AccountInfoPolling.Api;

namespace Fenvevo.Account.Applications.Notification
{

    /// <summary>
    /// Notification controller
    /// </summary>
    public class NotifController
	{
        /// <summary>
        /// Created on the first Instance() call. ExportImportHandler reads and writes the data set
        /// of this instance, so settings changed here are what gets exported.
        /// </summary>
        private static NotifController controller = null;

        /// <summary>
        /// Settings store looked up by device id. It is replaced wholesale by ReadXml on workspace
        /// import and cleared per device by HandleDeviceDeleted.
        /// </summary>
        private NotifSettingsDataSet dataSet;
        public  NotifSettingsDataSet DataSet
        {
            get
            {
                return dataSet;
            }
        }

        /// <summary>
        /// Common string resources, used only to turn a counter id into its display name.
        /// </summary>
        private ResourceManager commonResources;

        /// <summary>
        /// Get notification controller singleton instance
        /// </summary>
        /// <returns></returns>
        public static NotifController Instance()
        {
            if (controller == null)
                controller = new NotifController();

            return controller;
        }

        private ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// The constructor is public, so new NotifController() gives a separate, empty data set
        /// that Instance() callers never see.
        /// </summary>
        public NotifController()
        {
            dataSet = new NotifSettingsDataSet();
            commonResources = CommonStringResourceManager.StringResourceManager;
        }
        
        /// <summary>
        /// Set notification settings
        /// </summary>
        /// <param name="details"></param>
        public void SetNotifSettings(NotifSettingsDetail[] details)
        {
            dataSet.SetSettings(details);            
        }

        /// <summary>
        /// Get notification settings for list fo device ids
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        public NotifSettingsDetail[] GetNotifSettings(String[] deviceIds)
        {
            return dataSet.FindSettings(deviceIds);
        }

        /// <summary>
        /// Get notification setting for one device id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public NotifSettingsDetail GetNotifSetting(String deviceId)
        {
            // HandleAccountUpdated reads MonitoredErrors, NotificationType, the email slots and
            // DeviceId from this result.
            return dataSet.FindSetting(deviceId);
        }

		// Post GUI notification
		private void SendNotif(NotificationDetail notifDetail)
		{
			EventManagerFactory.GetEventManager().FireNotification(notifDetail);
		}

        /// <summary>
        /// Handle account updated event from device polling service
        /// </summary>
        public void HandleAccountUpdated(Object sender, GlobalEventArgs args)
        {
            // Expects Hashtables under "DeviceAccountingDataOldValue" and
            // "DeviceAccountingDataNewValue". It returns silently if either is missing or not a
            // Hashtable.
            logger.Debug("Accounting NotifController receives notification event...");
            
            // Get polling device account
            Hashtable oldAccountValue = args["DeviceAccountingDataOldValue"] as Hashtable;
            Hashtable newAccountValue = args["DeviceAccountingDataNewValue"] as Hashtable;
            
            // Both snapshots are needed because a notification fires only on the update where a
            // counter moves across a threshold, not on every poll while it stays above it.
            if (oldAccountValue == null || newAccountValue == null)          
                return;

            String deviceId = newAccountValue["DEVICE_ID"].ToString();
            String ip = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "IP_ADDRESS");
            // ACCOUNT_ID and ACCOUNT_NAME become empty strings when absent, whereas DEVICE_ID must
            // be present for the ToString call above.
            String accountId = (newAccountValue["ACCOUNT_ID"] == null) ? "" : newAccountValue["ACCOUNT_ID"].ToString();
            String accountName = (newAccountValue["ACCOUNT_NAME"] == null) ? "" : newAccountValue["ACCOUNT_NAME"].ToString();
            logger.Debug("Accounting NotifController find event device id: " + deviceId + ", ip: " + ip + ", account ID: " + accountId + ", account name: " + accountName);
            
            // Retrieves device notification setting                        
            NotifSettingsDetail settingsDetail = GetNotifSetting(deviceId);         
            // For example, MonitoredErrors 3 turns both checks on, 2 turns on the limit check
            // only, and 0 returns here before any counter is examined.
            bool checkWarningLevel = (settingsDetail.MonitoredErrors & NotifConst.STATUS_EXCEEDS_WARNING_LEVEL) > 0;
            bool checkCounterLimit = (settingsDetail.MonitoredErrors & NotifConst.STATUS_EXCEEDS_COUNTER_LIMIT) > 0;
            if (!checkWarningLevel && !checkCounterLimit)
                return;
            
            // List for found counter details which exceeds warning level or counter limit
            List<CounterDetail> exceedsWarningList = new List<CounterDetail>();
            List<CounterDetail> counterLimitList = new List<CounterDetail>();

            // Check print total counter
            logger.Debug("Accounting NotifController checking print total counter...");
            // Each counter block below follows the same pattern. GetRestrictionCounter returns
            // null, skipping the counter, when the restriction is not a limit restriction or a
            // value cannot be read. Otherwise the old value is parsed and the counter goes into at
            // most one list. A failure to parse the old value is swallowed, so one bad counter
            // does not stop the remaining checks.
            CounterDetail restrictCounter = GetRestrictionCounter("PRINT_TOTAL", GetCounterName("PRINT_TOTAL"), newAccountValue["PRINT_TOTAL"], newAccountValue["PRINT_TOTAL_R"]);
            if (restrictCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["PRINT_TOTAL"].ToString());
                    // The limit check comes first and the warning check sits in an else-if. Take
                    // limit 100 with warning level 80: going from 70 to 105 crosses both, but the
                    // counter is listed only under the limit.
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, restrictCounter))
                    {
                        counterLimitList.Add(restrictCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, restrictCounter))
                    {
                        exceedsWarningList.Add(restrictCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check print full color counter
            logger.Debug("Accounting NotifController checking print full color counter...");
            CounterDetail pfCounter = GetRestrictionCounter("PRINT_FULLCOLOR", GetCounterName("PRINT_FULLCOLOR"), newAccountValue["PRINT_FULLCOLOR"], newAccountValue["PRINT_FULLCOLOR_R"]);
            if (pfCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["PRINT_FULLCOLOR"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, pfCounter))
                    {
                        counterLimitList.Add(pfCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, pfCounter))
                    {
                        exceedsWarningList.Add(pfCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check print single color counter
            logger.Debug("Accounting NotifController checking print single color...");
            CounterDetail psCounter = GetRestrictionCounter("PRINT_SINGLECOLOR", GetCounterName("PRINT_SINGLECOLOR"), newAccountValue["PRINT_SINGLECOLOR"], newAccountValue["PRINT_SINGLECOLOR_R"]);
            if (psCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["PRINT_SINGLECOLOR"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, psCounter))
                    {
                        counterLimitList.Add(psCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, psCounter))
                    {
                        exceedsWarningList.Add(psCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check copy total counter
            logger.Debug("Accounting NotifController checking copy total counter...");
            CounterDetail ctCounter = GetRestrictionCounter("COPY_TOTAL", GetCounterName("COPY_TOTAL"), newAccountValue["COPY_TOTAL"], newAccountValue["COPY_TOTAL_R"]);
            if (ctCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["COPY_TOTAL"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, ctCounter))
                    {
                        counterLimitList.Add(ctCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, ctCounter))
                    {
                        exceedsWarningList.Add(ctCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check copy full color counter
            logger.Debug("Accounting NotifController checking copy full color counter...");
            CounterDetail cfCounter = GetRestrictionCounter("COPY_FULLCOLOR", GetCounterName("COPY_FULLCOLOR"), newAccountValue["COPY_FULLCOLOR"], newAccountValue["COPY_FULLCOLOR_R"]);
            if (cfCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["COPY_FULLCOLOR"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, cfCounter))
                    {
                        counterLimitList.Add(cfCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, cfCounter))
                    {
                        exceedsWarningList.Add(cfCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check copy single color counter
            logger.Debug("Accounting NotifController checking copy single color counter...");
            CounterDetail cscCounter = GetRestrictionCounter("COPY_SINGLECOLOR", GetCounterName("COPY_SINGLECOLOR"), newAccountValue["COPY_SINGLECOLOR"], newAccountValue["COPY_SINGLECOLOR_R"]);
            if (cscCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["COPY_SINGLECOLOR"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, cscCounter))
                    {
                        counterLimitList.Add(cscCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, cscCounter))
                    {
                        exceedsWarningList.Add(cscCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check scan total counter
            logger.Debug("Accounting NotifController checking scan total counter...");
            CounterDetail stCounter = GetRestrictionCounter("SCAN_TOTAL", GetCounterName("SCAN_TOTAL"), newAccountValue["SCAN_TOTAL"], newAccountValue["SCAN_TOTAL_R"]);
            if (stCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["SCAN_TOTAL"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, stCounter))
                    {
                        counterLimitList.Add(stCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, stCounter))
                    {
                        exceedsWarningList.Add(stCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check scan other counter
            logger.Debug("Accounting NotifController checking scan other counter...");
            CounterDetail soCounter = GetRestrictionCounter("SCAN_OTHER", GetCounterName("SCAN_OTHER"), newAccountValue["SCAN_OTHER"], newAccountValue["SCAN_OTHER_R"]);
            if (soCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["SCAN_OTHER"].ToString());
                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, soCounter))
                    {
                        counterLimitList.Add(soCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, soCounter))
                    {
                        exceedsWarningList.Add(soCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Check Fax Transmission counter
            logger.Debug("Accounting NotifController checking fax transmission...");
            // The restriction for this counter is read from "FAX_TRANSMISSION_R", not from the
            // value key with "_R" appended as the other counters do.
            CounterDetail ftCounter = GetRestrictionCounter("FAX_TRANSMISSION_PAGES", GetCounterName("FAX_TRANSMISSION_PAGES"), newAccountValue["FAX_TRANSMISSION_PAGES"], newAccountValue["FAX_TRANSMISSION_R"]);
            if (ftCounter != null)
            {
                try
                {
                    long oldCounterValue = long.Parse(oldAccountValue["FAX_TRANSMISSION_PAGES"].ToString());

                    if (checkCounterLimit && CheckCounterExceedsLimit(oldCounterValue, ftCounter))
                    {
                        counterLimitList.Add(ftCounter);
                    }
                    else if (checkWarningLevel && CheckCounterExceedsWarning(deviceId, oldCounterValue, ftCounter))
                    {
                        exceedsWarningList.Add(ftCounter);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Common info for notification
            String displayName = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "DISPLAY_NAME");
            String hostname = AccountInfo.AccountInfo.Instance.GetPropertyById(deviceId, "HOST_NAME");

            // The warning notification is fired before the limit one. Both can fire for one update
            // when different counters crossed different thresholds.
            if (exceedsWarningList.Count > 0)
            {
                // The localized status text becomes the email subject's last argument, the popup
                // link text and the status line of every counter block.
                NotificationDetail notifyDetail = CreateNotifDetail(settingsDetail, displayName, ip, hostname, accountId, accountName, ResourceService.GetString("exceeds_warning_msg"), exceedsWarningList);
                EventManagerFactory.GetEventManager().FireNotification(notifyDetail);
            }

            if (counterLimitList.Count > 0)
            {
                NotificationDetail notifyDetail = CreateNotifDetail(settingsDetail, displayName, ip, hostname, accountId, accountName, ResourceService.GetString("exceeds_limit_msg"), counterLimitList);
                EventManagerFactory.GetEventManager().FireNotification(notifyDetail);
            }
        }

        private NotificationDetail CreateNotifDetail(NotifSettingsDetail settingsDetail, String displayName, String ipAddress, String hostname, String accountId, String accountName, String status, List<CounterDetail> counterDetails)
        {
            // The notification type configured for the device is passed straight to
            // NotificationDetail.
            NotificationDetail notifyDetail = new NotificationDetail(settingsDetail.NotificationType);

            // Find target notification email 
            List<String> targetEmail = new List<String>();
            // Null or empty email slots are skipped, so Target holds zero to three addresses in
            // slot order.
            if (settingsDetail.Email1 != null && settingsDetail.Email1.Length > 0)
                targetEmail.Add(settingsDetail.Email1);

            if (settingsDetail.Email2 != null && settingsDetail.Email2.Length > 0)
                targetEmail.Add(settingsDetail.Email2);

            if (settingsDetail.Email3 != null && settingsDetail.Email3.Length > 0)
                targetEmail.Add(settingsDetail.Email3);

            notifyDetail.Target = targetEmail.ToArray();
            // Format arguments are {0} display name, {1} IP, {2} host name, {3} account name, {4}
            // account id and {5} status. The resource string decides which of them appear.
            notifyDetail.EmailSubject = String.Format(ResourceService.GetString("acct_notif_subject"), displayName, ipAddress, hostname, accountName, accountId, status);
            notifyDetail.EmailContent = CreateNotifContent(accountId, accountName, counterDetails, status);

            notifyDetail.PopupMessage = String.Format(ResourceService.GetString("acct_notif_message"), displayName, ipAddress, hostname, accountName, accountId);
            // The status text is shown as the clickable part of the popup.
            notifyDetail.PopupLinkedMessage = status;

            // A new handler per notification captures this device and account, so each popup's
            // link reports its own ids.
            PopupLinkClickHandler linkHandler = new PopupLinkClickHandler(settingsDetail.DeviceId, accountId);
            notifyDetail.LinkClickedEventHandler = new LinkLabelLinkClickedEventHandler(linkHandler.HandleLinkClicked);

            return notifyDetail;
        }

        /// <summary>
        /// Builds the email body: account id and name lines and a blank line, then for each counter
        /// its name, current value, limit and status on separate lines, followed by a blank line.
        /// Every block gets the same status because each list holds one kind of crossing.
        /// </summary>
        private String CreateNotifContent(String accountId, String accountName, List<CounterDetail> counterDetails, String status)
        {
            StringBuilder strBuf = new StringBuilder();

            strBuf.Append(ResourceService.GetString("acct_id"));
            strBuf.Append(" ").Append(accountId).Append(Environment.NewLine);
            strBuf.Append(ResourceService.GetString("acct_name"));
            strBuf.Append(" ").Append(accountName).Append(Environment.NewLine).Append(Environment.NewLine);

            foreach (CounterDetail counter in counterDetails)
            {
                strBuf.Append(ResourceService.GetString("counter_name"));
                strBuf.Append(" ").Append(counter.Name).Append(Environment.NewLine);

                strBuf.Append(ResourceService.GetString("counter_value"));
                strBuf.Append(" ").Append(counter.CounterValue).Append(Environment.NewLine);
                
                strBuf.Append(ResourceService.GetString("counter_limit"));
                strBuf.Append(" ").Append(counter.Limit).Append(Environment.NewLine);

                strBuf.Append(ResourceService.GetString("counter_status"));
                strBuf.Append(" ").Append(status).Append(Environment.NewLine).Append(Environment.NewLine);
            }
            return strBuf.ToString();
        }

        /// <summary>
        /// A negative value or limit means the counter is not checked. Otherwise this is true only
        /// when the update moves from below the level to at or above it. With limit 100 at 80
        /// percent the level is 80: old 79 and new 80 gives true, but old 80 and new 85 gives
        /// false.
        /// </summary>
        private bool CheckCounterExceedsWarning(String deviceId, long oldCounterValue, CounterDetail counterDetail)
        {
            if (counterDetail.CounterValue < 0 || counterDetail.Limit < 0)
                return false;
            
            long level = GetWarningLevel(deviceId, counterDetail.Limit);
            return oldCounterValue < level && counterDetail.CounterValue >= level;
        }

        /// <summary>
        /// Uses the same crossing rule as the warning check. With limit 100, old 99 and new 100
        /// gives true, while old 100 and new 101 gives false, so later polls above the limit do not
        /// notify again.
        /// </summary>
        private bool CheckCounterExceedsLimit(long oldCounterValue, CounterDetail counterDetail)
        {
            logger.Debug("Accounting NotifController find old counter value " + oldCounterValue);
            logger.Debug("Accounting NotifController find new counter value " + counterDetail.CounterValue);
            logger.Debug("Accounting NotifController find counter limit " + counterDetail.Limit);

            if (counterDetail.CounterValue < 0 || counterDetail.Limit < 0)
                return false;

            return oldCounterValue < counterDetail.Limit && counterDetail.CounterValue >= counterDetail.Limit;
        }

        private String GetCounterName(String id)
        {
            // The resource key is the lower-cased id, for example "PRINT_TOTAL" becomes
            // "print_total". ResourceManager.GetString returns null when the key is absent, which
            // leaves the counter name blank in the email.
            return commonResources.GetString(id.ToLower());
        }

        /// <summary>
        /// A counter missing from the new snapshot makes value.ToString() throw inside the try.
        /// That case, like a non-numeric value or restriction, ends in the catch and returns null,
        /// so the counter is skipped.
        /// </summary>
        private CounterDetail GetRestrictionCounter(String id, String name, Object value, Object restriction)
        {
            try
            {
                logger.Debug("Accounting NotifController trying to find restriction counter...");
                logger.Debug("Accounting NotifController found counter id: " + id);
                logger.Debug("Accounting NotifController found counter name: " + name);
                logger.Debug("Accounting NotifController found counter value: " + value.ToString());
                logger.Debug("Accounting NotifController found counter restriction: " + restriction.ToString());

                // HasLimit is true only for restriction type 1. Any other type, including an
                // unparsable string, yields null here.
                CounterRestriction counterRestriction = new CounterRestriction(restriction.ToString());
                if (!counterRestriction.HasLimit())
                    return null;

                CounterDetail counterDetail = new CounterDetail();
                counterDetail.Id = id;
                counterDetail.Name = name;
                counterDetail.CounterValue = long.Parse(value.ToString());
                counterDetail.Limit = counterRestriction.Limit;

                return counterDetail;
            }
            catch (Exception)
            {
            }

            return null;
        }

        private long GetWarningLevel(String deviceId, long counterLimit)
        {
            // The level comes from the default polling record's setting, so the same percentage
            // applies to every device.
            AccountPollingRecord accountPollingRecord = PollingManager.Instance.GetDefaulAccountPollingRecord();

            if (accountPollingRecord.WarningLevel == AccountPollingRecord.WarningLevels.PERCENTAGE_60)
            {
                // The level is the percentage rounded up. A limit of 101 at 60 percent gives 6060
                // / 100 = 60 with remainder 60, so the level is 61; a limit of 100 gives exactly
                // 60.
                long result = (counterLimit * 60 / 100);
                if (counterLimit * 60 % 100 > 0)
                    result = result + 1;

                return result;
            }
            else if (accountPollingRecord.WarningLevel == AccountPollingRecord.WarningLevels.PERCENTAGE_80)
            {
                long result = (counterLimit * 80 / 100);
                if (counterLimit * 80 % 100 > 0)
                    result = result + 1;

                return result;
            }

            // For any other setting the level equals the limit. The warning check then fires on
            // the same update as the limit check, and when the limit check is also on, the else-if
            // reports the counter only under the limit.
            return counterLimit;
        }

        public void HandleDeviceDeleted(Object sender, GlobalEventArgs args)
        {
            // The cast throws if the value under "delete_devices_ids" is some other type, and a
            // null list makes the foreach throw.
            List<String> deletedDeviceIds = (List<String>)args["delete_devices_ids"];
            foreach (String deviceId in deletedDeviceIds)
                DataSet.deleteSettings(deviceId);            
        }
    }

    /// <summary>
    /// Holds one restricted counter as built by GetRestrictionCounter: the raw id, the localized
    /// name, the current value from the new snapshot and the parsed limit.
    /// </summary>
    public class CounterDetail
    {
        private string id;
        public string Id { get { return id; } set { id = value; } }

        private string name;
        public string Name { get { return name; } set { name = value; } }

        private long counterValue;
        public long CounterValue { get { return counterValue; } set { counterValue = value; } }

        private long limit;
        public long Limit { get { return limit; } set { limit = value; } }
    }

    /// <summary>
    /// Parses a restriction string of the form "type(limit)". Both fields start at -1 and keep that
    /// value when parsing fails before reaching them.
    /// </summary>
    public class CounterRestriction
    {
        private int type = -1;
        private long limit = -1;

        /// <summary>
        /// For example " 1(500) " is trimmed, split at "(" into type 1, and the last character is
        /// dropped to give limit 500. "1" has no "(", so IndexOf returns -1 and Substring throws,
        /// leaving type -1. "1(abc)" leaves type 1 with limit -1, which the crossing checks reject
        /// because the limit is negative.
        /// </summary>
        public CounterRestriction(String s)
        {
            try
            {
                s = s.Trim();
                int pos = s.IndexOf("(");
                type = int.Parse(s.Substring(0, pos));
                String limitString = s.Substring(pos+1);                
                limit = long.Parse(limitString.Substring(0, limitString.Length - 1));
            }
            catch (Exception)
            {
            }
        }

        public int Type
        {
            set
            {
                type = value;
            }
            get
            {
                return type;
            }
        }

        public long Limit
        {
            set
            {
                limit = value;
            }
            get
            {
                return limit;
            }
        }

        /// <summary>
        /// Only type 1 counts as a limit restriction. Other types are ignored even when they carry
        /// a number.
        /// </summary>
        public bool HasLimit()
        {
            return type == 1;
        }
    }

    /// <summary>
    /// Created once per notification so a popup link click can report which device and account it
    /// concerns.
    /// </summary>
    public class PopupLinkClickHandler
    {
        private ILog logger = LogManager.GetLogger("fenvevo.log");

        private String deviceId;
        private String accountId;

        public PopupLinkClickHandler(String deviceId, String accountId)
        {
            this.deviceId = deviceId;
            this.accountId = accountId;
        }

        /// <summary>
        /// Raises EVENT_TYPE_NOTIF_LINK_CLICK with DEVICE_ID and ACCOUNT_ID through
        /// FireAsynchronizedEvent. Any exception is swallowed, so nothing propagates back into the
        /// link label's click handling.
        /// </summary>
        public void HandleLinkClicked(Object sender, LinkLabelLinkClickedEventArgs args)
        {
            try
            {
                GlobalEventArgs e = new GlobalEventArgs(NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK);
                e["DEVICE_ID"] = deviceId;
                e["ACCOUNT_ID"] = accountId;
                EventManagerFactory.GetEventManager().FireAsynchronizedEvent(NotifConst.EVENT_TYPE_NOTIF_LINK_CLICK, this, e);
            }
            catch (Exception)
            {
            }
        }
    }
}
