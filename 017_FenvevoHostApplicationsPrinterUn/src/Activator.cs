/*
 * Sets up the uninstallation wizard's plug-in activator. Initialize registers the wizard's neutral
 * string and image resources with the ResourceService. Start and Stop do nothing.
 */
using System;
using System.Collections.Generic;
using Fenvevo.Core.Extension;
using System.Resources;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using ICSharpCode.Core;
namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    class Activator : IActivator
    {
        #region IActivator Members

        public object Owner
        {
            get;
            set;
        }

        public void Initialize(Dictionary<string, string[]> args)
        {
            // Both registrations use the neutral-culture methods, so these resource sets are added
            // as the neutral fallback for string and image lookups.
            ResourceManager stringResources = new ResourceManager(typeof(StringResources));
            ResourceService.RegisterNeutralStrings(stringResources);

            ResourceManager imageManager = new ResourceManager(typeof(ImageResource));
            ResourceService.RegisterNeutralImages(imageManager);
        }

        public void Start(Dictionary<string, string[]> args)
        {
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }
        #endregion


        #region IActivator Members


        public event EventHandler OwnerChanged;

        #endregion
    }
}
