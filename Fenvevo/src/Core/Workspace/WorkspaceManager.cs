using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using FirebirdSql.Data.FirebirdClient;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace.ExtensionPoints;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Host.Data.HostInfoData;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// The workspace: a folder (Configuration.WorkspaceDirectory) holding its database and the
    /// version of that database. The features' migrations and clear-outs are registered in the
    /// add-in tree.
    /// </summary>
    public sealed class WorkspaceManager
    {
        /// <summary>
        /// The version a workspace has once every migration ran; the migrations leave it as it is.
        /// </summary>
        public const string CurrentVersion = "1.5";

        /// <summary>
        /// The oldest version the migrations know; a new database starts from it and so gets every
        /// table.
        /// </summary>
        public const string OldestVersion = "1.0";

        public const string DatabaseFileName = "Workspace.fdb";

        public const string VersionFileName = "Workspace.version";

        const string MigrationsPath = "/Fenvevo/Workspace/Migrations";

        const string ClearOutsPath = "/Fenvevo/Workspace/ClearOuts";

        const string ImportExportPath = "/Fenvevo/Workspace/ImportExport";

        const string LoadUnloadPath = "/Fenvevo/Workspace/LoadUnload";

        List<IWSLoadUnload> loadUnloads = new List<IWSLoadUnload>();

        /// <summary>The list of the add-ins' export data in an exported workspace's folder.</summary>
        public const string ExportListFileName = "Workspace.xml";

        private static readonly WorkspaceManager instance = new WorkspaceManager();

        private WorkspaceManager()
        {
        }

        public static WorkspaceManager Instance
        {
            get { return instance; }
        }

        public bool IsOpen { get; private set; }

        public string ApplicationName
        {
            get { return WorkbenchForm.Instance.ApplicationName; }
        }

        /// <summary>
        /// Opens the workspace the settings name: a folder without a database gets a new one, and
        /// a database older than the current version is migrated.
        /// </summary>
        public void Open()
        {
            string folder = Services.Configuration.Configuration.WorkspaceDirectory;
            string versionFile = Path.Combine(folder, VersionFileName);
            if (!File.Exists(Path.Combine(folder, DatabaseFileName)))
            {
                Directory.CreateDirectory(folder);
                // The database server writes the file under its own user.
                if (Path.DirectorySeparatorChar == '/')
                {
                    chmod(folder, 0x1FF); // rwxrwxrwx
                }
                FbConnection.CreateDatabase(FbDbController.ConnectionString);
                File.WriteAllText(versionFile, OldestVersion);
            }
            string version = File.ReadAllText(versionFile).Trim();
            if (version != CurrentVersion)
            {
                List<IWSMigration> migrations = AddInTree.BuildItems<IWSMigration>(MigrationsPath, this);
                BackgroundWorker progress = new BackgroundWorker();
                progress.WorkerReportsProgress = true;
                for (int i = 0; i < migrations.Count; i++)
                {
                    migrations[i].MigrateWSData(version, progress, i * 100 / migrations.Count, (i + 1) * 100 / migrations.Count);
                }
                File.WriteAllText(versionFile, CurrentVersion);
            }
            IsOpen = true;
            loadUnloads = AddInTree.BuildItems<IWSLoadUnload>(LoadUnloadPath, this);
            foreach (IWSLoadUnload loadUnload in loadUnloads)
                loadUnload.OnLoaded();
        }

        /// <summary>Tells the add-ins that the workspace closes.</summary>
        public void Close()
        {
            foreach (IWSLoadUnload loadUnload in loadUnloads)
                loadUnload.OnUnload();
            loadUnloads.Clear();
            IsOpen = false;
        }

        /// <summary>
        /// Writes each add-in's workspace data into the folder, with the list of what each wrote.
        /// </summary>
        public void Export(string folder)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("Workspace"));
            foreach (Codon codon in AddInTree.GetCodonsAt(ImportExportPath))
            {
                Properties data = ((IWSImportExport)codon.CreateObject()).GetExportData(folder);
                XmlElement addIn = document.CreateElement("AddIn");
                addIn.SetAttribute("id", codon.Id);
                foreach (string key in data.Keys)
                    addIn.SetAttribute(key, data[key]);
                document.DocumentElement.AppendChild(addIn);
            }
            document.Save(Path.Combine(folder, ExportListFileName));
        }

        /// <summary>Hands each add-in its data from an exported workspace's folder.</summary>
        public void Import(string folder)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(folder, ExportListFileName));
            foreach (Codon codon in AddInTree.GetCodonsAt(ImportExportPath))
            {
                XmlElement addIn = (XmlElement)document.SelectSingleNode("/Workspace/AddIn[@id='" + codon.Id + "']");
                if (addIn == null)
                    continue;
                Properties data = new Properties();
                foreach (XmlAttribute attribute in addIn.Attributes)
                    data[attribute.Name] = attribute.Value;
                ((IWSImportExport)codon.CreateObject()).ProcessImportData(data, folder);
            }
            ShowDataAnew();
        }

        /// <summary>
        /// Empties the workspace's data; its tables stay.
        /// </summary>
        public void ClearOut()
        {
            foreach (IWSClearOut clearOut in AddInTree.BuildItems<IWSClearOut>(ClearOutsPath, this))
            {
                clearOut.ClearOutWSData();
            }
            ShowDataAnew();
        }

        /// <summary>The views read the workspace's data anew, as it now is.</summary>
        void ShowDataAnew()
        {
            HostDataManager.Instance.HostDataSource.Refresh();
            foreach (string eventType in new string[] { DeviceInfoMemoryDB.UpdateDeviceEvent, HostDataManager.EVENT_HOST_UPDATE_HOST, HostDataManager.EVENT_HOST_UPDATE_DRIVER, HostDataManager.EVENT_HOST_UPDATE_QUEUE })
                EventManagerFactory.GetEventManager().FireAsynchronizedEvent(eventType, this, new GlobalEventArgs(eventType));
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, int mode);
    }
}
