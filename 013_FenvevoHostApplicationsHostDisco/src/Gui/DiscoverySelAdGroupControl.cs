/*
 * Wizard step that shows the Active Directory tree, starting at the default DirectoryEntry, and
 * lets the user pick one entry whose Path becomes param.SelectedAdGroup. Children load lazily.
 * Expanding a node clears it, appends a loading marker and starts a BackgroundWorker keyed by the
 * entry Path in hashBWInsertNodes. The worker enumerates children off the UI thread and hands each
 * one back through ReportProgress, where the UI thread adds the tree node. Completion strips the
 * marker and drops the key; collapsing cancels any running worker and restores a placeholder
 * child, and disposal cancels every worker still busy.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.DirectoryServices;
using Fenvevo.Host.Services.HostDiscovery;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
	public class DiscoverySelAdGroupControl : UserControl,IDiscoveryStep
	{
		/// <summary>
		/// Appended to a node's text while its children load and removed by matching the suffix and
		/// cutting its length, so "Users ..." becomes "Users" again.
		/// </summary>
		private const string LOADING_MARKER = " ...";

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView tView;
		private DiscoveryWizard parentWizard;
		
		private System.ComponentModel.IContainer components = null;
				
		private bool adTreeInitialized = false;
		/// <summary>
		/// Maps a DirectoryEntry Path string to the worker loading that node's children, so there
		/// is at most one worker per path and a second expand of a node that is still loading
		/// starts nothing.
		/// </summary>
		private Hashtable hashBWInsertNodes = new Hashtable();
		
		private log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");
				
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverySelAdGroupControl));
			this.label1 = new System.Windows.Forms.Label();
			this.tView = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tView
			// 
			resources.ApplyResources(this.tView, "tView");
			this.tView.Name = "tView";
			this.tView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
									((System.Windows.Forms.TreeNode)(resources.GetObject("tView.Nodes")))});
			this.tView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tView_BeforeExpand);
			this.tView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tView_BeforeCollapse);
			this.tView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tView_AfterSelect);
			// 
			// DiscoverySelAdGroupControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tView);
			this.Controls.Add(this.label1);
			this.Name = "DiscoverySelAdGroupControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>
		/// A directory failure is logged and swallowed so the control still builds; AdInitialized
		/// then reports false.
		/// </summary>
		public DiscoverySelAdGroupControl()
		{
			InitializeComponent();
			try
			{
				InitTreeView();
				adTreeInitialized = true;
			}
			catch(Exception exc)
			{
				logger.Warn("DiscoverySelAdGroupControl failed to init AD groups... "+exc);
				logger.Warn(exc.StackTrace);
			}
			
			this.Disposed += new EventHandler(DiscoverySelAdGroupControl_Disposed);
		}

		/// <summary>
		/// Only requests cancellation; workers check CancellationPending between children, so a
		/// worker may still finish its current enumeration step.
		/// </summary>
		private void DiscoverySelAdGroupControl_Disposed(object sender, EventArgs e)
		{
			try
			{
				if(hashBWInsertNodes!=null)
				{
					foreach(BackgroundWorker bw in hashBWInsertNodes.Values)
						if(bw!=null && bw.IsBusy) bw.CancelAsync();
				}
			}
			catch{}
		}
		
		public DiscoveryWizard ParentWizard
		{
			get { return parentWizard; }
			set { parentWizard = value; }
		}
		
		public bool AdInitialized
		{
			get { return adTreeInitialized; }
		}
		
		/// <summary>
		/// The parameterless DirectoryEntry binds to the default root, whose "name" labels the
		/// single top node. The entry is stored in Tag because every later step reads Path from
		/// Tag. Children arrive asynchronously, so EndUpdate runs before any of them are added.
		/// </summary>
		private void InitTreeView()
		{
			logger.Debug("DiscoverySelAdGroupControl start to load active directory...");
			
			DirectoryEntry root = new DirectoryEntry();
			if(root!=null)
			{
				tView.Nodes.Clear();
				
				tView.BeginUpdate();
				
				logger.Debug("DiscoverySelAdGroupControl insert root node...");
				
				TreeNode t = tView.Nodes.Add(GetEntryProperty(root, "name"));
				t.Tag = root;

				logger.Debug("DiscoverySelAdGroupControl insert child nodes...");
				LoadNodeAsync(t);

				tView.EndUpdate();
			}
		}
		
		/// <summary>
		/// Runs on the worker thread and never touches the tree. It passes (parent node, name,
		/// child entry) to ReportProgress, which raises ProgressChanged on the UI thread. Only
		/// children that have children of their own are reported, so leaf entries never appear.
		/// Cancellation is checked before the loop and before each report.
		/// </summary>
		private void InsertNodes(BackgroundWorker bw, TreeNode node)
		{
			try
			{
				if(bw.CancellationPending) return;
				
				DirectoryEntry entry = (DirectoryEntry)node.Tag;
				if(entry!=null && entry.Path!=null)
					logger.Debug("DiscoverySelAdGroupControl start to insert children of "+entry.Path);
				
				foreach(DirectoryEntry childEntry in entry.Children)
				{
					if(HasChild(childEntry))
					{
						logger.Debug("DiscoverySelAdGroupControl found child "+childEntry.Path);
						
						string name = GetEntryProperty(childEntry, "name");
						
						if(bw.CancellationPending) return;
						
						bw.ReportProgress(0, 
							new object[]{node, name, childEntry}
					  	);
					}
				}
			}
			catch(Exception exc)
			{
				logger.Error("DiscoverySelAdGroupControl.InsertNodes ", exc);
				throw exc;
			}
		}
		
		/// <summary>
		/// Returns true as soon as enumeration yields a first child, so it never walks the whole
		/// collection.
		/// </summary>
		private bool HasChild(DirectoryEntry entry)
		{
			if(entry!=null && entry.Path!=null)
				logger.Debug("DiscoverySelAdGroupControl.HasChild: "+entry.Path);
			
			foreach(DirectoryEntry childEntry in entry.Children)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Takes the first value of a multi-valued directory property and throws if the property
		/// has no values.
		/// </summary>
		private string GetEntryProperty(DirectoryEntry entry, string name)
		{
			return entry.Properties[name][0].ToString();
		}

		/// <summary>
		/// Next is enabled only when a node is already selected, for example when the user returns
		/// to this step.
		/// </summary>
		public void SetData(DiscoveryParam param)
		{
			parentWizard.EnableNextButton(tView.SelectedNode!=null);
			tView.Focus();
		}

		private bool FindMatchedNode(TreeNode node, string group)
		{
			DirectoryEntry currentEntry = (DirectoryEntry)tView.SelectedNode.Tag;
			if(group==currentEntry.Path)
			{
				tView.SelectedNode = node;
				return true;
			}
			else
			{
				foreach(TreeNode n in node.Nodes)
				{
					if(FindMatchedNode(n, group)) return true;
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// With no selection it shows an error and refuses to advance; otherwise it stores the
		/// selected entry's full Path, not its display name.
		/// </summary>
		public bool GetData(DiscoveryParam param)
		{
			if(tView.SelectedNode==null)
			{
				MessageBox.Show(this,ResourceService.GetString("select_ad_msg"),parentWizard.Text,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
	
			DirectoryEntry selectedEntry = (DirectoryEntry) tView.SelectedNode.Tag;
			param.SelectedAdGroup = selectedEntry.Path;
			
			return true;
		}
		
		public string GetInstruction1()
		{
			return ResourceService.GetString("ad_instruction_1");
		}
		
		public string GetInstruction2()
		{
			return ResourceService.GetString("ad_instruction_2");
		}
		
		public bool ShowingExcludedHost()
		{
			return false;
		}
		
		/// <summary>
		/// Set while ProgressChanged calls Expand on the parent, so BeforeExpand does not clear and
		/// reload the node it is filling.
		/// </summary>
		private bool lockExpander = false;
		
		/// <summary>
		/// Clears the placeholder or stale children and starts a new load, so every expand rereads
		/// the directory.
		/// </summary>
		private void tView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if(lockExpander) return;
			
			e.Node.Nodes.Clear();
			e.Node.Text += LOADING_MARKER;
			
			LoadNodeAsync(e.Node);
		}
		
		/// <summary>
		/// Cancels and forgets the node's worker and strips the marker. It then puts back a single
		/// "dump" placeholder so the expand glyph stays visible for the next expand.
		/// </summary>
		private void tView_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			string nodePath = ((DirectoryEntry)e.Node.Tag).Path;
			
			if(hashBWInsertNodes.ContainsKey(nodePath))
			{
				BackgroundWorker bw = (BackgroundWorker)hashBWInsertNodes[nodePath];
				bw.CancelAsync();
				hashBWInsertNodes.Remove(nodePath);
			}
			
			TreeNode node  = e.Node;
			if(node!=null && node.Text.EndsWith(LOADING_MARKER)) node.Text = node.Text.Substring(0, node.Text.Length-LOADING_MARKER.Length);
			
			node.Nodes.Clear();
			node.Nodes.Add(new TreeNode("dump"));
		}
		
		private void tView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			parentWizard.EnableNextButton(tView.SelectedNode!=null);
		}

		/// <summary>
		/// The path key blocks duplicate loads. It is registered before RunWorkerAsync so that the
		/// completed handler can find and remove it. DoWork receives the node as its argument.
		/// </summary>
		private void LoadNodeAsync(TreeNode node)
		{
			BackgroundWorker bw = new BackgroundWorker();
			string keyPath = ((DirectoryEntry)node.Tag).Path;
			
			if(hashBWInsertNodes.ContainsKey(keyPath)) return;
			
			hashBWInsertNodes.Add(keyPath, bw);
			
			bw.WorkerReportsProgress = true;
			bw.WorkerSupportsCancellation = true;
			
			bw.ProgressChanged += new ProgressChangedEventHandler(bwInsertNodes_ProgressChanged);
			bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwInsertNodes_RunWorkerCompleted);
			bw.DoWork += new DoWorkEventHandler(bwInsertNodes_DoWork);
			
			bw.RunWorkerAsync(node);
		}
		
		/// <summary>
		/// Result is set to the node only when the run was not cancelled; RunWorkerCompleted relies
		/// on that.
		/// </summary>
		private void bwInsertNodes_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			if(((BackgroundWorker)sender).CancellationPending)
			{
				e.Cancel=true;
				return;
			}
				
			TreeNode topNode = (TreeNode)e.Argument;
			InsertNodes((BackgroundWorker)sender, topNode);
			
			if(((BackgroundWorker)sender).CancellationPending)
				e.Cancel=true;
			else
				e.Result=topNode;
		}
		
		/// <summary>
		/// Cancelled runs return early because BeforeCollapse already removed their key. Errors are
		/// swallowed, including the exception that reading e.Result raises when DoWork threw.
		/// </summary>
		private void bwInsertNodes_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled) return;
			
			try
			{
				TreeNode insertedNode = (TreeNode)e.Result;
				if(insertedNode!=null && insertedNode.Text.EndsWith(LOADING_MARKER)) insertedNode.Text = insertedNode.Text.Substring(0, insertedNode.Text.Length-LOADING_MARKER.Length);
				
				if(hashBWInsertNodes.ContainsValue((BackgroundWorker)sender))
					hashBWInsertNodes.Remove(((DirectoryEntry)insertedNode.Tag).Path);
			}
			catch{}
		}
		
		/// <summary>
		/// Runs on the UI thread. Each child gets a "dump" placeholder so it shows as expandable,
		/// then the parent is expanded under lockExpander.
		/// </summary>
		private void bwInsertNodes_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			try
			{
				if(((BackgroundWorker)sender).CancellationPending) return;
				
				TreeNode baseNode = (TreeNode)((object[])e.UserState)[0];
				string name = (string)((object[])e.UserState)[1];
				DirectoryEntry entry = (DirectoryEntry)((object[])e.UserState)[2];
				
				logger.Debug("DiscoverySelAdGroupControl.bwInsertNodes_ProgressChanged() insert child: "+name);

				TreeNode childNode = baseNode.Nodes.Add(name);
				childNode.Tag = entry;
				childNode.Nodes.Add(new TreeNode("dump"));
				
				lockExpander=true;
				baseNode.Expand();
				lockExpander=false;
			}
			catch{}
		}
	}
}
