using System;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// The workbench's main window: its menu and toolbar come from the add-in tree.
    /// </summary>
    public class WorkbenchForm : Form
    {
        public const string MainMenuPath = "/Fenvevo/Workbench/MainMenu";
        public const string ToolbarPath = "/Fenvevo/Workbench/Toolbar";

        static WorkbenchForm instance;

        readonly MenuStrip mainMenu = new MenuStrip();
        readonly ToolStrip toolBar = new ToolStrip();
        readonly StatusStrip statusBar = new StatusStrip();

        public WorkbenchForm()
        {
            instance = this;
            Text = ApplicationName;
            Size = new System.Drawing.Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            statusBar.Items.Add(new ToolStripStatusLabel());
            Controls.Add(statusBar);
            Controls.Add(toolBar);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;
            Application.Idle += UpdateToolbar;
        }

        public static WorkbenchForm Instance
        {
            get { return instance; }
        }

        public string ApplicationName
        {
            get { return "Fenvevo"; }
        }

        public string HelpFilePath
        {
            get { return Path.Combine(Application.StartupPath, "Fenvevo.chm"); }
        }

        public MenuStrip MainMenu
        {
            get { return mainMenu; }
        }

        public ToolStrip ToolBar
        {
            get { return toolBar; }
        }

        /// <summary>Fills the menu and the toolbar from the add-in tree.</summary>
        public void BuildMenus()
        {
            MenuService.AddItemsToMenu(mainMenu.Items, this, MainMenuPath);
            MenuService.AddItemsToMenu(toolBar.Items, this, ToolbarPath);
        }

        void UpdateToolbar(object sender, EventArgs e)
        {
            MenuService.UpdateStatus(toolBar.Items);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.Idle -= UpdateToolbar;
            base.OnFormClosed(e);
        }
    }
}
