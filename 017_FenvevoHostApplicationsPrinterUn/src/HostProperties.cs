#region USING DIRECTIVE

using System;
using System.Collections.Generic;

#endregion USING DIRECTIVE

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard
{
    /// <summary>
    /// This class holds the all host's properties 
    /// </summary>
    /* HOLDING PROPEIRTIES
     * 1) Hostname
     * 2) BIT Type
     * 3) Printer driver parameters
     * 4) ADDITION DRIVER NAME IF ANY
     */
    public class HostProperties
    {
        #region GLOBAL VARIABLES

        /// <summary>
        /// holds hostname
        /// </summary>
        private string hostname;

        /// <summary>
        /// holds bit based os or not
        /// </summary>
        private bool bit_type;

        /// <summary>
        /// holds the additionaldrivernames 
        /// </summary>
        private List<string> additionaldrivernames = new List<string>();

        /// <summary>
        /// holds the instance for PrinterDriverParameters
        /// </summary>
        public List<PrinterDriverParameters> printerdriverproperties = new List<PrinterDriverParameters>();

        #endregion GLOBAL VARIABLES

        #region CONSTRUCTOR

        /// <summary>
        /// This method is constructor for hostproperties constructor initializes the hostname
        /// </summary>
        /// <param name="hostname"></param>
        public HostProperties(string hostname)
        {
            // Goes through the property so the setter stays the single place that stores the name.
            HostName = hostname;
        }

        #endregion CONSTRUCTOR

        #region ENCAPSULATION

        /// <summary>
        /// This is an encapsulation for hostname
        /// </summary>
        public string HostName
        {
            // Compared exactly against host child node text and also passed to the remote
            // uninstall calls.
            get { return hostname; }
            set { hostname = value; }
        }

        /// <summary>
        /// This is an encapsulationfor bit_type
        /// </summary>
        public bool Bit_Type
        {
            // True is shown as 32-bit and false as 64-bit in logs and results.
            get { return bit_type; }
            set { bit_type = value; }
        }

        /// <summary>
        /// This is an encapsulation for additionaldrivernames
        /// </summary>
        public List<string> AdditionalDriverNames
        {
            // Starts empty; the uninstall thread reads the additional driver status from the
            // controller's reply, not from this list.
            get { return additionaldrivernames; }
            set { additionaldrivernames = value; }
        }

        /// <summary>
        /// This is an encapsulation for printerdriverproperties
        /// </summary>
        public List<PrinterDriverParameters> PrinterDriverProperties
        {
            // The backing field is public too, so code can swap the list without going through
            // this property.
            get { return printerdriverproperties; }
            set { printerdriverproperties = value; }
        }

        #endregion ENCAPSULATION
    }
}
