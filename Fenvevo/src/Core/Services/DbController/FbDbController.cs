using System.Data.Common;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using Fenvevo.Core.Workspace;

namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// The workspace database on the Firebird server that the settings name. The database file
    /// lies in the open workspace's folder.
    /// </summary>
    internal class FbDbController : IDbController
    {
        /// <summary>
        /// Connection string of the database in the current workspace folder.
        /// </summary>
        internal static string ConnectionString
        {
            get
            {
                FbConnectionStringBuilder builder = new FbConnectionStringBuilder();
                builder.DataSource = Configuration.Configuration.DatabaseHost;
                builder.Port = Configuration.Configuration.DatabasePort;
                builder.UserID = Configuration.Configuration.DatabaseUser;
                builder.Password = Configuration.Configuration.DatabasePassword;
                builder.Database = Path.Combine(Configuration.Configuration.WorkspaceDirectory, WorkspaceManager.DatabaseFileName);
                builder.Charset = "UTF8";
                return builder.ToString();
            }
        }

        public DbConnection CreateConnection()
        {
            return new FbConnection(ConnectionString);
        }

        public DbDataAdapter CreateDataApdaper()
        {
            return new FbDataAdapter();
        }

        public DbCommand CreateCommand()
        {
            return new FbCommand();
        }

        public DbParameter CreateParameter()
        {
            return new FbParameter();
        }
    }
}
