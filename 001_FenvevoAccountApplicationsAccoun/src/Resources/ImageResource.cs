/*
 * Serves the six device status icons as Bitmap properties, each getter looking its key up in the
 * embedded ImageResource resource set through one shared ResourceManager; the getters differ only
 * in the key they pass.
 */
using System.Drawing;
using System.Resources;

namespace Fenvevo.Account.Applications.AccountDevices.Resources
{
    /// <summary>The device status icons of the account devices dialog (ImageResource.resx), in StatusGroup's order.</summary>
    internal class ImageResource
    {
        /// <summary>
        /// Created once for the type. The base name is the resource set's full manifest name, so
        /// moving the resx to another namespace or folder means changing this string as well.
        /// </summary>
        static readonly ResourceManager resourceManager =
            new ResourceManager("Fenvevo.Account.Applications.AccountDevices.Resources.ImageResource", typeof(ImageResource).Assembly);

        internal static Bitmap device_status_ready
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_ready"); }
        }

        internal static Bitmap device_status_warning
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_warning"); }
        }

        internal static Bitmap device_status_error
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_error"); }
        }

        internal static Bitmap device_status_disconnected
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_disconnected"); }
        }

        internal static Bitmap device_status_busy
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_busy"); }
        }

        internal static Bitmap device_status_unmanaged
        {
            get { return (Bitmap)resourceManager.GetObject("device_status_unmanaged"); }
        }
    }
}
