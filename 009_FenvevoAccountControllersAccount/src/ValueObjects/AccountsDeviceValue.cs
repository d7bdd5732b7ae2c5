using System.Collections.Generic;

namespace Fenvevo.Account.Controllers.AccountController.ValueObjects
{
    public enum accountModesMain
    {
        Unknow
    }

    public enum accountModes
    {
        Unknow,
        PrintAndCopyAndFaxAndScanAccounting,
        PrintAccounting,
        CopyAccounting
    }

    /// <summary>Whether limits count per job kind (0) or the totals of all kinds.</summary>
    public enum balancePatterns
    {
        AccountingTotal = 1
    }

    // The device's values of these settings are passed on as numbers.
    public enum ManagementTypes { }

    public enum errorReports { }

    public enum errorCancels { }

    public enum printPermittions { }

    /// <summary>The accounting settings of a device and its lists of media types and sizes.</summary>
    public class AccountsDeviceValue
    {
        public accountModesMain AccountModeMain { get; set; }

        public ManagementTypes ManagementType { get; set; }

        public accountModes AccountMode { get; set; }

        public errorReports ErrorReport { get; set; }

        public errorCancels ErrorCancel { get; set; }

        public printPermittions PrintPermittion { get; set; }

        public balancePatterns BalancePattern { get; set; }

        public List<string> MediaType { get; set; } = new List<string>();

        public List<string> MediaSize { get; set; } = new List<string>();
    }
}
