using System;
using System.Threading;
using System.Windows.Forms;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Host.Services.HostDiscovery;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
	public class DiscoverySelScheduleControl : UserControl, IDiscoveryStep
	{
		private System.ComponentModel.IContainer components = null;
		private bool	forAutomaticDiscovery = false;
		
		private System.Windows.Forms.RadioButton rdbStart;
		private System.Windows.Forms.RadioButton rdbRecurring;
		private System.Windows.Forms.RadioButton rdbDaily;
		private System.Windows.Forms.RadioButton rdbWeekly;
		private System.Windows.Forms.RadioButton rdbMonthly;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbxDay;
		private System.Windows.Forms.ComboBox cbxDate;
		private System.Windows.Forms.DateTimePicker timePicker;
		private System.Windows.Forms.Panel panel1;

        public DiscoverySelScheduleControl()
        {
            InitializeComponent();

            timePicker.CustomFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern;
        
            cbxDate.SelectedIndex = 0;
			cbxDay.SelectedIndex = 1;        	
        }
                
        public void SetAutomaticDiscovery()
        {
        	forAutomaticDiscovery = true;
        }
		
		/// <summary>
		/// Set discoveryParam to this control
		/// </summary>
		public void SetData(DiscoveryParam param)
		{
			if(param.Schedule==null)
			{
				rdbStart.Checked = true;
			}
			else
			{
				rdbRecurring.Checked = true;
				CronSchedule cronSchedule = new CronSchedule(param.Schedule);
				
				DateTime initTime = new DateTime(2009,7,31,
				                                 int.Parse(cronSchedule.GetSelectedHour()),
				                                 int.Parse(cronSchedule.GetSelectedMinute()),
				                                 0);
				
				timePicker.Value = initTime;
				if(!cronSchedule.GetSelectedDayOfMonth().Equals("?") &&
				  !cronSchedule.GetSelectedDayOfMonth().Equals("*"))
				{
					rdbMonthly.Checked = true;
					if(cronSchedule.GetSelectedDayOfMonth().Equals("L"))
						cbxDate.SelectedIndex = cbxDate.Items.Count-1;
					else
						cbxDate.SelectedItem = cronSchedule.GetSelectedDayOfMonth();
				}
				else if(!cronSchedule.GetSelectedDayOfWeek().Equals("?"))
				{
					rdbWeekly.Checked = true;
					cbxDay.SelectedIndex = int.Parse(cronSchedule.GetSelectedDayOfWeek())-1;
				}
				else
				{
					rdbDaily.Checked = true;
				}
			}
			if(forAutomaticDiscovery)
			{
				rdbStart.Checked=false;
				rdbRecurring.Checked = true;
				rdbStart.Enabled =false;
			}
		}

		/// <summary>
		/// Get the user input from this control
		/// </summary>
		public bool GetData(DiscoveryParam param)
		{
			if(rdbStart.Checked)
			{
				param.Schedule = null;
			}
			else
			{
				CronSchedule cronSchedule = new CronSchedule();
				cronSchedule.SetSelectedHour(timePicker.Value.Hour.ToString());
				cronSchedule.SetSelectedMinute(timePicker.Value.Minute.ToString());
				
				if(rdbWeekly.Checked)
				{
					cronSchedule.SetSelectedDayOfWeek((cbxDay.SelectedIndex+1).ToString());
				}
				else if(rdbMonthly.Checked)
				{
					if(cbxDate.SelectedIndex==cbxDate.Items.Count-1)
						cronSchedule.SetSelectedDayOfMonth("L");
					else
						cronSchedule.SetSelectedDayOfMonth(cbxDate.SelectedItem.ToString());
				}
				param.Schedule = cronSchedule.ToString();
			}
			return true;
		}
		
		public string GetInstruction1()
		{
			return ICSharpCode.Core.ResourceService.GetString("schedule_instruction_1");
		}
		
		public string GetInstruction2()
		{
			return ICSharpCode.Core.ResourceService.GetString("schedule_instruction_2");
		}

		public bool ShowingExcludedHost()
		{
			return false;
		}
		
		void RdbStartCheckedChanged(object sender, EventArgs e)
		{
			ResetEnabled();
		}
		
		void RdbRecurringCheckedChanged(object sender, EventArgs e)
		{
			ResetEnabled();
		}
		
		void RdbDailyCheckedChanged(object sender, EventArgs e)
		{
			ResetEnabled();
		}
		
		void RdbWeeklyCheckedChanged(object sender, EventArgs e)
		{
			ResetEnabled();
		}
		
		void RdbMonthlyCheckedChanged(object sender, EventArgs e)
		{
			ResetEnabled();
		}
		
		void ResetEnabled()
		{
			rdbDaily.Enabled = rdbRecurring.Checked;
			rdbWeekly.Enabled = rdbRecurring.Checked;
			rdbMonthly.Enabled = rdbRecurring.Checked;
			timePicker.Enabled = rdbRecurring.Checked;
			cbxDay.Enabled = rdbRecurring.Checked && rdbWeekly.Checked;
			cbxDate.Enabled = rdbRecurring.Checked && rdbMonthly.Checked;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverySelScheduleControl));
			this.rdbStart = new System.Windows.Forms.RadioButton();
			this.rdbRecurring = new System.Windows.Forms.RadioButton();
			this.rdbDaily = new System.Windows.Forms.RadioButton();
			this.rdbWeekly = new System.Windows.Forms.RadioButton();
			this.rdbMonthly = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cbxDay = new System.Windows.Forms.ComboBox();
			this.cbxDate = new System.Windows.Forms.ComboBox();
			this.timePicker = new System.Windows.Forms.DateTimePicker();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdbStart
			// 
			resources.ApplyResources(this.rdbStart, "rdbStart");
			this.rdbStart.Checked = true;
			this.rdbStart.Name = "rdbStart";
			this.rdbStart.TabStop = true;
			this.rdbStart.UseVisualStyleBackColor = true;
			this.rdbStart.CheckedChanged += new System.EventHandler(this.RdbStartCheckedChanged);
			// 
			// rdbRecurring
			// 
			resources.ApplyResources(this.rdbRecurring, "rdbRecurring");
			this.rdbRecurring.Name = "rdbRecurring";
			this.rdbRecurring.UseVisualStyleBackColor = true;
			this.rdbRecurring.CheckedChanged += new System.EventHandler(this.RdbRecurringCheckedChanged);
			// 
			// rdbDaily
			// 
			resources.ApplyResources(this.rdbDaily, "rdbDaily");
			this.rdbDaily.Checked = true;
			this.rdbDaily.Name = "rdbDaily";
			this.rdbDaily.TabStop = true;
			this.rdbDaily.UseVisualStyleBackColor = true;
			this.rdbDaily.CheckedChanged += new System.EventHandler(this.RdbDailyCheckedChanged);
			// 
			// rdbWeekly
			// 
			resources.ApplyResources(this.rdbWeekly, "rdbWeekly");
			this.rdbWeekly.Name = "rdbWeekly";
			this.rdbWeekly.UseVisualStyleBackColor = true;
			this.rdbWeekly.CheckedChanged += new System.EventHandler(this.RdbWeeklyCheckedChanged);
			// 
			// rdbMonthly
			// 
			resources.ApplyResources(this.rdbMonthly, "rdbMonthly");
			this.rdbMonthly.Name = "rdbMonthly";
			this.rdbMonthly.UseVisualStyleBackColor = true;
			this.rdbMonthly.CheckedChanged += new System.EventHandler(this.RdbMonthlyCheckedChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbxDay
			// 
			this.cbxDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbxDay, "cbxDay");
			this.cbxDay.FormattingEnabled = true;
			this.cbxDay.Items.AddRange(new object[] {
									resources.GetString("cbxDay.Items"),
									resources.GetString("cbxDay.Items1"),
									resources.GetString("cbxDay.Items2"),
									resources.GetString("cbxDay.Items3"),
									resources.GetString("cbxDay.Items4"),
									resources.GetString("cbxDay.Items5"),
									resources.GetString("cbxDay.Items6")});
			this.cbxDay.Name = "cbxDay";
			// 
			// cbxDate
			// 
			this.cbxDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbxDate, "cbxDate");
			this.cbxDate.FormattingEnabled = true;
			this.cbxDate.Items.AddRange(new object[] {
									resources.GetString("cbxDate.Items"),
									resources.GetString("cbxDate.Items1"),
									resources.GetString("cbxDate.Items2"),
									resources.GetString("cbxDate.Items3"),
									resources.GetString("cbxDate.Items4"),
									resources.GetString("cbxDate.Items5"),
									resources.GetString("cbxDate.Items6"),
									resources.GetString("cbxDate.Items7"),
									resources.GetString("cbxDate.Items8"),
									resources.GetString("cbxDate.Items9"),
									resources.GetString("cbxDate.Items10"),
									resources.GetString("cbxDate.Items11"),
									resources.GetString("cbxDate.Items12"),
									resources.GetString("cbxDate.Items13"),
									resources.GetString("cbxDate.Items14"),
									resources.GetString("cbxDate.Items15"),
									resources.GetString("cbxDate.Items16"),
									resources.GetString("cbxDate.Items17"),
									resources.GetString("cbxDate.Items18"),
									resources.GetString("cbxDate.Items19"),
									resources.GetString("cbxDate.Items20"),
									resources.GetString("cbxDate.Items21"),
									resources.GetString("cbxDate.Items22"),
									resources.GetString("cbxDate.Items23"),
									resources.GetString("cbxDate.Items24"),
									resources.GetString("cbxDate.Items25"),
									resources.GetString("cbxDate.Items26"),
									resources.GetString("cbxDate.Items27"),
									resources.GetString("cbxDate.Items28"),
									resources.GetString("cbxDate.Items29"),
									resources.GetString("cbxDate.Items30"),
									resources.GetString("cbxDate.Items31")});
			this.cbxDate.Name = "cbxDate";
			// 
			// timePicker
			// 
			resources.ApplyResources(this.timePicker, "timePicker");
			this.timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.timePicker.Name = "timePicker";
			this.timePicker.ShowUpDown = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rdbStart);
			this.panel1.Controls.Add(this.rdbRecurring);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// DiscoverySelScheduleControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.timePicker);
			this.Controls.Add(this.cbxDate);
			this.Controls.Add(this.cbxDay);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.rdbMonthly);
			this.Controls.Add(this.rdbWeekly);
			this.Controls.Add(this.rdbDaily);
			this.Name = "DiscoverySelScheduleControl";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
