/*
 * Empties the eight ACC_ tables named below by handing a fixed list of DELETE statements to
 * UpdateDatabase.RunSQL in one call. FeatureName only stores the name that the workspace framework
 * assigns.
 */
using System;
using Fenvevo.Core.Workspace.ExtensionPoints;
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Account.Data.WorkspaceMigration
{
    public class AccountWSClearOut : IWSClearOut, IWSFeature
    {
        private string featureName;

        #region IWorkspaceFeature Members

        public string FeatureName
        {
            get
            {
                return this.featureName;
            }
            set
            {
                featureName = value;
            }
        }

        #endregion


        #region IWSClearOut Members

        public void ClearOutWSData()
        {
            // Child tables come before ACC_DEVICE. ACC_MEDIA_LIST, for example, has a foreign key
            // to ACC_DEVICE, so its rows are already gone when ACC_DEVICE is emptied.
            string[] cmds =
                {
                    "delete from ACC_RESTRICTIONS",
                    "delete from ACC_REPORT_SETTINGS",
                    "delete from ACC_POLLING_ENTRY",
                    "delete from ACC_NOTIF_SETTINGS",
                    "delete from ACC_MEDIA_LIST",
                    "delete from ACC_MEDIA",
                    "delete from ACC_COUNTERS",
                    "delete from ACC_DEVICE",
                };
            try
            {
                new UpdateDatabase().RunSQL(cmds);
            }
            catch (Exception exp)
            {
                // Any failure from RunSQL reaches the caller unchanged in type.
                throw exp;
            }
        }

        #endregion
    }
}
