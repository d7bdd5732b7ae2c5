/*
 * Serves the dialog's toolbar and banner images as Bitmap properties. Each getter looks its key up
 * in the embedded Resources resource set through one ResourceManager that every property shares.
 */
using System.Drawing;
using System.Resources;

namespace Fenvevo.Account.Applications.AccountDevices.Properties
{
    /// <summary>The account devices dialog's toolbar and banner images (Resources.resx).</summary>
    internal class Resources
    {
        /// <summary>
        /// Created once for the type. The base name must match the embedded resource set's full
        /// name, namespace included, or every getter's lookup fails.
        /// </summary>
        static readonly ResourceManager resourceManager =
            new ResourceManager("Fenvevo.Account.Applications.AccountDevices.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Add_Acctg_Device
        {
            get { return (Bitmap)resourceManager.GetObject("Add_Acctg_Device"); }
        }

        internal static Bitmap Remove_Acctg_Device
        {
            get { return (Bitmap)resourceManager.GetObject("Remove_Acctg_Device"); }
        }

        internal static Bitmap Edit
        {
            get { return (Bitmap)resourceManager.GetObject("Edit"); }
        }

        internal static Bitmap help
        {
            get { return (Bitmap)resourceManager.GetObject("help"); }
        }

        internal static Bitmap quick_search_clear
        {
            get { return (Bitmap)resourceManager.GetObject("quick_search_clear"); }
        }

        internal static Bitmap Banner
        {
            get { return (Bitmap)resourceManager.GetObject("Banner"); }
        }
    }
}
