// Stand-in for the data layer's custom-variables pages: the page base and manager a custom-variables behavior is edited
// with, a persister of a page's own settings (per console user, in the core's key/value store), and the list sorter.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using CommonAgentSettingsProvider;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;

namespace CyviVia.ManagementSuite.Data.Variables
{
    /// <summary>The manager of a custom-variables behavior's sheet.</summary>
    public class VariablesPanelManager : AgentSettingsPanelManagerBase<ldPropertySheetDialog, AgentBehavior>
    {
        public VariablesPanelManager(AgentBehavior behavior) : base(behavior)
        {
        }
    }

    /// <summary>A page of a custom-variables behavior's sheet.</summary>
    public class VariablesSettingsPanelBase : AgentSettingPanelBase<VariablesPanelManager, AgentBehavior>
    {
    }

    /// <summary>A page's own settings (choices, column widths), kept per console user under the application and key.</summary>
    public class GenericSettingsPersister
    {
        readonly string application;
        readonly string key;
        NameValueList settings = new NameValueList();

        public GenericSettingsPersister(string application, string key)
        {
            this.application = application;
            this.key = key;
        }

        string UserKey
        {
            get { return key + "." + DBConsoleUser.CurrentUser.ID.ToString(CultureInfo.InvariantCulture); }
        }

        public void Load()
        {
            try
            {
                settings = PolicySerialization.FromString<NameValueList>(new KeyValue.KeyValue().GetStringValue2(DBCache.db, application, UserKey));
            }
            catch (KeyValue.KeyValueException)
            {
                settings = new NameValueList();
            }
        }

        public void Save()
        {
            new KeyValue.KeyValue().SetStringValue2(DBCache.db, application, UserKey, PolicySerialization.ToString(settings));
        }

        public void AddSetting(string name, bool value)
        {
            settings.AddSetting(name, value);
        }

        public bool GetBoolSetting(string name, bool defaultValue)
        {
            return settings.GetSettingBool(name, defaultValue);
        }

        public void LoadColumnInfo(ListView list)
        {
            for (int i = 0; i < list.Columns.Count; i++)
                list.Columns[i].Width = settings.GetSettingInt("Column" + i, list.Columns[i].Width);
        }

        public void SaveColumnInfo(ListView list)
        {
            for (int i = 0; i < list.Columns.Count; i++)
                settings.AddSetting("Column" + i, list.Columns[i].Width);
        }
    }

    /// <summary>Sorts a list's rows by one column's text, numbers as numbers.</summary>
    public class VariablesListViewItemComparer : IComparer
    {
        readonly int column;
        readonly SortOrder order;

        public VariablesListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            string a = Text(x), b = Text(y);
            double da, db;
            int result = double.TryParse(a, out da) && double.TryParse(b, out db) ? da.CompareTo(db) : string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            return order == SortOrder.Descending ? -result : result;
        }

        string Text(object item)
        {
            ListViewItem row = (ListViewItem)item;
            return column < row.SubItems.Count ? row.SubItems[column].Text : "";
        }
    }
}
