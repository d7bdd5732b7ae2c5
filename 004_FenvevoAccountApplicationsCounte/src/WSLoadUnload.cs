using Fenvevo.Core.Manager;
using Fenvevo.Core.Workspace;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Load - unload implementation
    /// </summary>
    class WSLoadUnload : IWSLoadUnload
    {
        /// <summary>
        /// On application loaded
        /// </summary>
        public void OnLoaded()
        {}

        /// <summary>
        /// On application unload
        /// </summary>
        public void OnUnload()
        {}
    }
}
