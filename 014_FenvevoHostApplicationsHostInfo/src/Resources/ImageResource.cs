/*
 * Loads the host module's bitmaps by name from one ResourceManager, created on first use, for the
 * views and status icons.
 */
namespace Fenvevo.Host.Applications.HostInfo.Resources
{
    using System.Drawing;
    using System.Resources;

    /// <summary>The host module's images (ImageResource.resx; blank placeholders).</summary>
    internal class ImageResource
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on the first access of any image and reused for all later ones.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Fenvevo.Host.Applications.HostInfo.Resources.ImageResource", typeof(ImageResource).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap Host
        {
            // GetObject returns null for a missing name, so each property can return null; the
            // cast to Bitmap still works on null.
            get { return (Bitmap)ResourceManager.GetObject("Host"); }
        }

        internal static Bitmap Dynamic_Host
        {
            get { return (Bitmap)ResourceManager.GetObject("Dynamic_Host"); }
        }

        internal static Bitmap StatusReadyOk
        {
            get { return (Bitmap)ResourceManager.GetObject("StatusReadyOk"); }
        }

        internal static Bitmap StatusNotOnNetwork
        {
            get { return (Bitmap)ResourceManager.GetObject("StatusNotOnNetwork"); }
        }
    }
}
