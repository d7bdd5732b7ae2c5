using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Device.Applications.CommonMultiSet.Copiers;

namespace Fenvevo.Account.Applications.MultiSet.Copiers
{
    /// <summary>Turns the account data's accounts and accounting devices into what the account controller writes, and logs it.</summary>
    public static class AccountUtilites
    {
        // Each restriction of Account ("mode(limit)", as polling keeps them): the counter it limits per job kind, and when limits count totals.
        static readonly string[,] restrictions = {
            { "PrintTotalR", "PrinterTotal", "TotalPrint" }, { "PrintFullColorR", "PrinterColor", "TotalFullColorPrint" },
            { "PrintSingleColorR", null, "TotalMonoColorPrint" }, { "CopyTotalR", "CopyTotal", null }, { "CopyFullColorR", "CopyFullColor", null },
            { "CopySinglecolorR", "CopyMonoColor", null }, { "ScanTotalR", "ScanTotal", "ScanTotal" }, { "ScanOtherR", "ScanOther", "ScanOther" },
            { "FAXTransmissionR", "FaxSend", "FaxSend" } };

        public static void AddLogForAccountsValueList(List<AccountsValue> list)
        {
            foreach (AccountsValue account in list)
                CoperUtilites.WriteDebugLog(string.Format("MultiSet: account {0} ({1}, {2})", account.AccountID, account.AccountName, account.AccountSubName));
        }

        /// <summary>
        /// The account with its limits: each restriction "mode(limit)" (a plain number: a limit
        /// counted up to, mode 1) on its counter; with isTotal the print restrictions limit the
        /// totals and the copy ones none.
        /// </summary>
        public static AccountsValue GetAccountsValue(Data.AccountInfoData.Account account, bool isTotal, AccountModel model)
        {
            AccountsValue value = new AccountsValue(account.AccountID) { AccountName = account.AccountName, AccountSubName = account.AccountSubName };
            for (int i = 0; i < restrictions.GetLength(0); i++)
            {
                string item = restrictions[i, isTotal ? 2 : 1];
                Match restriction = Regex.Match((string)typeof(Data.AccountInfoData.Account).GetField(restrictions[i, 0]).GetValue(account) ?? "", @"^\s*(?:(-?\d+)\((-?\d+)\)|(\d+))\s*$");
                if (item == null || !restriction.Success)
                    continue;
                typeof(BalItemValue).GetField("BalItem_" + item).SetValue(value.BalItemValue, long.Parse(restriction.Groups[3].Success ? restriction.Groups[3].Value : restriction.Groups[2].Value));
                typeof(BalLimitValue).GetField("BalLim_" + (item == "PrinterColor" ? "PrinterFullColor" : item))
                    .SetValue(value.BalLimitValue, (balanceLimits)(restriction.Groups[3].Success ? 1 : int.Parse(restriction.Groups[1].Value)));
            }
            return value;
        }

        /// <summary>The accounting settings as the account data keeps them (polling writes them as numbers), with the device's media.</summary>
        public static AccountsDeviceValue GetAccountsDeviceValue(AccountingDevice device)
        {
            return new AccountsDeviceValue
            {
                AccountModeMain = (accountModesMain)Number(device.AccountModeMain),
                ManagementType = (ManagementTypes)Number(device.ManagementType),
                AccountMode = (accountModes)Number(device.AccountMode),
                ErrorReport = (errorReports)Number(device.ErrorReport),
                ErrorCancel = (errorCancels)Number(device.JobError),
                PrintPermittion = (printPermittions)Number(device.PrintPermittion),
                BalancePattern = (balancePatterns)Number(device.CopyCounter),
                MediaType = device.Medias.Select(m => m.MediaType).Where(m => m != null).ToList(),
                MediaSize = device.Medias.Select(m => m.PaperSize).Where(m => m != null).ToList(),
            };
        }

        public static void AddLogForAccountsDeviceValue(AccountsDeviceValue value)
        {
            CoperUtilites.WriteDebugLog(string.Format("MultiSet: accounting settings: main mode {0}, management {1}, mode {2}, error report {3}, error cancel {4}, print permission {5}, balance pattern {6}, media {7} / {8}",
                (int)value.AccountModeMain, (int)value.ManagementType, (int)value.AccountMode, (int)value.ErrorReport, (int)value.ErrorCancel,
                (int)value.PrintPermittion, (int)value.BalancePattern, string.Join(",", value.MediaType ?? new List<string>()), string.Join(",", value.MediaSize ?? new List<string>())));
        }

        static int Number(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number : 0;
        }
    }
}
