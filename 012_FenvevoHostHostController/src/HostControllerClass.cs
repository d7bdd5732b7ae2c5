using System;
using System.IO;

namespace Fenvevo.Host.HostController
{
	/// <summary>
	/// The host controller's shared entry point: reads driver INF files for the wizards of part 018.
	/// </summary>
	public class HostController
	{
		/// <summary>
		/// Driver categories as the upgrade wizard (018) keeps them. DriverValue.Category arrives
		/// here cast from DriverObject.EDriverCategory, so 0, 5 and 10 match eKX, eFAX and eOTHER;
		/// 10 (the "cpca" drivers) is the category 018 refuses to upgrade.
		/// </summary>
		public enum EDriverCategory
		{
			eDriverCategoryNotSupported = -1,
			FullDriver = 0,
			UniversalPrintPortrait = 1,
			DirectPrintPortrait = 2,
			PRINTER = 3,
			JOB_ACCOUNTING = 4,
			FAX = 5,
			Vendor = 6,
			Univ = 7,
			Class = 8,
			NOT_A_PRINTER = 9,
			Other = 10,
			PCL4,
			PCL5,
			PCLXL,
			KMNETV2_UNIVERSAL,
			KMNET_UNIVERSAL,
			WE_DRIVER_32,
			WE_DRIVER_64
		}

		/// <summary>
		/// Driver environments; the names are the ones the helper's -env switch and the wizards' bit
		/// texts use.
		/// </summary>
		public enum EEnvironment
		{
			x86,
			x64
		}

		private static readonly HostController instance = new HostController();

		public static HostController Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The version part of the INF's "DriverVer = date,version" line, or "" when the file or the
		/// line is missing.
		/// </summary>
		public string GetInfDisplayVersion(string sInfPath)
		{
			if (!File.Exists(sInfPath))
				return "";
			foreach (string sLine in File.ReadAllLines(sInfPath))
			{
				string[] asPair = sLine.Split(';')[0].Split('=');
				if (asPair.Length == 2 && asPair[0].Trim().Equals("DriverVer", StringComparison.OrdinalIgnoreCase))
				{
					string[] asValue = asPair[1].Split(',');
					return asValue.Length > 1 ? asValue[1].Trim() : "";
				}
			}
			return "";
		}
	}
}
