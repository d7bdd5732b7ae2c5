/*
 * Declares plain data holders for accounting records: per-account counters, a device with its
 * accounts and media, and media descriptions. A device owns its account list and its media list,
 * and each Account carries the DeviceID it belongs to. The classes hold no logic beyond field
 * storage and read-only property wrappers.
 */
using Core.CoreServices;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Core.CoreServices.Exception;

namespace Fenvevo.Account.Data.AccountInfoData
{
    /// <summary>
    /// One account's counters on one device, held as public fields with no validation.
    /// </summary>
    public class Account
    {
        public string DeviceID;
        public string AccountID;
        public string AccountStatus;
        /// <summary>
        /// This is nullable and a long, while GetAccountStatusByInt takes an int. A caller must
        /// unwrap and narrow the value before using that method.
        /// </summary>
        public long? AccountStatusInt;
        public string AccountName;
        public string AccountSubName;
        /// <summary>
        /// The counters are nullable, so null ("no value read") stays distinct from a real count of
        /// 0.
        /// </summary>
        public long? PrintTotal;
        public long? PrintFullColor;
        public long? PrintSingleColor;
        public long? PrintMonoColor;
        public long? CopyTotal;
        public long? CopyFullColor;
        public long? CopySingleColor;
        public long? CopyMonoColor;
        public long? FAXReceive;
        public long? ScanTotal;
        public long? ScanCopy;
        public long? ScanFAX;
        public long? ScanOther;
        public long? FAXTransmissionPages;
        public long? FAXTransmissionTime;
        public long? Duplex1Sided;
        public long? Duplex2Sided;
        public long? CombineNone;
        public long? Combine2In1;
        public long? Combine4In1;
        public long? PS1;
        public long? PS2;
        public long? PS3;
        public long? PS4;
        public long? PS5;
        public long? PSOTHER;
        public string PrinterTotalR;
        public string PrinterFullColorR;
        public string PrintTotalR;
        public string PrintFullColorR;
        public string PrintSingleColorR;
        public string CopyTotalR;
        public string CopyFullColorR;
        public string CopySinglecolorR;
        public string ScanTotalR;
        public string ScanOtherR;
        public string FAXTransmissionR;
        public string FAXTransmissionPortR;
        public string TotalCounter;
        /// <summary>
        /// Unlike the counters, this is not nullable. An Account whose Updated was never set holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Updated;

        /// <summary>
        /// The underscore properties are get-only pass-throughs to the identity and name fields and
        /// most of the R fields. PrinterTotalR, PrinterFullColorR, TotalCounter, the numeric
        /// counters, DeviceID, AccountStatus and Updated have no such wrapper.
        /// </summary>
        public string _AccountID
        {
            get { return AccountID; }
        }

        public string _AccountName
        {
            get { return AccountName; }
        }

        public string _AccountSubName
        {
            get { return AccountSubName; }
        }

        public string _PrintTotalR
        {
            get { return PrintTotalR; }
        }

        public string _PrintFullColorR
        {
            get { return PrintFullColorR; }
        }

        public string _PrintSingleColorR
        {
            get { return PrintSingleColorR; }
        }

        public string _CopyTotalR
        {
            get { return CopyTotalR; }
        }

        public string _CopyFullColorR
        {
            get { return CopyFullColorR; }
        }

        public string _CopySinglecolorR
        {
            get { return CopySinglecolorR; }
        }

        public string _ScanTotalR
        {
            get { return ScanTotalR; }
        }

        public string _ScanOtherR
        {
            get { return ScanOtherR; }
        }

        public string _FAXTransmissionR
        {
            get { return FAXTransmissionR; }
        }

        public string _FAXTransmissionPortR
        {
            get { return FAXTransmissionPortR; }
        }
    }

    /// <summary>
    /// A device record that owns the Account entries and media entries belonging to it.
    /// </summary>
    public class AccountingDevice
    {
        public string DeviceID;
        public string DeviceStatus;
        public string DisplayName;
        public string HostName;
        public string ModelName;
        public string BaseModelName;
        public string IPAddress;
        public string IPAddressForSorting;
        /// <summary>
        /// This is an int rather than a string like its neighbours, so an unset value reads as 0.
        /// </summary>
        public int Manage;
        public string NumberAccounts;
        public string LimitCounterUnit;
        public string LimitCounterMax;
        public string AccountModeMain;
        public string AccountMode;
        public string ManagementType;
        public string ErrorReport;
        public string LimitReport;
        public string JobError;
        public string JobLimmit;
        public string PrintPermittion;
        public string CopyCounter;

        /// <summary>
        /// Both lists start empty, so a new device can be iterated without a null check. The public
        /// setters can still replace them, including with null.
        /// </summary>
        private List<Account> accountsCounters = new List<Account>();
        private List<DeviceMedia> lstMedia = new List<DeviceMedia>();

        public List<Account> AccountsCounters { get { return accountsCounters; } set { accountsCounters = value; } }

        public List<DeviceMedia> Medias { get { return lstMedia; } set { lstMedia = value; } }     

    }

    public class DeviceMedia
    {
        public string MediaID;
        public string PaperSize;
        public string MediaType;
    }

    /// <summary>
    /// Holds separate paper-size and media-type string lists, each starting empty. Nothing here
    /// ties an entry in one list to an entry in the other.
    /// </summary>
    public class DeviceMediaList
    {
        public List<string> PaperSizes = new List<string>();
        public List<string> MediaTypes = new List<string>();
    }
}
