using System.Collections.Generic;

namespace Fenvevo.Account.Controllers.AccountController.ValueObjects
{
    /// <summary>Limit mode of one counter; -1 where the model lacks the counter, 1 counts up to the limit.</summary>
    public enum balanceLimits
    {
        Mode0 = 0,
        Mode2 = 2
    }

    /// <summary>
    /// One account on a device: its id, name and sub-name, the limit of each counter
    /// (BalItemValue), their modes (BalLimitValue) and the pages counted so far (CounterValue).
    /// </summary>
    public class AccountsValue
    {
        public AccountsValue(string accountId)
        {
            AccountID = accountId;
        }

        public string AccountID { get; set; }

        public string AccountName { get; set; }

        public string AccountSubName { get; set; }

        public BalItemValue BalItemValue { get; } = new BalItemValue();

        public BalLimitValue BalLimitValue { get; } = new BalLimitValue();

        public CounterValue CounterValue { get; } = new CounterValue();
    }

    /// <summary>The limit of each counter, -1 for none.</summary>
    public class BalItemValue
    {
        public long BalItem_PrinterTotal, BalItem_PrinterColor, BalItem_CopyTotal, BalItem_CopyFullColor, BalItem_CopyMonoColor, BalItem_FaxSend;
        public long BalItem_ScanTotal, BalItem_ScanOther, BalItem_TotalPrint, BalItem_TotalFullColorPrint, BalItem_TotalMonoColorPrint;
    }

    /// <summary>The limit mode of each counter of BalItemValue.</summary>
    public class BalLimitValue
    {
        public balanceLimits BalLim_PrinterTotal, BalLim_PrinterFullColor, BalLim_CopyTotal, BalLim_CopyFullColor, BalLim_CopyMonoColor, BalLim_FaxSend;
        public balanceLimits BalLim_ScanTotal, BalLim_ScanOther, BalLim_TotalPrint, BalLim_TotalFullColorPrint, BalLim_TotalMonoColorPrint;
    }

    /// <summary>
    /// The pages an account has printed, copied, scanned and faxed on the device; the names are
    /// those of the ACC_COUNTERS columns without their underscores (MonoColor: black and white).
    /// </summary>
    public class CounterValue
    {
        public long PrintTotal, PrintFullColor, PrintMonoColor, CopyTotal, CopyFullColor, CopyMonoColor;
        public long ScanTotal, ScanOther, FaxTransmissionPages;
    }

    /// <summary>The accounts read from a device.</summary>
    public class AccountsListValue : List<AccountsValue>
    {
        public bool IsUserExists(string accountId)
        {
            return Exists(a => a.AccountID == accountId);
        }
    }

    /// <summary>
    /// The outcome of one step of AddAccounts or RemoveAllAccounts, fired as the event
    /// ACCOUNT_CONTROLLER_RESULT: for Count accounts (Account when it is one), Reason when it failed.
    /// </summary>
    public class AccountsControllerResult
    {
        public AccountsControllerResult(string deviceId, bool result, string reason, int count, AccountsValue account)
        {
            DeviceID = deviceId;
            Result = result;
            Reason = reason;
            Count = count;
            Account = account;
        }

        public string DeviceID { get; private set; }

        public bool Result { get; private set; }

        public string Reason { get; private set; }

        public int Count { get; private set; }

        public AccountsValue Account { get; private set; }
    }
}
