using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;

namespace Fenvevo
{
    /// <summary>
    /// Starts the workbench: loads the add-in file, runs the add-ins' activators and shows the
    /// main window; stops the activators at exit.
    /// </summary>
    public static class Program
    {
        public const string ActivatorsPath = "/Fenvevo/Activators";
        /// <summary>Activators started once the main window has its views and menus.</summary>
        public const string AutoStartPath = "/Fenvevo/Workbench/AutoStart";

        static readonly Dictionary<string, string[]> activatorArgs = new Dictionary<string, string[]>();
        static List<IActivator> activators = new List<IActivator>();

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            WorkbenchForm form = Start(Path.Combine(Application.StartupPath, "Fenvevo.addin"));
            Application.Run(form);
            Stop();
        }

        public static List<IActivator> Activators
        {
            get { return activators; }
        }

        public static WorkbenchForm Start(string addInFile)
        {
            AddInTree.Load(addInFile);
            if (File.Exists(Core.Services.Configuration.Configuration.PropertyFile))
                PropertyService.Load(Core.Services.Configuration.Configuration.PropertyFile);
            WorkbenchForm form = new WorkbenchForm();
            // as Windows Forms does by default, an exception that a command leaves unhandled on the UI
            // thread is shown and the workbench goes on (Mono's Application.Run would end with it)
            Application.ThreadException += (sender, e) => MessageBox.Show(form, e.Exception.Message, form.ApplicationName);
            activators = AddInTree.BuildItems<IActivator>(ActivatorsPath, form);
            foreach (IActivator activator in activators)
            {
                activator.Owner = form;
                activator.Initialize(activatorArgs);
            }
            // the workspace is opened here
            Core.Workspace.WorkspaceManager.Instance.Open();
            foreach (IActivator activator in activators)
                activator.Start(activatorArgs);
            form.BuildViews(Core.Services.Configuration.Configuration.WorkspaceDirectory);
            form.BuildMenus();
            foreach (IActivator autoStart in AddInTree.BuildItems<IActivator>(AutoStartPath, form))
                autoStart.Start(activatorArgs);
            return form;
        }

        public static void Stop()
        {
            Core.Workspace.WorkspaceManager.Instance.Close();
            foreach (IActivator activator in activators)
                activator.Stop(activatorArgs);
            Core.Services.Scheduler.SchedulerManagerFactory.GetSchedulerManager().Shutdown();
        }
    }
}
