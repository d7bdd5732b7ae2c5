using System;
using System.IO;

namespace KAdminView
{
/// <summary>
/// The enterprise station licensing file (StationInitKey.lic; setting EnterpriseLicensingFile,
/// beside the program if relative).
/// </summary>
public static class EnterpriseLicensingFile
{
	static string FilePath
	{
		get { return Path.Combine (AppDomain.CurrentDomain.BaseDirectory, KAdminServices.Setting ("EnterpriseLicensingFile")); }
	}

	public static bool Exists ()
	{
		return File.Exists (FilePath);
	}

	/// <summary>
	/// Reads the file. A licence in it counts only once its signature verifies against the
	/// vendor's key, which is not part of this code base: a readable file is therefore Invalid.
	/// </summary>
	public static LicensingFileStatus GetEnterpriseLicenseFromFile (out LicenseLevel level)
	{
		level = LicenseLevel.Basic;
		try
		{
			File.ReadAllBytes (FilePath);
		}
		catch (FileNotFoundException)
		{
			return LicensingFileStatus.FileNotFound;
		}
		catch (Exception)
		{
			return LicensingFileStatus.CannotRead;
		}
		return LicensingFileStatus.Invalid;
	}
}
}
