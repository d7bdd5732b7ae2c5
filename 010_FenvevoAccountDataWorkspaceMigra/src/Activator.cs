/*
 * Keeps an owner object for the extension framework's IActivator contract. Initialize, Start and
 * Stop do nothing, and setting Owner does not raise OwnerChanged.
 */
using System;
using System.Collections.Generic;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Workspace.ExtensionPoints;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    sealed class Activator : IActivator
    {

        #region IActivator Members
        object pOwner;
        public event EventHandler OwnerChanged;

        public Activator()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves the owner null until Owner is set.
        /// </summary>
        public Activator(object pOwner)
        {
            this.pOwner = pOwner;
        }

        public object Owner
        {
            get
            {
                return pOwner;
            }
            set
            {
                pOwner = value;
            }
        }

        /// <summary>
        /// Initialize, Start and Stop return at once for any args, including null.
        /// </summary>
        public void Initialize(Dictionary<string, string[]> args)
        {
                return;
        }

        public void Stop(Dictionary<string, string[]> args)
        {
            return;
        }

        public void Start(Dictionary<string, string[]> args)
        {
            return;
        }
        #endregion

       

    }
}
