using System;
using System.Management;

namespace Fenvevo.Host.HostController
{
    /// <summary>
    /// Plain data holder for one installed driver; every string field starts as an empty string
    /// rather than null, so the category checks can call ToLower and ToUpper on them.
    /// </summary>
    public class DriverObject
    {
        public enum EDriverCategory
        {
            /// <summary>
            /// Driver category K-X
            /// </summary>
            eKX = 0,
            /// <summary>
            /// Driver category MINI PCL,
            /// </summary>
            eMINIPCL = 1,
            /// <summary>
            /// Driver category MINI KPDL,
            /// </summary>
            eMINIKPDL = 2,
            /// <summary>
            /// Driver category K-X XPS,
            /// </summary>
            eKXPS = 3,
            /// <summary>
            /// Driver category MINI XPS,
            /// </summary>
            eMINIXPS = 4,
            /// <summary>
            /// Driver category FAX,
            /// </summary>
            eFAX = 5,
            /// <summary>
            /// Driver category for GX,
            /// </summary>
            eGX = 6,
            /// <summary>
            /// Others Driver Category
            /// </summary>
            eOTHER = 10,
            // Kinds the upgrade wizard (018) tells apart; the category read here is none of them.
            eDriverCategoryNotSupported = -1,
            eDriverCategoryCustom = 7,
            eDriverCategoryMicrosoft = 8,
            eDriverCategoryOS = 9
        };
        #region Constructor
        private string _sDriverName = "";
        private string _sHardwareID = "";
        private string _sManufacturer = "";
        private string _sInfFile = "";
        private string _sVersion = "0.0.0.0";
        private string _sDisplayVersion = "0.0.0.0";
        private int _nConfigFlag = 0;
        private string _sDataFile = "";
        public DriverObject()
        {
        }


        #endregion
        /// <summary>
        /// Config flag of driver
        /// </summary>
        public int ConfigFlag
        {
            get
            {
                return this._nConfigFlag;
            }
            set
            {
                this._nConfigFlag = value;
            }
        }

        /// <summary>
        /// Version of driver
        /// </summary>
        public string Version
        {
            get
            {
                return _sVersion;
            }
            set
            {
                _sVersion = value;
            }
        }

        /// <summary>
        /// Display Version from registry
        /// </summary>
        public string DisplayVersion
        {
            get
            {
                return _sDisplayVersion;
            }
            set
            {
                _sDisplayVersion = value;
            }
        }

        /// <summary>
        /// Name of driver
        /// </summary>
        public string DriverName
        {
            get
            {
                return _sDriverName;
            }
            set
            {
                _sDriverName = value;
            }
        }

        /// <summary>
        /// Hardware ID of driver
        /// </summary>
        public string HardwareID
        {
            get
            {
                return _sHardwareID;
            }
            set
            {
                _sHardwareID = value;
            }
        }

        /// <summary>
        /// Manufacturer of driver
        /// </summary>
        public string Manufacturer
        {
            get
            {
                return _sManufacturer;
            }
            set
            {
                _sManufacturer = value;
            }
        }

        /// <summary>
        /// Inf file of driver
        /// </summary>
        public string InfFile
        {
            get
            {
                return _sInfFile;
            }
            set
            {
                _sInfFile = value;
            }
        }
        /// <summary>
        /// Data file of driver
        /// </summary>
        public string DataFile
        {
            get
            {
                return _sDataFile;
            }
            set
            {
                _sDataFile = value;
            }
        }

        /// <summary>
        /// Driver category of driver
        /// </summary>
        public EDriverCategory DriverCategory
        {
            // Computed on every read from DataFile and DriverName, so changing either property
            // changes the category; nothing is cached.
            get
            {
                EDriverCategory rs = EDriverCategory.eOTHER;
                // An empty data file skips all extension checks; only the two named models can
                // then be recognised, and anything else stays eOTHER.
                if (DataFile != "")
                {
                    #region check data filters
                    // Contains, not EndsWith, is used, so ".mdx" anywhere in the path matches. The
                    // checks that follow run in order and the last match wins, so a fax driver
                    // whose name also holds "xps" ends as eFAX.
                    if (DataFile.ToLower().Contains(".mdx")) //this is KX or XPS driver
                    {
                        rs = EDriverCategory.eKX;
                        if (DriverName.ToLower().Contains("xps"))
                        {
                            rs = EDriverCategory.eKXPS;
                        }
                        if (DriverName.ToLower().Contains("fax"))
                        {
                            rs = EDriverCategory.eFAX;
                        }

                        // The GX test runs last for .mdx files and overrides the XPS and fax
                        // results when it returns true.
                        KxInf objinf = new KxInf();
                        bool bIsGx = objinf.IsMdxGx(DataFile);
                        if (bIsGx)
                        {
                            rs = EDriverCategory.eGX;
                        }
                        
                    }

                    // A .dat data file alone sets no category; without one of these two model
                    // names it stays eOTHER.
                    if (DataFile.ToLower().Contains(".dat")) //this is GX driver
                    {
                        //some FS series belong to GX driver
                        if (DriverName.ToUpper().Contains("FS-1016MFP") || DriverName.ToUpper().Contains("FS-1116MFP"))
                        {
                            rs = EDriverCategory.eGX;
                        }
                    }

                    // These run after the .mdx and .dat checks, so a path holding both ".mdx" and
                    // ".gpd" or ".ppd" ends as a MINI category. If both ".gpd" and ".ppd" appear,
                    // ".ppd" wins.
                    if (DataFile.ToLower().Contains(".gpd")) rs = EDriverCategory.eMINIPCL;
                    if (DataFile.ToLower().Contains(".ppd")) rs = EDriverCategory.eMINIKPDL;
                    // The XPS override applies only to MINI results, so a MINI XPS driver is told
                    // apart from a K-X XPS driver by its data file.
                    if (rs == EDriverCategory.eMINIPCL || rs == EDriverCategory.eMINIKPDL)
                    {
                        if (DriverName.ToLower().Contains("xps"))
                        {
                            rs = EDriverCategory.eMINIXPS;
                        }
                    }
                    #endregion
                }
                else
                {
                    if (DriverName.ToUpper().Contains("FS-1016MFP") || DriverName.ToUpper().Contains("FS-1116MFP"))
                    {
                        rs = EDriverCategory.eGX;
                    }
                }
                return rs;
            }
        }
    }
}
