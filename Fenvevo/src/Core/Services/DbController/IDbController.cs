using System.Data.Common;

namespace Fenvevo.Core.Services.DbController
{
    /// <summary>
    /// Makes the ADO.NET objects of the workspace database. Connections are handed out closed.
    /// </summary>
    public interface IDbController
    {
        DbConnection CreateConnection();

        DbDataAdapter CreateDataApdaper();

        DbCommand CreateCommand();

        DbParameter CreateParameter();
    }
}
