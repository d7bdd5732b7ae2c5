using System.Resources;

namespace ScannerConfigUI
{
	/// <summary>The string table of the scanner configuration (StringResourceManager.resx).</summary>
	public static class StringResourceManager
	{
		static readonly ResourceManager resources = new ResourceManager(typeof(StringResourceManager));

		public static string getString(string key)
		{
			return resources.GetString(key);
		}
	}
}
