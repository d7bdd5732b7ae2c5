/*
 * Plugs the host discovery module into the extension host. Initialize registers the module's
 * neutral string and image resource tables with ResourceService, so that later GetString lookups
 * can find this module's keys. Start and Stop do nothing, and Owner is only stored.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.Core;
using Fenvevo.Core.Extension;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
    class Activator : IActivator
    {
        #region IActivator Members

        private object owner;
        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                this.owner = value;
            }
        }

        /// <summary>
        /// Must run before any ResourceService.GetString call for this module's keys. Both resource
        /// tables are registered as neutral resources.
        /// </summary>
        public void Initialize(Dictionary<string, string[]> args)
        {

            System.Resources.ResourceManager res =
            new System.Resources.ResourceManager(typeof(Resources.StringResource));
            ResourceService.RegisterNeutralStrings(res);

            System.Resources.ResourceManager imageRes =
                new System.Resources.ResourceManager(typeof(Resources.ImageResource));
            ResourceService.RegisterNeutralImages(imageRes);
      
        }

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
