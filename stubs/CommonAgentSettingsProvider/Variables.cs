// Stand-in for the data layer's custom-variables pages: the provider of the custom variables settings kind, its property
// sheet (the variables page its panel XML names), the page base and manager a custom-variables behavior is edited with,
// a persister of a page's own settings (per console user, in the core's key/value store), and the list sorter.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CommonAgentSettingsProvider;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.Data.Variables
{
    /// <summary>The custom variables settings kind (its BehaviorType row names this provider): edited in its sheet.</summary>
    public class VariablesSettingsProvider : BaseAgentSettingsProvider<VariablesSettingsForm, AgentBehavior>
    {
        public const int VariablesBehaviorType = Variables.VariablesBehaviorType;

        public VariablesSettingsProvider()
            : base(DALSALORRights.PatchTask_View, DALSALORRights.CustomVariableManagement, DALSALORRights.PatchTask_Deploy)
        {
        }

        public override int BehaviorType
        {
            get { return VariablesBehaviorType; }
        }

        public override Bitmap Image
        {
            get { return new Bitmap(16, 16); }
        }

        public override Bitmap ImageDefault
        {
            get { return new Bitmap(16, 16); }
        }
    }

    /// <summary>The property sheet of a custom-variables behavior: the variables page of the console's plug-in.</summary>
    public class VariablesSettingsForm : ldPropertySheetDialog
    {
        const string PanelXml = @"<?xml version=""1.0"" encoding=""utf-8""?><ldPropertySheet>" +
            @"<Collection class=""CyviVia.ManagementSuite.PatchManagement.Variables.VariableSettingsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"" />" +
            @"</ldPropertySheet>";

        public VariablesSettingsForm(AgentBehavior behavior)
        {
            panelManager = new VariablesPanelManager(behavior) { ParentLDPropSheet = this };
            DBBehaviorType kind = DBBehaviorType.Get(behavior.BehaviorType);
            DialogTitle = string.Format("{0} ({1})", kind == null ? "" : kind.Name, behavior.Name);
            HideTitlePanel();
            LoadXML(PanelXml);
        }
    }

    /// <summary>The manager of a custom-variables behavior's sheet: once its page wrote the overrides and the default
    /// choice into the behavior, it saves the behavior.</summary>
    public class VariablesPanelManager : AgentSettingsPanelManagerBase<ldPropertySheetDialog, AgentBehavior>
    {
        public VariablesPanelManager(AgentBehavior behavior) : base(behavior)
        {
        }

        protected override bool SaveBehavior()
        {
            if (Behavior.Save(Behavior.Default))
                return true;
            MessageBox.Show(ParentLDPropSheet, Behavior.LastErrorMessage, ParentLDPropSheet.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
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
