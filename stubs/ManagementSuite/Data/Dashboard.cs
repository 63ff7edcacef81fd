// Stand-in for the data layer's dashboards: a console user's named set of charts (each a chart provider class with
// its settings), kept as a row of Dashboard with the charts as XML.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data.ChartData
{
    /// <summary>The tool a dashboard belongs to.</summary>
    public enum ChartCategoryEnum
    {
        Patch = 0,
    }

    /// <summary>One chart of a dashboard: the provider class (by assembly and class name) and its settings.</summary>
    public class DBChart
    {
        public string Assembly { get; set; }

        public string Classname { get; set; }

        [XmlArray("Settings"), XmlArrayItem("p")]
        public NameValueList Settings { get; set; } = new NameValueList();

        /// <summary>The chart's title as its settings give it (the first line), else its class.</summary>
        public string TitleFirstLine()
        {
            string title = Settings == null ? null : Settings.GetSetting("Title");
            return string.IsNullOrEmpty(title) ? Classname : title.Split('\n')[0].Trim();
        }
    }

    public class EDashboard : Exportable
    {
        [XmlIgnore]
        public override string TableName
        {
            get { return "Dashboard"; }
        }

        [EColumn]
        public ChartCategoryEnum DefaultTool { get; set; }

        public List<DBChart> Charts { get; set; } = new List<DBChart>();

        protected override void AddColumnValues(Dictionary<string, object> values)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(List<DBChart>)).Serialize(writer, Charts);
                values["ChartsXML"] = writer.ToString();
            }
        }

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            string xml = rh.GetString("ChartsXML");
            Charts = string.IsNullOrEmpty(xml) ? new List<DBChart>() : (List<DBChart>)new XmlSerializer(typeof(List<DBChart>)).Deserialize(new StringReader(xml));
        }

        /// <summary>Saves the dashboard; its Guid, or "" when it could not be saved.</summary>
        public new string SaveToDB()
        {
            try
            {
                base.SaveToDB();
                return Guid;
            }
            catch (System.Exception e)
            {
                RollingLog.Log("Saving dashboard {0} failed: {1}", Name, e.Message);
                return "";
            }
        }

        /// <summary>The console user's dashboard with the name, made (with no charts yet) when the user has none.</summary>
        public static EDashboard FindOrCreateDefaultDashboard(string name, ChartCategoryEnum category)
        {
            EDashboard dashboard = LoadFromDBByNameAndOwner(typeof(EDashboard), name, DBConsoleUser.CurrentUser.ID) as EDashboard;
            if (dashboard != null)
                return dashboard;
            dashboard = new EDashboard { Name = name, DefaultTool = category, OwnerID = DBConsoleUser.CurrentUser.ID };
            dashboard.SaveToDB();
            return dashboard;
        }
    }
}
