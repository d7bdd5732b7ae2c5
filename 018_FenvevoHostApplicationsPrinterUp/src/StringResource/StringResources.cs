/*
 * Looks up the wizard's display texts by key from an embedded resource table. One ResourceManager
 * is created on first use and shared by all later lookups. Each string property passes its own
 * name as the key together with the optional Culture, so setting Culture before a read changes
 * which localized text comes back. Nothing here caches the returned strings, so every property
 * read performs a fresh lookup.
 */
using System.Globalization;
using System.Resources;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource
{
    /// <summary>The wizards' texts (StringResources.resx).</summary>
    internal class StringResources
    {
        /// <summary>
        /// Null until the ResourceManager property is first read; after that it is the one instance
        /// every string property goes through.
        /// </summary>
        static ResourceManager resourceMan;

        /// <summary>
        /// Creates the manager on the first read and returns that same instance on every later
        /// read.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Fenvevo.Host.Applications.PrinterUpgradeWizard.StringResource.StringResources", typeof(StringResources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Null by default, which makes every lookup use the thread's CurrentUICulture. Setting it
        /// forces one culture for all properties, and keys that culture lacks fall back to the
        /// neutral table.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property runs its lookup on every read and returns null when the key is missing
        /// from the table and its fallbacks. The property name and the key string must match,
        /// including case, since ResourceManager lookups are case-sensitive by default.
        /// </summary>
        internal static string Save_the_export => ResourceManager.GetString("Save_the_export", Culture);
        internal static string access_denied_to_all => ResourceManager.GetString("access_denied_to_all", Culture);
        internal static string add_driver_install_msg_title => ResourceManager.GetString("add_driver_install_msg_title", Culture);
        internal static string addl_driver => ResourceManager.GetString("addl_driver", Culture);
        internal static string addl_exists => ResourceManager.GetString("addl_exists", Culture);
        internal static string back => ResourceManager.GetString("back", Culture);
        internal static string bittype => ResourceManager.GetString("bittype", Culture);
        internal static string browse => ResourceManager.GetString("browse", Culture);
        internal static string cancel => ResourceManager.GetString("cancel", Culture);
        internal static string driver_not_supported => ResourceManager.GetString("driver_not_supported", Culture);
        internal static string driver_upgrade_failed => ResourceManager.GetString("driver_upgrade_failed", Culture);
        internal static string driver_upgrade_msg_title => ResourceManager.GetString("driver_upgrade_msg_title", Culture);
        internal static string driver_upgraded => ResourceManager.GetString("driver_upgraded", Culture);
        internal static string drivername => ResourceManager.GetString("drivername", Culture);
        internal static string failed_addl_driver => ResourceManager.GetString("failed_addl_driver", Culture);
        internal static string finish => ResourceManager.GetString("finish", Culture);
        internal static string havedisk_path => ResourceManager.GetString("havedisk_path", Culture);
        internal static string havedisk_title => ResourceManager.GetString("havedisk_title", Culture);
        internal static string hostname => ResourceManager.GetString("hostname", Culture);
        internal static string inf_lowerversion_compared_prev_file => ResourceManager.GetString("inf_lowerversion_compared_prev_file", Culture);
        internal static string inf_not_found => ResourceManager.GetString("inf_not_found", Culture);
        internal static string inf_selected => ResourceManager.GetString("inf_selected", Culture);
        internal static string inffile_32bit => ResourceManager.GetString("inffile_32bit", Culture);
        internal static string inffile_64bit => ResourceManager.GetString("inffile_64bit", Culture);
        internal static string installed_addl_driver => ResourceManager.GetString("installed_addl_driver", Culture);
        internal static string list_hostname => ResourceManager.GetString("list_hostname", Culture);
        internal static string next => ResourceManager.GetString("next", Culture);
        internal static string no_selected_drivers => ResourceManager.GetString("no_selected_drivers", Culture);
        internal static string not_installed => ResourceManager.GetString("not_installed", Culture);
        internal static string ok => ResourceManager.GetString("ok", Culture);
        internal static string pls_select_printerdriver => ResourceManager.GetString("pls_select_printerdriver", Culture);
        internal static string queuename => ResourceManager.GetString("queuename", Culture);
        internal static string select_a_host => ResourceManager.GetString("select_a_host", Culture);
        internal static string select_inffile_fo_all_drivers => ResourceManager.GetString("select_inffile_fo_all_drivers", Culture);
        /// <summary>
        /// sixtyfour and thirtytwo are separate keys from x_sixtyfour_bit and x_thirtytwo_bit, so
        /// changing one text in the table leaves the other unchanged.
        /// </summary>
        internal static string sixtyfour => ResourceManager.GetString("sixtyfour", Culture);
        internal static string thirtytwo => ResourceManager.GetString("thirtytwo", Culture);
        internal static string upgraded => ResourceManager.GetString("upgraded", Culture);
        internal static string wait_while_host_authorizing => ResourceManager.GetString("wait_while_host_authorizing", Culture);
        internal static string x_sixtyfour_bit => ResourceManager.GetString("x_sixtyfour_bit", Culture);
        internal static string x_thirtytwo_bit => ResourceManager.GetString("x_thirtytwo_bit", Culture);
    }

    /// <summary>The wizards' images (ImageResources.resx), registered with ResourceService.</summary>
    internal class ImageResources
    {
    }
}
