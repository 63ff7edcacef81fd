using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Charts;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
    /// <summary>
    /// Abstract base for top-N activity charts. A subclass sets the two resource keys, as
    /// MonitoredFolderChart does in its constructor, and this class builds the title and subtitle
    /// from them. The subtitle joins the scope, the top-count text and the recent-threshold text,
    /// in that order.
    /// </summary>
    public abstract class TopActivityChart : ChartNode
	{
        /// <summary>
        /// Resource key for the title used when CustomTitle is empty.
        /// </summary>
        internal string _defaultTitleResKey;
        /// <summary>
        /// Resource key for a format with one placeholder, filled with TopItems in the subtitle.
        /// </summary>
        protected string _topNumberDescriptResKey;

        public override string Title
        {
            get
            {
                string title = CustomTitle;
                if (string.IsNullOrEmpty(CustomTitle))
                {
                    title = PatchResources.GetString(_defaultTitleResKey);
                }
                return title;
            }
        }

		public override string SubTitle
		{
			get
			{
				var scopeCombobox = new ComboBox();
                PatchForm.LoadScopes(scopeCombobox);
                var scope = scopeCombobox.Items.OfType<CyviVia.ManagementSuite.Data.Scope2>().FirstOrDefault(s => s.ID == ScopeIdn);
				string subtitle = "";
                string scopeName = ScopeName.Trim();
                if (!UseDashboardSettings)
                {
                    subtitle += scopeName + ", ";
    				
                }
                else
                {
                    // Dashboard mode wraps the scope in the default-scope text and uses "; " as
                    // the separator. This subtitle is not trimmed, so it always ends with
                    // RecentThresholdAsString.
                    subtitle += string.Format(PatchResources.GetString("ChartSettings.DefaultScope"), scopeName) + "; ";
                }
				subtitle += String.Format(PatchResources.GetString(_topNumberDescriptResKey), TopItems);
				subtitle +=  ", " +  RecentThresholdAsString;

				// when chartnode.usedashboardsettings, need to display 'default settings'
				return subtitle;
			}
		}
	}
}
