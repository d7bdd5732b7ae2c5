/*
 * Lists print queues in a grid on top of BaseViewControl, bound to HostInfoManager's queue view
 * data. Each row is identified by a "queue,host" id string. GetSelectedItemIds and GetAllItemIds
 * build these ids, SetSelectedItems matches against them, and GenerateManualViewCriteria turns a
 * semicolon-separated list of them into an exact-match filter. Quick search builds a wildcard
 * filter over all six default columns. The overrides give the base class the default columns,
 * their widths, which columns may be hidden, the selection text and the toolbar path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Fenvevo.Core.Services.Util;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using log4net;
using log4net.Config;
using ICSharpCode.Core;

using Fenvevo.Host.Data.HostInfoData;

namespace Fenvevo.Host.Applications.HostInfo.Gui
{
	/// <summary>
	/// Description of QueueViewControl.
	/// </summary>
	internal class QueueViewControl : BaseViewControl
	{
		string[] defaultVisibleCols = { "QUEUE_NAME", "SHARE_NAME", "DRIVER_NAME", "HOST_NAME", "OS_INFO", "BIT_TYPE" };

		/// <summary>
		/// Pairs by position with defaultVisibleCols: QUEUE_NAME 160, SHARE_NAME 120, DRIVER_NAME
		/// 160, HOST_NAME 160, OS_INFO 200, BIT_TYPE 150.
		/// </summary>
		int[] defaultColSizes = { 160, 120, 160, 160, 200, 150 };

		private ILog logger = LogManager.GetLogger("fenvevo.log");

		public QueueViewControl()
		{
			// The data source is bound first because SetupColumns and RestoreDefaultColumns look
			// columns up by name.
			dgvListView.DataSource = HostInfoManager.Instance.GetQueueViewData();
			SetupContextMenus();
			
			SetupColumns();
			RestoreDefaultColumns();
			
		}

		void SetupColumns()
		{
			dgvListView.Columns["QUEUE_NAME"].HeaderText = ResourceService.GetString("queue_name");
			dgvListView.Columns["SHARE_NAME"].HeaderText = ResourceService.GetString("share_name");
			dgvListView.Columns["DRIVER_NAME"].HeaderText = ResourceService.GetString("driver_name");
			dgvListView.Columns["HOST_NAME"].HeaderText = ResourceService.GetString("host_name");
			dgvListView.Columns["OS_INFO"].HeaderText = ResourceService.GetString("os_info");
			dgvListView.Columns["BIT_TYPE"].HeaderText = ResourceService.GetString("bit_type");

			
			foreach(DataGridViewColumn column in dgvListView.Columns)
            {
                column.HeaderCell.ContextMenuStrip = this.cmsHeader;
            }
		}

		
		protected override string[] GetDefaultVisibleColumns()
		{
			return defaultVisibleCols;
		}
		
		
		protected override int[] GetDefaultVisibleColumnSizes()
		{
			return defaultColSizes;
		}
		
		/// <summary>
		/// QUEUE_NAME can never be hidden; the other default columns can, and any name outside the
		/// defaults returns false.
		/// </summary>
		protected override bool IsColumnHideable(string name)
		{
			if (name.Equals("QUEUE_NAME"))
				return false;
			
			
			foreach (string col in defaultVisibleCols)
			{
				if (name.Equals(col))
				{
					return true;
				}
			}
			
			return false;
		}
		
		void SetupContextMenus()
		{
			dgvListView.ContextMenuStrip = (ContextMenuStrip)MenuService.CreateContextMenu(this, "/Fenvevo/QueueInfoList/ContextMenu");
			dgvListView.ContextMenuStrip.BackColor = System.Drawing.Color.White;
		}

		public override List<string> GetSelectedItemIds()
		{
			List<string> ids = new List<string>();
			foreach ( DataGridViewRow row in dgvListView.SelectedRows)
			{
				// Ids take the form queue,host; e.g. queue q1 on host h1 gives "q1,h1", the same
				// form SetSelectedItems and GenerateManualViewCriteria read.
				ids.Add(row.Cells["QUEUE_NAME"].Value.ToString() + 
				        ","+ row.Cells["HOST_NAME"].Value.ToString());
			}
			return ids;
		}
		public override List<string> GetAllItemIds()
		{
			List<string> ids = new List<string>();
			foreach ( DataGridViewRow row in dgvListView.Rows)
			{
				ids.Add(row.Cells["QUEUE_NAME"].Value.ToString() + 
				        "," + row.Cells["HOST_NAME"].Value.ToString());
			}
			
			return ids;
		}
		
		public override void SetSelectedItems(List<string> ids)
		{
			if (ids == null)
			{
				logger.Debug("QueueViewControl.QueueViewControl ids collection is null");
				return;
			}
			
			try
			{
				String QueueName;
				
				foreach (DataGridViewRow row in dgvListView.Rows)
				{
					// Rows with either cell null are skipped. Every other row is selected exactly
					// when its id is in the list, so rows not listed are deselected.
					if((null != row.Cells["QUEUE_NAME"].Value) && (null != row.Cells["HOST_NAME"].Value))
					{
						QueueName = row.Cells["QUEUE_NAME"].Value.ToString() + 
							"," + row.Cells["HOST_NAME"].Value.ToString();
						row.Selected = ids.Contains(QueueName);
					}
				}
			}
			catch(Exception ex)
			{
				logger.Debug("QueueViewControl.SetSelectedItems caught exception: ", ex);
			}
		}


		protected override string GenerateManualViewCriteria(string data)
		{
			string str = data;
			string[] prts = str.Split(';');
			StringBuilder searchCriteria = new StringBuilder();

			foreach (string s in prts)
			{
				string t = s;
				// An empty part, as from empty data or a trailing semicolon, becomes a comma, so
				// both halves are empty and it yields QUEUE_NAME = '' AND HOST_NAME = ''.
				if (string.IsNullOrEmpty(t))
					t = ",";
				string[] nv = t.Split(new char[] {','});
				if (searchCriteria.Length > 0 )
					searchCriteria.Append(" OR ");
				// Example: "q1,h1;q2,h2" yields (QUEUE_NAME = 'q1' AND HOST_NAME = 'h1') OR
				// (QUEUE_NAME = 'q2' AND HOST_NAME = 'h2'), with each value passed through
				// AddEscape first.
				searchCriteria.Append("(").Append("QUEUE_NAME").Append(" = '").Append(AddEscape (nv[0])).Append("'"
					).Append(" AND ").Append("HOST_NAME").Append(" = '").Append(AddEscape (nv[1])).Append("')");
			}
			return searchCriteria.ToString();
		}
		
		protected override string GenerateQuickSearchCriteria(string input)
		{
			if (input == null || input.Length <= 0)
				return string.Empty;
			// The escaped input is wrapped in * wildcards for each of the six columns, joined with
			// OR; e.g. ab gives HOST_NAME like '*ab*' OR DRIVER_NAME like '*ab*' and so on.
			input = EscapeLikeValue(input);
			
			return new StringBuilder().Append("HOST_NAME")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.Append(" OR ").Append("DRIVER_NAME")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.Append(" OR ").Append("OS_INFO")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.Append(" OR ").Append("QUEUE_NAME")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.Append(" OR ").Append("SHARE_NAME")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.Append(" OR ").Append("BIT_TYPE")
				.Append(" like ").Append("'*").Append(input).Append("*'")
				.ToString();
		}

		protected override String GetSelectionString(int selectionCount, int totalCount)
		{
			return String.Format(ResourceService.GetString("queue_selection_msg"), selectionCount, totalCount);
		}

		protected override String ToolbarPath
		{
			get { return "/Fenvevo/QueueInfoList/Toolbar"; }
		}
	}
	

}
