/*
 * Looks up the tool's localized strings by key from one resource table embedded in this assembly,
 * loaded once.
 */
using System.Resources;

namespace KAdminView
{
/// <summary>
/// The tool's string table (StringResource.resx).
/// </summary>
public static class StringResourceManager
{
	static readonly ResourceManager s_resources =
		new ResourceManager ("KAdminView.StringResource", typeof (StringResourceManager).Assembly);

	public static string getString (string key)
	{
		return s_resources.GetString (key);
	}
}
}
