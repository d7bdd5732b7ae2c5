using System;
using System.Diagnostics;
using System.IO;

namespace Fenvevo.Host.HostController
{
	public static class Win32Native
	{
		public enum Platform
		{
			PT_WIN32,
			PT_X64
		}
	}

	public static class KxApi
	{
		/// <summary>
		/// The bitness of this process, which decides the helper ApiKmInst starts.
		/// </summary>
		public static Win32Native.Platform Get64ProcessType()
		{
			return Environment.Is64BitProcess ? Win32Native.Platform.PT_X64 : Win32Native.Platform.PT_WIN32;
		}
	}

	public class KxInf
	{
		/// <summary>
		/// A GX driver's data file carries "GX" in its name (e.g. KMGXA4.mdx).
		/// </summary>
		public bool IsMdxGx(string sDataFile)
		{
			return Path.GetFileNameWithoutExtension(sDataFile.Replace('\\', '/')).ToUpper().Contains("GX");
		}
	}

	public static class DebugOut
	{
		/// <summary>
		/// Debug trace; a text without arguments is written as it is, so braces in it do no harm.
		/// </summary>
		public static void DbgOut(string sFormat, params object[] args)
		{
			Debug.Write(args.Length == 0 ? sFormat : string.Format(sFormat, args));
		}
	}
}
