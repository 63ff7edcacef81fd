/*
 * Provides a user control for choosing severities, with seven checkable entries and an include-all
 * box. The selection is kept in a Hashtable under "severity" as comma-separated item indexes. Two
 * flags stop the box and list handlers from setting off each other while one changes the other.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class SeverityControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set while the list handler runs, so the box's handler ignores the change the list makes
		/// to the box.
		/// </summary>
		private bool ignoreCheckBoxIncludeAllSeveritiesChange = false;
		/// <summary>
		/// Set while the box checks every item, so the list handler does not clear the box.
		/// </summary>
		private bool ignorecheckListBoxChange = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.CheckBox checkBoxIncludeAllSeverities;

		public SeverityControl()
		{
			InitializeComponent();
		}

		internal void LoadSettings(Hashtable settings)
		{
			string severityCheckedItems = settings["severity"] as String;
			// A missing or empty value means all severities; checking the box fires its handler,
			// which checks every item.
			if (String.IsNullOrEmpty(severityCheckedItems))
			{
				this.checkBoxIncludeAllSeverities.Checked = true;
				return;
			}

			try
			{
				// For example "0,2,5" checks items 0, 2 and 5. Non-numeric pieces are skipped, and
				// an index outside the list throws, so the catch ends the loop.
				string[] values = severityCheckedItems.Split(new char[] { ',' });
				foreach(string value in values)
				{
					int i;
					if (int.TryParse(value, out i))
					{
						this.checkedListBox1.SetItemChecked(i, true);
					}
				}				
			}
			catch
			{}

			// With null arguments the handler's condition fails, so the include-all box is left as
			// it is.
			checkedListBox1_ItemCheck(null, null);
		}

		internal void SaveSettings(Hashtable settings)
		{
			// Items 1 and 3 checked give "1,3". With none checked the result is "", which
			// LoadSettings reads as all severities.
			String value = "";
			for (int i=0; i<this.checkedListBox1.Items.Count; i++)
			{
				if (this.checkedListBox1.GetItemChecked(i))
				{
					if (value.Length > 0)
					{
						value += ",";
					}
					value += i.ToString();
				}
			}
			settings["severity"] = value;
		}

		private void checkBoxIncludeAllSeverities_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ignoreCheckBoxIncludeAllSeveritiesChange)
			{
				return;
			}

			// The old flag value is restored rather than cleared, so a nested call keeps the outer
			// guard.
			bool oldValue = ignorecheckListBoxChange;
			ignorecheckListBoxChange = true;
			bool b = checkBoxIncludeAllSeverities.Checked;
			for (int i=0; i<checkedListBox1.Items.Count; i++)
			{
				checkedListBox1.SetItemChecked(i, b);
			}
			ignorecheckListBoxChange = oldValue;
		}

		private void checkedListBox1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			bool oldValue = ignoreCheckBoxIncludeAllSeveritiesChange;
			ignoreCheckBoxIncludeAllSeveritiesChange = true;
			// When the user unchecks one item, the include-all box clears, and the guard stops the
			// box's handler from then unchecking every item. Checking items never sets the box.
			if ((false == ignorecheckListBoxChange) && (null != e) && (e.NewValue == System.Windows.Forms.CheckState.Unchecked))
			{
				checkBoxIncludeAllSeverities.Checked = false;
			}
			ignoreCheckBoxIncludeAllSeveritiesChange = oldValue;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows.Forms.Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SeverityControl));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxIncludeAllSeverities = new System.Windows.Forms.CheckBox();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxIncludeAllSeverities);
			this.groupBox2.Controls.Add(this.checkedListBox1);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// checkBoxIncludeAllSeverities
			// 
			resources.ApplyResources(this.checkBoxIncludeAllSeverities, "checkBoxIncludeAllSeverities");
			this.checkBoxIncludeAllSeverities.Name = "checkBoxIncludeAllSeverities";
			this.checkBoxIncludeAllSeverities.UseVisualStyleBackColor = true;
			this.checkBoxIncludeAllSeverities.CheckedChanged += new System.EventHandler(this.checkBoxIncludeAllSeverities_CheckedChanged);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Items.AddRange(new object[] {
            resources.GetString("checkedListBox1.Items"),
            resources.GetString("checkedListBox1.Items1"),
            resources.GetString("checkedListBox1.Items2"),
            resources.GetString("checkedListBox1.Items3"),
            resources.GetString("checkedListBox1.Items4"),
            resources.GetString("checkedListBox1.Items5"),
            resources.GetString("checkedListBox1.Items6")});
			resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			// 
			// SeverityControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Name = "SeverityControl";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
