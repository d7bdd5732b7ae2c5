using System.Collections.Generic;
using System.Data.Common;
using Fenvevo.Core.Services.DbController;

namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// Runs statements on the workspace database, each batch in one transaction.
    /// </summary>
    public class UpdateDatabase
    {
        private readonly List<string> preparedSQL = new List<string>();

        /// <summary>
        /// Queues a statement for the next RunSQL().
        /// </summary>
        public void PrepareSQL(string sql)
        {
            preparedSQL.Add(sql);
        }

        /// <summary>
        /// Runs the queued statements in the order they were queued, and empties the queue.
        /// </summary>
        public void RunSQL()
        {
            RunSQL(preparedSQL.ToArray());
            preparedSQL.Clear();
        }

        /// <summary>
        /// Runs the statements in order; all of them take effect, or none.
        /// </summary>
        public void RunSQL(string[] sqls)
        {
            using (DbConnection connection = DbControllerFactory.GetDbController().CreateConnection())
            {
                connection.Open();
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string sql in sqls)
                    {
                        using (DbCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = sql;
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
