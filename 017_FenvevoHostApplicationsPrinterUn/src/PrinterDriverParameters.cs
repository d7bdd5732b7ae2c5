using System.Collections.Generic;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// This class specifies about the driver name , printer names  under the driver and driver checked or not
    /// </summary>
    /* It holds the following properties 
     *  1) Driver Name
     *  2) Printer Names which are under driver
     *  3) Driver Checked or not 
     */
    public class PrinterDriverParameters
    {
        #region LOCAL VARIABLES
        private string drivername;
        /// <summary>
        /// Starts empty rather than null, so a driver with no printers gives a count of 0, and the
        /// thread logs that as no printers.
        /// </summary>
        private List<string> printernames = new List<string>();
        private string additionaldriver;
        private bool driverchecked;
        private string drivertype;
        #endregion

        #region ENCAPSULATION
       
        /// <summary>
        /// This is an encapsulation for drivername
        /// </summary>
        public string DriverName
        {
            // Must match the driver node's text exactly, or the thread skips this driver.
            get { return drivername; }
            set { drivername = value; }
        }

        /// <summary>
		/// This is an encapsulation for printernames
		/// </summary>
        public List<string> PrinterNames
        {
            get { return printernames; }
            set { printernames = value; }
        }

        /// <summary>
        /// This is an encapsulation for driverchecked
        /// </summary>
        public bool DriverChecked 
        {
            // Whether the user ticked this driver; the uninstall thread does not read it.
            get { return driverchecked; }
            set { driverchecked = value; }
        }


        
        /// <summary>
        /// This is an encapusulation for drivertype
        /// </summary>
        public string DriverType
        {
            // Plain text with no checked set of values.
            get { return drivertype; }
            set { drivertype = value; }
        }
        #endregion
    }
}
