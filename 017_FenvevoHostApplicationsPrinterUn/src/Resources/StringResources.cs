/*
 * Lazily creates one ResourceManager for the wizard's resource set and reads every text through
 * it, in the culture held by Culture. Each text property does a fresh lookup on every read, so a
 * change of Culture shows at the next read. ImageResource has no members of its own.
 */
using System.Globalization;
using System.Resources;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources
{
    /// <summary>The uninstallation wizards' texts (StringResources.resx).</summary>
    internal class StringResources
    {
        /// <summary>
        /// Shared by every property; null until the first read of ResourceManager.
        /// </summary>
        static ResourceManager resourceMan;

        /// <summary>
        /// Built from typeof(StringResources), so the resource set is found by the class's full
        /// name in its own assembly; a renamed or moved class no longer finds its .resx.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created once on first use and reused afterwards.
                if (resourceMan == null)
                    resourceMan = new ResourceManager(typeof(StringResources));
                return resourceMan;
            }
        }

        /// <summary>
        /// Null by default, in which case GetString uses the current thread's UI culture; setting
        /// it makes every later read return that culture's texts.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each key must match its .resx entry exactly, case included, because a key the resources
        /// don't hold reads as null rather than throwing.
        /// </summary>
        internal static string Save_the_export => ResourceManager.GetString("Save_the_export", Culture);
        internal static string access_denied_to_all => ResourceManager.GetString("access_denied_to_all", Culture);
        /// <summary>
        /// The heading of the additional-driver node in the confirmation tree.
        /// </summary>
        internal static string addl_driver => ResourceManager.GetString("addl_driver", Culture);
        internal static string back => ResourceManager.GetString("back", Culture);
        internal static string cancel => ResourceManager.GetString("cancel", Culture);
        /// <summary>
        /// The caption and description of the confirmation step's top panel.
        /// </summary>
        internal static string confirm_caption => ResourceManager.GetString("confirm_caption", Culture);
        internal static string confirm_description => ResourceManager.GetString("confirm_description", Culture);
        internal static string delete_queue_confirm => ResourceManager.GetString("delete_queue_confirm", Culture);
        internal static string delete_queue_failed => ResourceManager.GetString("delete_queue_failed", Culture);
        internal static string deleted => ResourceManager.GetString("deleted", Culture);
        internal static string device_hosts_caption => ResourceManager.GetString("device_hosts_caption", Culture);
        internal static string device_hosts_description => ResourceManager.GetString("device_hosts_description", Culture);
        /// <summary>
        /// Appended in brackets to the name of a driver that will stay on the host; for a driver
        /// named D, the confirmation tree shows "D (" + driver_kept + ")".
        /// </summary>
        internal static string driver_kept => ResourceManager.GetString("driver_kept", Culture);
        internal static string driver_in_use => ResourceManager.GetString("driver_in_use", Culture);
        internal static string export_accessdenied_host => ResourceManager.GetString("export_accessdenied_host", Culture);
        internal static string finish => ResourceManager.GetString("finish", Culture);
        internal static string host_error => ResourceManager.GetString("host_error", Culture);
        internal static string hostname => ResourceManager.GetString("hostname", Culture);
        internal static string ipaddress => ResourceManager.GetString("ipaddress", Culture);
        internal static string next => ResourceManager.GetString("next", Culture);
        internal static string no_hosts_for_device => ResourceManager.GetString("no_hosts_for_device", Culture);
        internal static string no_printers => ResourceManager.GetString("no_printers", Culture);
        internal static string ok => ResourceManager.GetString("ok", Culture);
        internal static string queuename => ResourceManager.GetString("queuename", Culture);
        internal static string select_a_host => ResourceManager.GetString("select_a_host", Culture);
        internal static string select_caption => ResourceManager.GetString("select_caption", Culture);
        internal static string select_description => ResourceManager.GetString("select_description", Culture);
        internal static string select_printerdriver => ResourceManager.GetString("select_printerdriver", Culture);
        /// <summary>
        /// The failed texts pair with their success texts below, one pair each for printer, driver
        /// and additional driver.
        /// </summary>
        internal static string un_Installed_driverfailed => ResourceManager.GetString("un_Installed_driverfailed", Culture);
        internal static string un_Installed_printerfailed => ResourceManager.GetString("un_Installed_printerfailed", Culture);
        internal static string un_installed_addldriver => ResourceManager.GetString("un_installed_addldriver", Culture);
        internal static string un_installed_addldriverfailed => ResourceManager.GetString("un_installed_addldriverfailed", Culture);
        internal static string un_installed_driver => ResourceManager.GetString("un_installed_driver", Culture);
        internal static string un_installed_printer => ResourceManager.GetString("un_installed_printer", Culture);
        internal static string wizard_title => ResourceManager.GetString("wizard_title", Culture);
        internal static string wait_while_host_authorizing => ResourceManager.GetString("wait_while_host_authorizing", Culture);
    }

    /// <summary>The uninstallation wizards' images (ImageResource.resx), registered with the ResourceService.</summary>
    internal class ImageResource
    {
    }
}
