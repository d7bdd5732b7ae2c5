namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// One module's step of a feature's workspace migration.
    /// </summary>
    public interface IWSModuleMigration
    {
        /// <summary>
        /// Queues on migrateDatabase the statements that bring this module's tables from oldVersion
        /// to the current version.
        /// </summary>
        void PrepareMigrationSQL(UpdateDatabase migrateDatabase, string oldVersion);

        /// <summary>
        /// Moves this module's data kept outside the database.
        /// </summary>
        void MigrateXmlData(string oldVersion);
    }
}
