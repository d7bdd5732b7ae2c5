/*
 * Holds driver entries in an untyped list: Add builds a DriverObject from its name, hardware ID,
 * manufacturer, inf, config flag, version and data file and stores it, and the indexer casts each
 * entry back to DriverObject on read.
 */
using System;

namespace Fenvevo.Host.HostController
{
    public class DriverList
    {
        #region Constructor
        System.Collections.ArrayList m_list = new System.Collections.ArrayList();
        #endregion
        public int Add(string sDriverName, string sHardwareID, string sMFG, string sInf,int nConfigFlag, string sVersion,string sDataFile)
        {
            DriverObject obj= new DriverObject();
            obj.DriverName = sDriverName;
            obj.HardwareID = sHardwareID;
            obj.Manufacturer = sMFG;
            obj.InfFile = sInf;
            obj.ConfigFlag = nConfigFlag;
            obj.Version = sVersion;
            obj.DataFile = sDataFile;
            // ArrayList.Add returns the new entry's zero-based index, so the first call returns 0
            // and the caller can later read that entry back through the indexer.
            return m_list.Add(obj);

        }

        public int Count
        {
            get
            {
                return m_list.Count;
            }
        }
        public DriverObject this[int index]
        {
            get
            {
                return (DriverObject)m_list[index];
            }
        }
    }
}
