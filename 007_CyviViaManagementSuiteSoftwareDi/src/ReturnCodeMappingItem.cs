/*
 * Wraps one DBReturnCodeMapping record that maps a return code string to a numeric MapToCode
 * within a return-code template. Instances are built only through the GetInstance factories,
 * either around a new empty record or around an existing one. Every property reads and writes
 * straight through to that record. Descriptions are stored per language: both Description and
 * SetDefaultActionByReturnCodeTemplateId choose the language column from
 * L10n.GetCurrentLanguageSetting and fall back to the English column for any other setting. The
 * static helpers delete mappings by template or read and set a template's default action through
 * DBReturnCodeMapping.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ReturnCodeMappingItem
    {
        /// <summary>
        /// This is the single backing record. The DBReturnCodeMapping property exposes this same
        /// instance, so changes made through it show up in this item.
        /// </summary>
        private DBReturnCodeMapping _dbRetCodeMapping;

        /// <summary>
        /// The constructors are private so that callers go through GetInstance.
        /// </summary>
        private ReturnCodeMappingItem()
        {
            _dbRetCodeMapping = new DBReturnCodeMapping();
        }

        private ReturnCodeMappingItem(DBReturnCodeMapping dbMapping)
        {
            _dbRetCodeMapping = dbMapping;
        }

        public int ID
        {
            get { return _dbRetCodeMapping.ID; }
            set { _dbRetCodeMapping.ID = value; }
        }

        public int TemplateID
        {
            get { return _dbRetCodeMapping.ReturnCodeTemplate_Idn; }
            set { _dbRetCodeMapping.ReturnCodeTemplate_Idn = value; }
        }

        public string ReturnCode
        {
            set { _dbRetCodeMapping.ReturnCode = value; }
            get { return _dbRetCodeMapping.ReturnCode; }
        }

        public int MapToCode
        {
            set { _dbRetCodeMapping.MapToCode = value; }
            get { return _dbRetCodeMapping.MapToCode; }
        }

        /// <summary>
        /// Display the description of the current locale. 
        /// </summary>
        public string Description
        {
            set 
            {
                // The setter and getter use the same language switch, so a value is read back only
                // under the language it was set in. For example, a value set under DEU is not seen
                // under FRA, which reads FraDescription instead.
                switch (L10n.GetCurrentLanguageSetting())
                {
                    case "DEU":
                        _dbRetCodeMapping.DeuDescription = value;
                        break;
                    case "FRA":
                        _dbRetCodeMapping.FraDescription = value;
                        break;
                    case "JPN":
                        _dbRetCodeMapping.JpnDescription = value;
                        break;
                    case "CHS":
                        _dbRetCodeMapping.ChsDescription = value;
                        break;
                    case "CHT":
                        _dbRetCodeMapping.ChtDescription = value;
                        break;
                    case "PTB":
                        _dbRetCodeMapping.PtbDescription = value;
                        break;
                    case "ESP":
                        _dbRetCodeMapping.EspDescription = value;
                        break;
                    case "RUS":
                        _dbRetCodeMapping.RusDescription = value;
                        break;
                    case "KOR":
                        _dbRetCodeMapping.KorDescription = value;
                        break;
                    // Any language code not listed above uses EnuDescription.
                    default:
                        _dbRetCodeMapping.EnuDescription = value;
                        break;
                }
            }

            get
            {
                switch (L10n.GetCurrentLanguageSetting())
                {
                    case "DEU":
                        return _dbRetCodeMapping.DeuDescription;
                    case "FRA":
                        return _dbRetCodeMapping.FraDescription;
                    case "JPN":
                        return _dbRetCodeMapping.JpnDescription;
                    case "CHS":
                        return _dbRetCodeMapping.ChsDescription;
                    case "CHT":
                        return _dbRetCodeMapping.ChtDescription;
                    case "PTB":
                        return _dbRetCodeMapping.PtbDescription;
                    case "ESP":
                        return _dbRetCodeMapping.EspDescription;
                    case "RUS":
                        return _dbRetCodeMapping.RusDescription;
                    case "KOR":
                        return _dbRetCodeMapping.KorDescription;
                    default:
                        return _dbRetCodeMapping.EnuDescription;
                }
            }
        }

        public DBReturnCodeMapping DBReturnCodeMapping
        {
            get { return _dbRetCodeMapping; }
        }

        public int Save()
        {
            // A record without a positive template id is not saved and -1 is returned. Otherwise
            // the record's own Save result is passed back.
            if (_dbRetCodeMapping.ReturnCodeTemplate_Idn <= 0)
                return -1;

            return _dbRetCodeMapping.Save();
        }

        public static ReturnCodeMappingItem GetInstance()
        {
            return new ReturnCodeMappingItem();
        }

        public static ReturnCodeMappingItem GetInstance(DBReturnCodeMapping dbMapping)
        {
            return new ReturnCodeMappingItem(dbMapping);
        }

        public static void DeleteByReturnCodeTemplateId(int id)
        {
            // Removes every mapping stored under the given template id.
            DBReturnCodeMapping.DeleteByTemplateId(id);
        }

        public static bool GetDefaultActionByReturnCodeTemplateId(int templateId)
        {
            // Returns the template's default action flag as read by the data layer.
            return DBReturnCodeMapping.GetDefaultActionByTemplateId(templateId);
        }

        public static void SetDefaultActionByReturnCodeTemplateId(int templateId, MACSTATUS status, string description)
        {
            string field;

            // Builds the column name as text for the data layer, using the same language mapping
            // as Description. This way the default-action description is written to the current
            // language's column.
            switch (L10n.GetCurrentLanguageSetting())
            {
                case "DEU":
                    field = "DeuDescription";
                    break;
                case "FRA":
                    field = "FraDescription";
                    break;
                case "JPN":
                    field = "JpnDescription";
                    break;
                case "CHS":
                    field = "ChsDescription";
                    break;
                case "CHT":
                    field = "ChtDescription";
                    break;
                case "PTB":
                    field = "PtbDescription";
                    break;
                case "ESP":
                    field = "EspDescription";
                    break;
                case "RUS":
                    field = "RusDescription";
                    break;
                case "KOR":
                    field = "KorDescription";
                    break;
                default:
                    field = "EnuDescription";
                    break;
            }
            // The data layer receives the column name together with the status and text.
            DBReturnCodeMapping.SetDefaultActionByTemplateId(templateId, status, description, field);
        }
    }
}
