#region USING DIRECTIVE

using System.Collections.Generic;

#endregion USING DIRECTIVE

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// This is a main class which is used to ge the all user inputs
    /// </summary>
    internal class UnInstallationParam
    {
        #region GLOBAL VARIABLES

        /// <summary>
        /// Holding available host list in list form
        /// </summary>
        private List<HostProperties> availablehostlist = new List<HostProperties>();

        /// <summary>
        /// Holding USER INPUT
        /// </summary>
        private List<HostProperties> hostPropertyList = new List<HostProperties>();

        /// <summary>
        /// holds SourceType whether from add button or from list menu
        /// </summary>
        private SourceType sourcetype;

        #endregion GLOBAL VARIABLES

        #region ENCAPSULATION

        /// <summary>
        /// This is an encapsulation for hostPropertyList
        /// </summary>
        public List<HostProperties> HostPropertyList
        {
            // Hosts the user picked for uninstall; DVUnInstallThreadClass indexes this list by its
            // host index.
            get { return hostPropertyList; }
            set { hostPropertyList = value; }
        }

        /// <summary>
        /// This is an encapsulation for availablehostlist
        /// </summary>
        public List<HostProperties> AvailableHosts
        {
            // Every host offered to the user, as opposed to those actually selected in
            // HostPropertyList.
            get { return availablehostlist; }
            set { availablehostlist = value; }
        }

        /// <summary>
        /// This is an encapsulation for sourcetype
        /// </summary>
        public SourceType SourceType
        {
            // Records whether hosts came from the add button or from the list menu.
            get { return sourcetype; }
            set { sourcetype = value; }
        }

        #endregion ENCAPSULATION
    }
}
