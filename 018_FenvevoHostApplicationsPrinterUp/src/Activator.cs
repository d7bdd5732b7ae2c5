/*
 * When the host initializes this module, the activator registers the wizard's string and image
 * resources with the ICSharpCode ResourceService. Start and Stop do nothing, and Owner only stores
 * whatever the host assigns to it.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

using Fenvevo.Core.Extension;

using ICSharpCode.Core;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{/// <summary>
 /// This is the activator class, and host UI will start this class at first
 /// </summary>
    class Activator: IActivator
    {
        #region members       
        private object owner; 
        #endregion

        #region IActivator Members
        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }


        public void Initialize(Dictionary<string, string[]> args)
        {
            // Both managers are registered as neutral resources, so lookups made through
            // ResourceService after this call can find the wizard's strings and images.
            ResourceManager manager = new ResourceManager(typeof(StringResource.StringResources));
            ResourceService.RegisterNeutralStrings(manager);

            ResourceManager imgManager = new ResourceManager(typeof(StringResource.ImageResources));
            ResourceService.RegisterNeutralImages(imgManager);
        }

        /// <summary>
        /// There is nothing to start here, because all setup happens in Initialize.
        /// </summary>
        public void Start(Dictionary<string, string[]> args)
        {
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }

        public event EventHandler OwnerChanged; 
        #endregion
    }
}
