using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// An add-in's part of the workspace export and import: writes its files into the export folder
    /// and returns what it wrote; reads them back from an import folder.
    /// Registered under /Fenvevo/Workspace/ImportExport.
    /// </summary>
    public interface IWSImportExport
    {
        Properties GetExportData(string exportDir);
        void ProcessImportData(Properties wsData, string importDir);
    }

    /// <summary>Runs when the workspace opens and closes. Registered under /Fenvevo/Workspace/LoadUnload.</summary>
    public interface IWSLoadUnload
    {
        void OnLoaded();
        void OnUnload();
    }
}
