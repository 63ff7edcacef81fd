/*
 * Date-picker page: on first load it selects today, fills the month and year drop-downs and copies
 * the date into hidden fields, and later postbacks keep those fields in step. Clicking a day
 * writes the date into the hidden fields and enables the OK button. The date is stored both as
 * text in the culture's short pattern and as separate year, month and day numbers. Moving to
 * another month, through the drop-downs or the calendar's own navigation, re-syncs the drop-downs
 * and disables OK until a day is picked again. Query-string values read on every request set the
 * target control name and the Oracle flag, and decide whether the use-current-date button is
 * shown.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CyviVia.WebConsole.Common;
using CyviVia.WebConsole.Controls;
using CyviVia.WebConsole.Security;
using CyviVia.WebConsole.Utils;
using CyviVia.WebConsole.Framework.Business;
using CyviVia.WebConsole.Framework.UI;

namespace CyviVia.WebConsole.Framework.UI
{
	/// <summary>
	/// Summary description for Calendar.
	/// </summary>
	public class Calendar : FrameworkPage
	{

		protected System.Web.UI.WebControls.DropDownList ddlMonth;
		protected System.Web.UI.WebControls.DropDownList ddlYear;
		protected System.Web.UI.WebControls.Label lMonth;
		protected System.Web.UI.WebControls.Label lYear;
		protected System.Web.UI.WebControls.Label lSelect;
		protected System.Web.UI.WebControls.Calendar myCalendar;
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedDate;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnReturnDate;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnCloseWindow;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnUseCurrentDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden CtrlName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedYear;
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedMonth;
		protected System.Web.UI.HtmlControls.HtmlInputHidden selectedDay;
		protected System.Web.UI.WebControls.Literal title;
		protected System.Web.UI.WebControls.Literal currentDateLiteral;

		/// <summary>
		/// Set from the IsOracle query value on each request and used only to build the client-side
		/// call for the use-current-date button.
		/// </summary>
		private bool isOracle;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Initial values are set only on first load; on postbacks the drop-downs and hidden
			// fields keep their view state and the event handlers update them.
			if(!IsPostBack)
			{
				myCalendar.SelectedDate = DateTime.Now;
				// The text follows the current thread culture's short date pattern, so it differs
				// by culture; the three fields below carry the same date as plain numbers.
				selectedDate.Value = myCalendar.SelectedDate.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
				selectedYear.Value = myCalendar.SelectedDate.Year.ToString();
				selectedMonth.Value = myCalendar.SelectedDate.Month.ToString();
				selectedDay.Value = myCalendar.SelectedDate.Day.ToString();
				FillMonthValues();
				SetCurrentMonthAndYear(DateTime.Now);
			}
			// Read on every request, not just the first, so the field is null when the query
			// string lacks CtrlName.
			CtrlName.Value = Request.QueryString.Get("CtrlName");
			// String.Compare is case-sensitive here, so only the exact text true sets the flag; a
			// missing parameter compares as null and yields false.
			isOracle = (String.Compare(Request.QueryString.Get("IsOracle"), "true") == 0);
			if(String.Compare(Request.QueryString.Get("CanChangeDefault"), "true") != 0)
			{
				btnUseCurrentDate.Visible = false;
			}
			else
			{
			// The lowercased bool becomes a JavaScript literal, giving for example
			// UseCurrentDateAsDefault(true).
			btnUseCurrentDate.Attributes.Add("onClick", String.Format("javascript:UseCurrentDateAsDefault({0})", isOracle.ToString().ToLower()));
		}
			// The captions are fixed English text, assigned on every request and replacing any
			// text the controls held before Load.
			Localization();
		}

		private void Localization()
		{
			title.Text = "Select a date";
			lMonth.Text = "Month";
			lYear.Text = "Year";
			btnReturnDate.Value = "OK";
			btnCloseWindow.Value = "Cancel";
		}

		/// <summary>
		/// Month item values are 1-based numbers. Empty names are skipped because the culture's
		/// MonthNames array has a thirteenth entry that is empty in twelve-month calendars, which
		/// keeps i in step with DateTime.Month. Years run from Y-20 through Y+19 for current year
		/// Y, forty items in all.
		/// </summary>
		private void FillMonthValues()
		{
			int i = 1;
			String[] MonthNames = DateTimeFormatInfo.CurrentInfo.MonthNames;
			foreach(String MonthName in DateTimeFormatInfo.CurrentInfo.MonthNames)
			{
				if(MonthName.Length > 0)
				{
					ddlMonth.Items.Add(new ListItem(MonthName, i.ToString()));
					i++;
				}
			}
			DateTime d = System.DateTime.Now;
			for(int j = d.Year - 20; j < d.Year + 20; j++)
			{
				ddlYear.Items.Add(new ListItem(j.ToString()));
			}
		}

		/// <summary>
		/// The previous selection is cleared first, because a DropDownList with two selected items
		/// fails at render. A year missing from the list is inserted at the start when it is below
		/// the first item, and added at the end otherwise, so navigation past the generated range
		/// still has a matching entry. Months always exist because values 1 to 12 were added.
		/// </summary>
		private void SetCurrentMonthAndYear(DateTime currentDate)
		{
			ddlMonth.SelectedItem.Selected = false;
			ddlMonth.Items.FindByValue(currentDate.Month.ToString()).Selected = true;
			ddlYear.SelectedItem.Selected = false;
			ListItem yearItem = ddlYear.Items.FindByValue(currentDate.Year.ToString());
			if(yearItem == null)
			{
				yearItem = new ListItem(currentDate.Year.ToString());
				if(currentDate.Year < Convert.ToInt32(ddlYear.Items[0].Value))
				{
					ddlYear.Items.Insert(0, yearItem);
				}
				else
				{
					ddlYear.Items.Add(yearItem);
				}
			}
			yearItem.Selected = true;
		}

		private void EnableBtnReturnDate(bool enabled)
		{
			btnReturnDate.Disabled = !enabled;
		}
		/// <summary>
		/// Handles a day click: it refreshes all hidden date fields the same way as the first load,
		/// then re-enables OK.
		/// </summary>
		public void myCalendar_SelectionChanged(object sender, System.EventArgs args)
		{
			selectedDate.Value = myCalendar.SelectedDate.ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
			selectedYear.Value = myCalendar.SelectedDate.Year.ToString();
			selectedMonth.Value = myCalendar.SelectedDate.Month.ToString();
			selectedDay.Value = myCalendar.SelectedDate.Day.ToString();
			EnableBtnReturnDate(true);
		}
		public void ddl_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			// Shows the first day of the chosen month without selecting it, which is why OK is
			// disabled until a day is clicked.
			myCalendar.VisibleDate = new DateTime(Convert.ToInt32(ddlYear.SelectedItem.Value), Convert.ToInt32(ddlMonth.SelectedItem.Value), 1);
			EnableBtnReturnDate(false);
		}

		private void myCalendar_VisibleMonthChanged(object sender, System.Web.UI.WebControls.MonthChangedEventArgs e)
		{
			DateTime maxDate = new DateTime(2150, 12, 31);
			DateTime minDate = new DateTime(1850, 1, 1); 
			// Both comparisons are strict, so a new date equal to or beyond either hard-coded
			// bound leaves the drop-downs and the OK state unchanged.
			if (minDate < e.NewDate && maxDate > e.NewDate)
			{
				SetCurrentMonthAndYear(e.NewDate);
				EnableBtnReturnDate(false);
			}
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and VisibleMonthChanged
		/// handlers are attached before the page lifecycle reaches those events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.myCalendar.VisibleMonthChanged += new System.Web.UI.WebControls.MonthChangedEventHandler(this.myCalendar_VisibleMonthChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
