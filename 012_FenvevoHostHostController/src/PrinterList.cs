/*
 * Keeps PrinterObject entries in an untyped list that can be emptied and refilled. Add fills a new
 * printer's name and inherited driver fields, stores it, and hands the same instance back so the
 * caller can set the remaining printer properties, such as port or share settings, on the stored
 * entry.
 */
using System;

namespace Fenvevo.Host.HostController
{
    public class PrinterList
    {
        #region Constructor
        System.Collections.ArrayList m_list = new System.Collections.ArrayList();
        #endregion
        public PrinterObject Add(string sPrinterName, string sDriverName, string sHardwareID, string sMFG, string sInf, int nConfigFlag, string sVersion, string sDataFile)
        {
            PrinterObject obj = new PrinterObject();
            obj.PrinterName = sPrinterName;
            obj.DriverName = sDriverName;
            obj.HardwareID = sHardwareID;
            obj.Manufacturer = sMFG;
            obj.InfFile = sInf;
            obj.ConfigFlag = nConfigFlag;
            obj.Version = sVersion;
            obj.DataFile = sDataFile;
            m_list.Add(obj);
            return obj;

        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }
        public void Clear()
        {
            // Clear only drops the list's references, so objects already returned from Add stay
            // usable by callers that hold them.
            m_list.Clear();
        }

        public PrinterObject this[int index]
        {
            get
            {
                return (PrinterObject)m_list[index];
            }
        }
    }
}
