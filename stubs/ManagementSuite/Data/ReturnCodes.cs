// Stand-in for the data layer's return-code templates: how a package's return codes map to a machine's task status
// (ReturnCodeTemplate and its ReturnCodeMapping rows), with names and descriptions in the console's languages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.Data
{
    public class EReturnCodeTemplate : Exportable
    {
        [XmlIgnore]
        public override string TableName
        {
            get { return "ReturnCodeTemplate"; }
        }

        /// <summary>
        /// The package type the template is for.
        /// </summary>
        [EColumn] public int Type { get; set; }
        [EColumn] public bool IsDefault { get; set; }
        [EColumn] public string EnuName { get; set; }
        [EColumn] public string DeuName { get; set; }
        [EColumn] public string FraName { get; set; }
        [EColumn] public string JpnName { get; set; }
        [EColumn] public string ChsName { get; set; }
        [EColumn] public string ChtName { get; set; }
        [EColumn] public string PtbName { get; set; }
        [EColumn] public string EspName { get; set; }
        [EColumn] public string RusName { get; set; }
        [EColumn] public string KorName { get; set; }
        [EColumn] public string EnuDescription { get; set; }
        [EColumn] public string DeuDescription { get; set; }
        [EColumn] public string FraDescription { get; set; }
        [EColumn] public string JpnDescription { get; set; }
        [EColumn] public string ChsDescription { get; set; }
        [EColumn] public string ChtDescription { get; set; }
        [EColumn] public string PtbDescription { get; set; }
        [EColumn] public string EspDescription { get; set; }
        [EColumn] public string RusDescription { get; set; }
        [EColumn] public string KorDescription { get; set; }

        public List<DBReturnCodeMapping> Mappings = new List<DBReturnCodeMapping>();

        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            base.OnLoadFromDB(rh, whatToLoad);
            Mappings = DBReturnCodeMapping.LoadByTemplateId(ID);
        }

        /// <summary>
        /// Saves the template and its mappings (in place of those it had); returns "" or what went wrong.
        /// </summary>
        public new string SaveToDB()
        {
            try
            {
                base.SaveToDB();
                DBReturnCodeMapping.DeleteByTemplateId(ID);
                foreach (DBReturnCodeMapping mapping in Mappings)
                {
                    mapping.ID = -1;
                    mapping.ReturnCodeTemplate_Idn = ID;
                    mapping.Save();
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                _lastErrorMessage = e.Message;
                return e.Message;
            }
        }

        public void Delete()
        {
            DeleteByID(ID);
        }

        public static void DeleteByID(int id)
        {
            DBReturnCodeMapping.DeleteByTemplateId(id);
            DBCache.db.ExecuteNonQueryP("delete from ReturnCodeTemplate where ReturnCodeTemplate_Idn = ?", id);
        }

        public static void DeleteByGUID(string guid)
        {
            int id = GetIDFromGuid(typeof(EReturnCodeTemplate), guid);
            if (id > 0)
                DeleteByID(id);
        }

        public static EReturnCodeTemplate LoadByPackageId(int packageId)
        {
            int id = DBCache.db.ExecuteScalarP("select ReturnCodeTemplate_Idn from PACKAGE where PACKAGE_IDN = ?", -1, new object[] { packageId });
            return id > 0 ? LoadFromDB(typeof(EReturnCodeTemplate), id) as EReturnCodeTemplate : null;
        }

        /// <summary>
        /// The template of the task's package.
        /// </summary>
        public static EReturnCodeTemplate LoadByTaskId(int taskId)
        {
            int packageId = DBCache.db.ExecuteScalarP("select PACKAGE_IDN from LD_TASK where LD_TASK_IDN = ?", -1, new object[] { taskId });
            return packageId > 0 ? LoadByPackageId(packageId) : null;
        }

        /// <summary>
        /// The id of the default template of the package type, made when there is none yet: return code 0 succeeds,
        /// any other fails.
        /// </summary>
        public static int GetDefaultTemplate(int packageType)
        {
            int id = DBCache.db.ExecuteScalarP("select ReturnCodeTemplate_Idn from ReturnCodeTemplate where IsDefault = 1 and Type = ?", -1, new object[] { packageType });
            if (id > 0)
                return id;
            EReturnCodeTemplate template = new EReturnCodeTemplate { Type = packageType, IsDefault = true, OwnerID = (int)UserTypeId.PUBLIC };
            template.Name = template.EnuName = "Default " + packageType;
            template.Mappings.Add(new DBReturnCodeMapping { ReturnCode = "0", MapToCode = (int)MACSTATUS.DONE, EnuDescription = "Success" });
            template.Mappings.Add(new DBReturnCodeMapping { ReturnCode = "Default", MapToCode = (int)MACSTATUS.FAILED, EnuDescription = "Failure" });
            template.SaveToDB();
            return template.ID;
        }
    }

    /// <summary>
    /// One return code (or "Default", for all the others) of a template, the machine status it maps to and its
    /// descriptions.
    /// </summary>
    public class DBReturnCodeMapping
    {
        public int ID = -1;
        [EColumn] public int ReturnCodeTemplate_Idn;
        [EColumn] public string ReturnCode;
        [EColumn] public int MapToCode;
        [EColumn] public string EnuDescription;
        [EColumn] public string DeuDescription;
        [EColumn] public string FraDescription;
        [EColumn] public string JpnDescription;
        [EColumn] public string ChsDescription;
        [EColumn] public string ChtDescription;
        [EColumn] public string PtbDescription;
        [EColumn] public string EspDescription;
        [EColumn] public string RusDescription;
        [EColumn] public string KorDescription;

        static readonly string[] Descriptions =
            { "EnuDescription", "DeuDescription", "FraDescription", "JpnDescription", "ChsDescription", "ChtDescription",
              "PtbDescription", "EspDescription", "RusDescription", "KorDescription" };

        public static List<DBReturnCodeMapping> LoadByTemplateId(int templateId)
        {
            return DBCache.db.ExecuteDataTableP("select * from ReturnCodeMapping where ReturnCodeTemplate_Idn = ? order by ReturnCodeMapping_Idn", templateId)
                .Rows.Cast<DataRow>().Select(r =>
                {
                    DBReturnCodeMapping mapping = new DBReturnCodeMapping { ID = RowHelper.GetInt(r, "ReturnCodeMapping_Idn") };
                    DB.FillFromRow(mapping, r, DBLoadSaveLevel.Full);
                    return mapping;
                }).ToList();
        }

        /// <summary>
        /// Saves the mapping (a new row when ID is not one yet); returns its id.
        /// </summary>
        public int Save()
        {
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "ReturnCodeTemplate_Idn", ReturnCodeTemplate_Idn }, { "ReturnCode", ReturnCode }, { "MapToCode", MapToCode },
                { "EnuDescription", EnuDescription }, { "DeuDescription", DeuDescription }, { "FraDescription", FraDescription },
                { "JpnDescription", JpnDescription }, { "ChsDescription", ChsDescription }, { "ChtDescription", ChtDescription },
                { "PtbDescription", PtbDescription }, { "EspDescription", EspDescription }, { "RusDescription", RusDescription },
                { "KorDescription", KorDescription },
            };
            ID = DB.SaveRow(DBCache.db, "ReturnCodeMapping", "ReturnCodeMapping_Idn", ID, values);
            return ID;
        }

        public static void DeleteByTemplateId(int templateId)
        {
            DBCache.db.ExecuteNonQueryP("delete from ReturnCodeMapping where ReturnCodeTemplate_Idn = ?", templateId);
        }

        static string[] Codes(int templateId, bool succeeded)
        {
            return LoadByTemplateId(templateId).Where(m => m.ReturnCode != "Default" && (m.MapToCode == (int)MACSTATUS.DONE) == succeeded)
                .Select(m => m.ReturnCode).ToArray();
        }

        /// <summary>
        /// The return codes that count as success.
        /// </summary>
        public static string[] LoadSuccessMappingsByTemplateId(int templateId)
        {
            return Codes(templateId, true);
        }

        public static string[] LoadFailedMappingsByTemplateId(int templateId)
        {
            return Codes(templateId, false);
        }

        /// <summary>
        /// Whether a return code the template does not list counts as success (the agent then goes on).
        /// </summary>
        public static bool GetDefaultActionByTemplateId(int templateId)
        {
            DBReturnCodeMapping mapping = LoadByTemplateId(templateId).LastOrDefault(m => m.ReturnCode == "Default");
            return mapping != null && mapping.MapToCode == (int)MACSTATUS.DONE;
        }

        /// <summary>
        /// Sets what the codes the template does not list map to, with its description in the language's column.
        /// </summary>
        public static void SetDefaultActionByTemplateId(int templateId, MACSTATUS status, string description, string descriptionColumn)
        {
            if (!Descriptions.Contains(descriptionColumn))
                throw new ArgumentException("There is no description column " + descriptionColumn + ".", "descriptionColumn");
            if (DBCache.db.ExecuteNonQueryP("update ReturnCodeMapping set MapToCode = ?, " + descriptionColumn + " = ? where ReturnCodeTemplate_Idn = ? and ReturnCode = 'Default'",
                (int)status, description, templateId) == 0)
                DBCache.db.ExecuteInsert("ReturnCodeMapping", new[] { "ReturnCodeTemplate_Idn", "ReturnCode", "MapToCode", descriptionColumn },
                    templateId, "Default", (int)status, description);
        }
    }
}
