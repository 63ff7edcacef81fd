using System;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.ToolsXml;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{

	/// <summary>
	/// Get x days/hours/minutes from a user.
	/// </summary>
	public class Timeout : UserControl
	{
		/// <summary>
		/// 365 × 24 × 60 × 60 = 31,536,000 seconds, well within int range.
		/// </summary>
		private const int MAX_IN_SECONDS = 365*24*60*60; // 365 days
		private Container components = null;
		private CheckBox checkBoxTimeout;
		private NumericUpDown spinnerTimeoutNum;
		private ComboBox comboBoxTimeoutUnit;
		private int _minInSeconds = 0;

		/// <summary>
		/// Indicates if the time was selected or not
		/// </summary>
		public bool Selected
		{
			get { return checkBoxTimeout.Checked; }
		}

		public bool Enable
		{
			set
			{
				this.checkBoxTimeout.Enabled = value;
				if (value)
				{
					this.checkBoxTimeout_CheckedChanged(null, null);
				}
				else
				{
					this.spinnerTimeoutNum.Enabled = false;
					this.comboBoxTimeoutUnit.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The time in seconds
		/// </summary>
		public int ValueInSeconds
		{
			get
			{
				// The spinner holds a decimal, so it is rounded to a whole number. Any unit index
				// other than 0 or 1, including -1 when nothing is selected, counts as days. For
				// example, 3 hours returns 10,800.
				int val = (int)Math.Round(this.spinnerTimeoutNum.Value);
				if (comboBoxTimeoutUnit.SelectedIndex == 0) // mins
				{
					return val * 60;
				}
				else if (comboBoxTimeoutUnit.SelectedIndex == 1) // hours
				{
					return val * 60 * 60;
				}

				return val * 60 * 60 * 24; // days
			}
		}

		/// <summary>
		/// Limit days, hrs, mins by this value.
		/// </summary>
		public int MaxInSeconds
		{
			get
			{
				return _maxInSeconds;
			}
			set
			{
				if (value < 0)
				{
					_maxInSeconds = 0;
				}
				else
				{
					_maxInSeconds = value;
				}
				// Spinner limits are expressed in the current unit, so they are recomputed
				// whenever the limit changes.
				SetMaximumValue();
			}
		}

		/// <summary>
		/// Do not allow a value less than this.
		/// </summary>
		public int MinInSeconds
		{
			get { return _minInSeconds; }
			set
			{
				if (value < 0)
				{
					_minInSeconds = 0;
				}
				else
				{
					_minInSeconds = value;
				}
				SetMinimumValue();
			}
		}

		/// <summary>
		/// The field initializer runs before the constructor, so the 365-day cap applies until
		/// something sets it.
		/// </summary>
		private int _maxInSeconds = MAX_IN_SECONDS;

		/// <summary>
		/// Constructor
		/// </summary>
		public Timeout()
		{
			InitializeComponent();
		}
        
		/// <summary>
		/// Set data
		/// </summary>
		/// <param name="timeoutInSeconds">The time, must be >= 0</param>
		/// <param name="selected">Indicates if the time was selected or not.</param>
		public void LoadSettings(int timeoutInSeconds, bool selected)
		{
			LoadSettings(null, timeoutInSeconds, selected);
		}

        
		/// <summary>
		/// Set data
		/// </summary>
		/// <param name="text">Set the checkbox text</param>
		/// <param name="timeoutInSeconds">The time, must be >= 0</param>
		/// <param name="selected">Indicates if the time was selected or not.</param>
		public void LoadSettings(string text, int timeoutInSeconds, bool selected)
		{
			LoadSettings(text, timeoutInSeconds, selected, MAX_IN_SECONDS);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 Browsable(true), Localizable(true)]
		public override string Text
		{
			get { return checkBoxTimeout.Text; }
			set { checkBoxTimeout.Text = value; }
		}


		/// <summary>
		/// Set data
		/// </summary>
		/// <param name="text">Set the checkbox text</param>
		/// <param name="timeoutInSeconds">The time, must be >= 0</param>
		/// <param name="selected">Indicates if the time was selected or not.</param>
		/// <param name="maxInSeconds"></param>
		public void LoadSettings(string text, int timeoutInSeconds, bool selected, int maxInSeconds)
		{
			if (!string.IsNullOrEmpty(text))
			{
				this.checkBoxTimeout.Text = text;
			}
			this.checkBoxTimeout.Checked = selected;
			// This bypasses the MaxInSeconds setter, so there is no negative clamp. The spinner's
			// Maximum is recomputed only if SetTime changes the unit index.
			this._maxInSeconds = maxInSeconds;
			SetTime(timeoutInSeconds);

			this.checkBoxTimeout_CheckedChanged(null, null);
		}

		/// <summary>
		/// Sets time.
		/// </summary>
		/// <param name="seconds">Number of seconds</param>
		public void SetTime(int seconds)
		{
			int value = 0;
			int index = 0;
			GetTimeInfo(seconds, ref value, ref index);
			try
			{
				// The unit is set first so that its change handler rescales the spinner limits
				// before the value is clamped. Assigning an out-of-range Value to NumericUpDown
				// throws, and the catch then falls back to minutes at the minimum.
				this.comboBoxTimeoutUnit.SelectedIndex = index;
				if ((decimal)value < this.spinnerTimeoutNum.Minimum)
				{
					value = (int)this.spinnerTimeoutNum.Minimum;
				}
				if ((decimal)value > this.spinnerTimeoutNum.Maximum)
				{
					value = (int)this.spinnerTimeoutNum.Maximum;
				}
				this.spinnerTimeoutNum.Value = value;
			}
			catch
			{
				this.comboBoxTimeoutUnit.SelectedIndex = 0;
				this.spinnerTimeoutNum.Value = this.spinnerTimeoutNum.Minimum;
			}
		}

		/// <summary>
		/// Get the reboot time
		/// </summary>
		/// <param name="seconds"></param>
		/// <param name="value"></param>
		/// <param name="index"></param>
		public static void GetTimeInfo(int seconds, ref int value, ref int index)
		{
			try
			{
				int minutes = seconds / 60;
				// The largest unit that divides evenly is chosen. 7,200 gives 2 hours, 172,800
				// gives 2 days, 5,400 gives 90 minutes, and 90,000 gives 25 hours. Leftover
				// seconds are dropped, so 90 gives 1 minute, and 0 gives 0 minutes.
				if (minutes % 60 == 0 && minutes >= 60) // hour or greater
				{
					int hour = minutes / 60;
					if (hour % 24 == 0 && hour >= 24)
					{
						value = hour / 24;
						index = 2; // days
					}
					else
					{
						value = hour;
						index = 1; // hours
					}
				}
				else
				{
					value = minutes;
					index = 0; // mins
				}
			}
			catch
			{
				value = 5;
				index = 0;
			}
		}

		/// <summary>
		/// Convert seconds to a human readable string
		/// </summary>
		/// <param name="seconds">Seconds</param>
		/// <returns>Human readable string "5 minutes" etc</returns>
		public static string GetTimeInStr(int seconds)
		{
			int value = 0;
			int index = 0;

			GetTimeInfo(seconds, ref value, ref index);

			string str = PatchResources2.RebootBehavior_Timeout_Minutes;
			if (index == 1)
			{
				str = PatchResources2.RebootBehavior_Timeout_Hours;
			}
			else if (index == 2)
			{
				str = PatchResources2.RebootBehavior_Timeout_Days;
			}

			return string.Format("{0} {1}", value, str);
		}

		/// <summary>
		/// Set max limit
		/// </summary>
		private void SetMaximumValue()
		{
			// Integer division truncates. A 100,000-second maximum allows 1,666 minutes, 27 hours
			// or 1 day. An unselected unit (-1) uses days.
			int max = _maxInSeconds / 60 / 60 / 24;
			if (comboBoxTimeoutUnit.SelectedIndex == 0) // mins
			{
				max = _maxInSeconds / 60;
			}
			else if (comboBoxTimeoutUnit.SelectedIndex == 1) // hours
			{
				max = _maxInSeconds / 60 / 60;
			}
			this.spinnerTimeoutNum.Maximum = max;
		}

		/// <summary>
		/// Set min limit.
		/// </summary>
		private void SetMinimumValue()
		{
			int min = _minInSeconds / 60 / 60 / 24;
			if (comboBoxTimeoutUnit.SelectedIndex == 0) // mins
			{
				min = _minInSeconds / 60;
			}
			else if (comboBoxTimeoutUnit.SelectedIndex == 1) // hours
			{
				min = _minInSeconds / 60 / 60;
			}

			// For example, a 1,800-second minimum in hours truncates to 0 and is raised to 1.
			if (_minInSeconds > 0 && min == 0) // If its more than 0 but we're loosing precision, its a valid value.
			{
				min = 1;
			}

			spinnerTimeoutNum.Minimum = min;
		}

		private void comboBoxTimeoutUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both limits are rescaled to the new unit. The current value is not converted.
			this.SetMaximumValue();
			this.SetMinimumValue();
		}

		private void checkBoxTimeout_CheckedChanged(object sender, EventArgs e)
		{
			this.spinnerTimeoutNum.Enabled = checkBoxTimeout.Checked;
			this.comboBoxTimeoutUnit.Enabled = checkBoxTimeout.Checked;
		}

		public void SelectControl()
		{
			checkBoxTimeout.Focus();
		}

		public void SetFocusOnTimeoutValueControl()
		{
			spinnerTimeoutNum.Focus();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Timeout));
			this.checkBoxTimeout = new System.Windows.Forms.CheckBox();
			this.spinnerTimeoutNum = new System.Windows.Forms.NumericUpDown();
			this.comboBoxTimeoutUnit = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.spinnerTimeoutNum)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxTimeout
			// 
			resources.ApplyResources(this.checkBoxTimeout, "checkBoxTimeout");
			this.checkBoxTimeout.Name = "checkBoxTimeout";
			this.checkBoxTimeout.UseVisualStyleBackColor = true;
			this.checkBoxTimeout.CheckedChanged += new System.EventHandler(this.checkBoxTimeout_CheckedChanged);
			// 
			// spinnerTimeoutNum
			// 
			resources.ApplyResources(this.spinnerTimeoutNum, "spinnerTimeoutNum");
			this.spinnerTimeoutNum.Maximum = new decimal(new int[] {
            20160,
            0,
            0,
            0});
			this.spinnerTimeoutNum.Name = "spinnerTimeoutNum";
			this.spinnerTimeoutNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// comboBoxTimeoutUnit
			// 
			this.comboBoxTimeoutUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTimeoutUnit.FormattingEnabled = true;
			this.comboBoxTimeoutUnit.Items.AddRange(new object[] {
            resources.GetString("comboBoxTimeoutUnit.Items"),
            resources.GetString("comboBoxTimeoutUnit.Items1"),
            resources.GetString("comboBoxTimeoutUnit.Items2")});
			resources.ApplyResources(this.comboBoxTimeoutUnit, "comboBoxTimeoutUnit");
			this.comboBoxTimeoutUnit.Name = "comboBoxTimeoutUnit";
			this.comboBoxTimeoutUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimeoutUnit_SelectedIndexChanged);
			// 
			// Timeout
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.spinnerTimeoutNum);
			this.Controls.Add(this.comboBoxTimeoutUnit);
			this.Controls.Add(this.checkBoxTimeout);
			this.Name = "Timeout";
			((System.ComponentModel.ISupportInitialize)(this.spinnerTimeoutNum)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
