/*
 * Empties the host tables of the workspace database by passing a batch of four delete statements
 * to a new UpdateDatabase in a single RunSQL call. FeatureName is a plain stored property.
 */
using System;
using Fenvevo.Host.Feature;
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Core.Workspace.ExtensionPoints;

namespace Fenvevo.Host.Data.WorkspaceMigration
{
    public class HostWSClearOut:IWSClearOut 
    {
        private string featureName;

        #region IWSClearOut Members

        public void ClearOutWSData()
        {
            // HOST_HOST_INFO is deleted last, after the queue, driver and excluded-host tables
            // that also carry HOST_NAME columns.
            string[] dataToClear = new string[]{
                    "delete from HOST_EXCLUDED_HOST",
                    "delete from HOST_QUEUE_INFO",
                    "delete from HOST_DRIVER_INFO",
                    "delete from HOST_HOST_INFO"
                };
          
            try
            {
                UpdateDatabase updateDatabase = new UpdateDatabase();
                updateDatabase.RunSQL(dataToClear);
            }
            catch (Exception ex)
            {
              throw ex;
            }
        }

        #endregion

        #region IWSFeature Members

        public string FeatureName
        {
            get
            {
                return featureName;
            }
            set
            {
                featureName = value;
            }
        }

        #endregion
    }
}
