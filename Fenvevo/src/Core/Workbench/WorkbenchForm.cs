/*
 * Holds the workbench main window, reachable through a static instance that the constructor sets.
 * The window is built by constructing it, then calling BuildMenus and BuildViews. BuildViews also
 * sets the quick-view file, which the add, update and delete methods write to. The left tree has
 * one top-level node per manager view, with child nodes for its quick views. Node Tags hold an
 * IManagerView or a QuickView, and tab page Tags hold the IManagerView. Selecting a node switches
 * to that view's tab and hands the view the quick view's properties. The quick views live in
 * memory, and every change rewrites the whole list to the workspace file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// The workbench's main window: its menu and toolbar come from the add-in tree; the manager
    /// views are its tabs, listed on the left with their quick views.
    /// </summary>
    public class WorkbenchForm : Form
    {
        public const string MainMenuPath = "/Fenvevo/Workbench/MainMenu";
        public const string ToolbarPath = "/Fenvevo/Workbench/Toolbar";
        public const string ManagerViewsPath = "/Fenvevo/Workbench/ManagerViews";
        public const string QuickViewsFileName = "QuickViews.xml";

        /// <summary>
        /// Set by the constructor. OptionsDialog and AskName reach the form through it.
        /// </summary>
        static WorkbenchForm instance;

        readonly MenuStrip mainMenu = new MenuStrip();
        readonly ToolStrip toolBar = new ToolStrip();
        readonly StatusStrip statusBar = new StatusStrip();
        readonly ToolStripTextBox searchBox = new ToolStripTextBox();
        readonly TreeView viewTree = new TreeView();
        readonly TabControl viewTabs = new TabControl();
        readonly ImageList viewImages = new ImageList();
        readonly List<IManagerView> managerViews = new List<IManagerView>();
        /// <summary>
        /// Replaced by BuildViews with the quick views stored in the workspace file.
        /// </summary>
        List<QuickView> quickViews = new List<QuickView>();
        string quickViewsFile;

        public WorkbenchForm()
        {
            instance = this;
            Text = ApplicationName;
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.FixedPanel = FixedPanel.Panel1;
            // The left pane's width is set when the form loads. FixedPanel keeps that width while
            // the window resizes.
            Load += delegate { split.SplitterDistance = 200; };
            viewTree.Dock = DockStyle.Fill;
            viewTree.HideSelection = false;
            viewTree.ImageList = viewImages;
            viewTree.AfterSelect += delegate { ShowSelectedNode(); };
            viewTree.ContextMenuStrip = new ContextMenuStrip();
            viewTree.ContextMenuStrip.Items.Add("Delete Quick View", null, delegate { DeleteQuickView(); });
            // The menu opens only on a quick view of the shown view, so DeleteQuickView always has
            // one to work on.
            viewTree.ContextMenuStrip.Opening += (s, e) => e.Cancel = SelectedQuickView == null;
            viewTabs.Name = "ManagerViews";
            viewTabs.Dock = DockStyle.Fill;
            // the top-level menus' conditions follow the shown view (the Output menu of the host views)
            viewTabs.SelectedIndexChanged += delegate { MenuService.UpdateStatus(mainMenu.Items); };
            split.Panel1.Controls.Add(viewTree);
            split.Panel2.Controls.Add(viewTabs);
            searchBox.Name = "Search";
            searchBox.ToolTipText = "Search: a filter expression of the view's columns, e.g. HOST_NAME like '*PC*'";
            // Mono's toolbar lays a text box out at its preferred size, which its minimum sets
            searchBox.TextBox.MinimumSize = new Size(200, 0);
            // Pressing Enter in the box and clicking the Search button both run Search.
            searchBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Search(); };
            toolBar.Items.Add(searchBox);
            toolBar.Items.Add("Search", null, delegate { Search(); });
            statusBar.Items.Add(new ToolStripStatusLabel());
            Controls.Add(split);
            Controls.Add(statusBar);
            Controls.Add(toolBar);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;
            // Toolbar item states are re-evaluated at every idle. OnFormClosed removes the handler
            // from the static event.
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

        public List<IManagerView> ManagerViews
        {
            get { return managerViews; }
        }

        /// <summary>The view of the shown tab.</summary>
        public IManagerView ActiveManagerView
        {
            // Tab Tags are set in BuildViews. The result is null when no tab is shown or once the
            // tabs are disposed.
            get { return viewTabs.IsDisposed || viewTabs.SelectedTab == null ? null : (IManagerView)viewTabs.SelectedTab.Tag; }
        }

        /// <summary>The quick view chosen on the left, while its view is shown.</summary>
        public QuickView SelectedQuickView
        {
            get
            {
                QuickView quickView = viewTree.SelectedNode == null ? null : viewTree.SelectedNode.Tag as QuickView;
                // A quick view stays selected in the tree when the user switches tabs directly.
                // This check makes update, delete and the change mark act only on a quick view of
                // the visible view.
                return quickView != null && quickView.ManagerView == ActiveManagerView ? quickView : null;
            }
        }

        /// <summary>Fills the menu and the toolbar from the add-in tree.</summary>
        public void BuildMenus()
        {
            // The form is passed as the caller object of the items.
            MenuService.AddItemsToMenu(mainMenu.Items, this, MainMenuPath);
            MenuService.AddItemsToMenu(toolBar.Items, this, ToolbarPath);
        }

        /// <summary>Makes the registered manager views and the workspace's quick views.</summary>
        public void BuildViews(string workspaceDirectory)
        {
            foreach (Codon codon in AddInTree.GetCodonsAt(ManagerViewsPath))
            {
                // Only codons whose failed condition means Exclude are skipped. Other failed
                // actions still create the view.
                if (codon.GetFailedAction(this) == ConditionFailedAction.Exclude)
                    continue;
                IManagerView view = (IManagerView)codon.CreateObject();
                // The codon id becomes the view id. Stored quick views refer to it through their
                // managerView attribute, and manual ones keep their item ids under it.
                view.ViewId = codon.Id;
                managerViews.Add(view);
                // The label goes through StringParser, and the tree node reuses the tab text.
                TabPage page = new TabPage(StringParser.Parse(codon.Properties["label"]));
                page.Tag = view;
                view.Control.Dock = DockStyle.Fill;
                page.Controls.Add(view.Control);
                viewTabs.TabPages.Add(page);
                TreeNode node = new TreeNode(page.Text);
                node.Tag = view;
                // The index is -1 when the view has no image.
                node.ImageIndex = node.SelectedImageIndex = AddImage(view.DefaultViewImage);
                viewTree.Nodes.Add(node);
            }
            quickViewsFile = Path.Combine(workspaceDirectory, QuickViewsFileName);
            // Quick views are loaded only after every view is added, so each entry can find its
            // manager view by id.
            quickViews = QuickView.Load(quickViewsFile, managerViews);
            foreach (QuickView quickView in quickViews)
                AddQuickViewNode(quickView);
            viewTree.ExpandAll();
        }

        /// <summary>Shows the whole view, as a click on its name on the left does.</summary>
        public void ShowView(IManagerView view)
        {
            // First throws when the view has no top-level node. If the node was already selected,
            // setting it raises no AfterSelect, so the explicit call still resets the view to all
            // rows.
            viewTree.SelectedNode = viewTree.Nodes.Cast<TreeNode>().First(node => node.Tag == view);
            ShowSelectedNode();
        }

        public QuickView FindQvById(string id)
        {
            // Returns null when no quick view has that id.
            return quickViews.Find(quickView => quickView.ViewID == id);
        }

        /// <summary>Saves the shown view as a new quick view: 1 dynamic, 2 manual.</summary>
        public void AddQuickView(int type)
        {
            // With no active view no name is asked for. An empty or cancelled name adds nothing.
            string name = ActiveManagerView == null ? null : AskName();
            if (!string.IsNullOrEmpty(name))
                AddQuickView(type, name);
        }

        public void AddQuickView(int type, string name)
        {
            // The new quick view belongs to the active tab's view and gets a new GUID as its id.
            QuickView quickView = new QuickView(Guid.NewGuid().ToString(), name, type, ActiveManagerView);
            quickView.TakeFromView();
            quickViews.Add(quickView);
            SaveQuickViews();
            // Selecting the new node raises AfterSelect, which shows the view through the new
            // quick view's properties.
            viewTree.SelectedNode = AddQuickViewNode(quickView);
        }

        /// <summary>The selected quick view takes the view's current criteria or selection.</summary>
        public void UpdateQuickView()
        {
            QuickView quickView = SelectedQuickView;
            if (quickView == null)
                return;
            quickView.TakeFromView();
            SaveQuickViews();
            // Clears the " *" mark once the stored view matches the shown one again.
            SetQuickViewChanged(false);
        }

        /// <summary>Marks the selected quick view as differing from what the view shows.</summary>
        public void SetQuickViewChanged(bool changed)
        {
            QuickView quickView = SelectedQuickView;
            if (quickView != null)
                viewTree.SelectedNode.Text = quickView.ViewName + (changed ? " *" : "");
        }

        public void SaveQuickViews()
        {
            QuickView.Save(quickViewsFile, quickViews);
        }

        void DeleteQuickView()
        {
            QuickView quickView = SelectedQuickView;
            // The list and file are updated and the node is removed. Listeners then get an
            // asynchronous DELETED_MY_VIEW event carrying the removed quick view's id.
            quickViews.Remove(quickView);
            SaveQuickViews();
            viewTree.SelectedNode.Remove();
            GlobalEventArgs args = new GlobalEventArgs("DELETED_MY_VIEW");
            args["Id"] = quickView.ViewID;
            EventManagerFactory.GetEventManager().FireAsynchronizedEvent(args.EventType, this, args);
        }

        TreeNode AddQuickViewNode(QuickView quickView)
        {
            TreeNode node = new TreeNode(quickView.ViewName);
            node.Tag = quickView;
            Image image = quickView.Type == QuickView.Dynamic ? quickView.ManagerView.DynamicViewImage : quickView.ManagerView.ManualViewImage;
            node.ImageIndex = node.SelectedImageIndex = AddImage(image);
            // The node goes under the top-level node whose Tag is its manager view.
            foreach (TreeNode viewNode in viewTree.Nodes)
                if (viewNode.Tag == quickView.ManagerView)
                    viewNode.Nodes.Add(node);
            return node;
        }

        int AddImage(Image image)
        {
            if (image == null)
                return -1;
            // Each call appends an image, even one already in the list, and returns the new last
            // index.
            viewImages.Images.Add(image);
            return viewImages.Images.Count - 1;
        }

        void ShowSelectedNode()
        {
            QuickView quickView = viewTree.SelectedNode.Tag as QuickView;
            // Top-level nodes hold an IManagerView; child nodes hold a QuickView.
            IManagerView view = quickView != null ? quickView.ManagerView : (IManagerView)viewTree.SelectedNode.Tag;
            foreach (TabPage page in viewTabs.TabPages)
                if (page.Tag == view)
                    viewTabs.SelectedTab = page;
            // Null properties ask the view for its whole content; a quick view passes its stored
            // criteria, ids, columns and sort.
            view.Select(quickView == null ? null : quickView.Properties);
        }

        void Search()
        {
            try
            {
                // Any exception from the view's search is shown in a message box instead of
                // leaving the handler.
                if (ActiveManagerView != null)
                    ActiveManagerView.Search(searchBox.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, ApplicationName);
            }
        }

        static string AskName()
        {
            using (Form dialog = new Form())
            {
                TextBox name = new TextBox();
                Button ok = new Button();
                dialog.Text = "Quick View Name";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.ClientSize = new Size(300, 70);
                name.Name = "Name";
                name.SetBounds(10, 10, 280, 20);
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(215, 40, 75, 23);
                dialog.Controls.Add(name);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                // The name is trimmed, so a blank name becomes empty. Closing the dialog any other
                // way returns null, so AddQuickView adds nothing.
                return dialog.ShowDialog(instance) == DialogResult.OK ? name.Text.Trim() : null;
            }
        }

        void UpdateToolbar(object sender, EventArgs e)
        {
            MenuService.UpdateStatus(toolBar.Items);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Detaches from the static Idle event, which would otherwise keep calling into the
            // closed form.
            Application.Idle -= UpdateToolbar;
            base.OnFormClosed(e);
        }
    }
}
