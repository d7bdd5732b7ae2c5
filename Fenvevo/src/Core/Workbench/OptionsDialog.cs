/*
 * Builds the options dialog from option nodes created at an add-in tree path. Each node supplies a
 * tree node, and its Tag is the page control shown on the right when that node is selected. OK
 * asks every node to save in tree order and closes the dialog only when all of them succeed. F1
 * opens the workbench help file at the topic of the selected node. OptionsCommand shows a new
 * dialog modally over the workbench.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>A page of Tools > Options, registered under /Fenvevo/Workbench/OptionNodes; its tree node's Tag is the page's control.</summary>
    public interface IOptionNode
    {
        /// <summary>
        /// Called once per node in the constructor. The returned node's Tag must be a Control,
        /// because ShowPage casts it to one.
        /// </summary>
        TreeNode GetTreeNode();
        /// <summary>Keeps what the page shows; false keeps the dialog open.</summary>
        bool Save();
        Properties Properties { get; set; }
        string HelpTopic { get; }
    }

    /// <summary>Tools > Options: the registered option nodes on the left, the chosen one's page on the right; OK saves every page.</summary>
    public class OptionsDialog : Form
    {
        public const string OptionNodesPath = "/Fenvevo/Workbench/OptionNodes";
        /// <summary>
        /// Holds the nodes in add-in order, so nodes[i] belongs to tree.Nodes[i]. The help lookup
        /// depends on that index match.
        /// </summary>
        readonly List<IOptionNode> nodes;
        readonly TreeView tree = new TreeView();
        readonly Panel page = new Panel();

        public OptionsDialog()
        {
            Name = "OptionsDialog";
            Text = "Options";
            ClientSize = new Size(640, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            tree.Name = "OptionNodes";
            tree.SetBounds(8, 8, 180, 370);
            tree.HideSelection = false;
            page.Name = "OptionPage";
            page.SetBounds(196, 8, 436, 370);
            Button ok = new Button { Name = "OK", Text = "OK", Bounds = new Rectangle(476, 388, 75, 24) };
            // Cancel closes the dialog through its DialogResult without saving. OK has no
            // DialogResult, so that Save can keep the dialog open.
            Button cancel = new Button { Name = "Cancel", Text = "Cancel", Bounds = new Rectangle(557, 388, 75, 24), DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Save(); };
            Controls.AddRange(new Control[] { tree, page, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // The dialog is passed as the caller object of the built items.
            nodes = AddInTree.BuildItems<IOptionNode>(OptionNodesPath, this);
            foreach (IOptionNode node in nodes)
                tree.Nodes.Add(node.GetTreeNode());
            // This handler is attached before the first node is selected below, so that selection
            // already shows its page.
            tree.AfterSelect += delegate { ShowPage(); };
            HelpRequested += delegate
            {
                if (tree.SelectedNode != null)
                    Help.ShowHelp(this, WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, nodes[tree.SelectedNode.Index].HelpTopic);
            };
            if (tree.Nodes.Count > 0)
                tree.SelectedNode = tree.Nodes[0];
        }

        void ShowPage()
        {
            // Clear only detaches the previous page control and does not dispose it, so the same
            // page can be shown again later.
            page.Controls.Clear();
            Control control = (Control)tree.SelectedNode.Tag;
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
        }

        void Save()
        {
            // The first node that returns false stops the loop. Pages before it have already
            // saved, pages after it are not saved, and the dialog stays open.
            foreach (IOptionNode node in nodes)
                if (!node.Save())
                    return;
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Tools > Options.</summary>
    public class OptionsCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            // Each run builds a fresh dialog with fresh option nodes, and disposes it once
            // ShowDialog returns.
            using (OptionsDialog dialog = new OptionsDialog())
                dialog.ShowDialog(WorkbenchForm.Instance);
        }
    }
}
