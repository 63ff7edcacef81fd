/*
 * Wraps a stored return code template entity and its mapping rows, and turns numeric task return
 * codes into a status and a description. Instances come only from the static GetInstance overloads
 * and the private with-default loaders, which all funnel into Setup: it copies the entity's
 * mapping rows into items and lifts any "Default" row into DefaultAction and DefaultActionMessage.
 * The static mapping entry points first test whether a code carries facility 3509. Codes without
 * it skip templates and get fixed sign or zero rules; codes with it are cut to their signed low 16
 * bits and matched against comma lists of single codes and colon ranges, the first match in list
 * order winning. If no mapping matches, a built-in template picked by package type is tried before
 * the sign and zero rules apply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;
using Microsoft.Win32;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ReturnCodeTemplateItem : IReturnCodeTemplate
    {
        /// <summary>
        /// Backing entity that holds the localized names, descriptions, type, ID, GUID and mapping
        /// rows; every property below reads or writes through it, so it must be set before any of
        /// them is used.
        /// </summary>
        private EReturnCodeTemplate _eRetCodeTemplate;
        /// <summary>
        /// Mapping items built from the entity's rows by Setup; whether it holds the "Default" row
        /// depends on the bLoadDefault flag.
        /// </summary>
        private List<ReturnCodeMappingItem> _mappings;
        /// <summary>
        /// Only stored and returned here; nothing in this class sets or reads it.
        /// </summary>
        private bool _bIsModified;

        public bool IsModified { get { return _bIsModified; } set{ _bIsModified = value; } }

        /// <summary>
        /// Starts as ERROR and keeps that value unless Setup finds a "Default" row whose MapToCode
        /// replaces it.
        /// </summary>
        private MACSTATUS _defaultAction = MACSTATUS.ERROR;     // not equivalent to dbaction but can be easy converted
        private string _defaultMessage = String.Empty;

        #region Constructor

        /// <summary>
        /// Default constructor
        /// Create new entries
        /// </summary>
        ReturnCodeTemplateItem()
        {
            // A fresh entity with no mapping rows, and _mappings stays null because Setup is not
            // called on this path.
            _eRetCodeTemplate = new EReturnCodeTemplate();            
        }

        /// <summary>
        /// Create an instance from an existing EReturnCodeTemplate
        /// </summary>
        /// <param name="template"></param>
        /// <param name="bLoadDefaut"></param>
        ReturnCodeTemplateItem( EReturnCodeTemplate template, bool bLoadDefault )
        {
           Setup( template, bLoadDefault );
        }

        /// <summary>
        /// Create an instance from an existing template ID
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bLoadDefaut"></param>
        ReturnCodeTemplateItem( int id, bool bLoadDefault )
        {
            // Loads by primary key; the result is passed to Setup even when the cast yields null,
            // and Setup then leaves the mapping list empty.
            EReturnCodeTemplate template = Exportable.LoadFromDB( typeof(EReturnCodeTemplate), id ) as EReturnCodeTemplate;

            Setup( template, bLoadDefault );
        }

        /// <summary>
        /// Returns a freshly loaded entity and leaves this instance's own entity and mappings
        /// untouched.
        /// </summary>
        public EReturnCodeTemplate getEReturnCodeTemplate(int id)
        {
            EReturnCodeTemplate template = Exportable.LoadFromDB(typeof(EReturnCodeTemplate), id) as EReturnCodeTemplate;
            return template;
        }

        /// <summary>
        /// Populate an instance by ReturnCodeTemplate name
        /// </summary>
        /// <param name="name"></param>
        ReturnCodeTemplateItem( string name, bool bLoadDefault )
        {
            EReturnCodeTemplate template;

            // Only the first entity whose "name" column matches is used; any further matches are
            // ignored.
            List<Exportable> templates = Exportable.LoadFromDBByColumn( typeof(EReturnCodeTemplate), "name", name );
            if( templates.Count > 0 )
            {
                template = templates[ 0 ] as EReturnCodeTemplate;
            }
            else
            {
                // just create an empty template
                template = new EReturnCodeTemplate();
            }

            Setup( template, bLoadDefault );
        }

        #endregion

        #region public Methods

        /// <summary>
        /// Template name used as return code template name
        /// </summary>
        public string Name
        {
            get 
            { 
                // Each known language code returns its own column; any other setting falls back to
                // the neutral Name column, not EnuName.
                switch( L10n.GetCurrentLanguageSetting() )
                {
                    case "ENU":
                        return _eRetCodeTemplate.EnuName;
                    case "DEU":
                        return _eRetCodeTemplate.DeuName;
                    case "FRA":
                        return _eRetCodeTemplate.FraName;
                    case "JPN": 
                        return _eRetCodeTemplate.JpnName;
                    case "CHS":                        
                        return _eRetCodeTemplate.ChsName;
                    case "CHT":
                       return _eRetCodeTemplate.ChtName;
                    case "PTB":
                        return _eRetCodeTemplate.PtbName;
                    case "ESP":
                        return _eRetCodeTemplate.EspName;
                    case "RUS":
                        return _eRetCodeTemplate.RusName;
                    case "KOR":
                        return _eRetCodeTemplate.KorName;
                    default:
                        return _eRetCodeTemplate.Name;
                }
            }

            set
            {
                // The neutral Name column is written on every set, so it tracks whichever language
                // was written last.
                _eRetCodeTemplate.Name = value;

                switch( L10n.GetCurrentLanguageSetting() )
                {       
                    case "ENU":
                    // ENU and any unrecognized language setting share this branch, so an unknown
                    // setting writes the English column.
                    default:
                        _eRetCodeTemplate.EnuName = value;
                        break;
                    case "DEU":
                        _eRetCodeTemplate.DeuName = value;
                        break;
                    case "FRA":
                        _eRetCodeTemplate.FraName = value;
                        break;
                    case "JPN": 
                        _eRetCodeTemplate.JpnName = value;
                        break;
                    case "CHS":                        
                        _eRetCodeTemplate.ChsName = value;
                        break;
                    case "CHT":
                       _eRetCodeTemplate.ChtName = value;
                       break;
                    case "PTB":
                        _eRetCodeTemplate.PtbName = value;
                        break;
                    case "ESP":
                        _eRetCodeTemplate.EspName = value;
                        break;
                    case "RUS":
                        _eRetCodeTemplate.RusName = value;
                        break;
                    case "KOR":
                        _eRetCodeTemplate.KorName = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Description of template used
        /// </summary>
        public string Description
        {
            get
            {
                // No neutral description column is used here, so ENU and unknown settings both
                // read EnuDescription through the default branch.
                switch( L10n.GetCurrentLanguageSetting() )
                {
                    case "DEU":
                        return _eRetCodeTemplate.DeuDescription;
                    case "FRA":
                        return _eRetCodeTemplate.FraDescription;
                    case "JPN":
                        return _eRetCodeTemplate.JpnDescription;
                    case "CHS":
                        return _eRetCodeTemplate.ChsDescription;
                    case "CHT":
                        return _eRetCodeTemplate.ChtDescription;
                    case "PTB":
                        return _eRetCodeTemplate.PtbDescription;
                    case "ESP":
                        return _eRetCodeTemplate.EspDescription;
                    case "RUS":
                        return _eRetCodeTemplate.RusDescription;
                    case "KOR":
                        return _eRetCodeTemplate.KorDescription;
                    default:
                        return _eRetCodeTemplate.EnuDescription;
                }
            }
            set
            {
                switch( L10n.GetCurrentLanguageSetting() )
                {
                    case "DEU":
                        _eRetCodeTemplate.DeuDescription = value;
                        break;
                    case "FRA":
                        _eRetCodeTemplate.FraDescription = value;
                        break;
                    case "JPN":
                        _eRetCodeTemplate.JpnDescription = value;
                        break;
                    case "CHS":
                        _eRetCodeTemplate.ChsDescription = value;
                        break;
                    case "CHT":
                        _eRetCodeTemplate.ChtDescription = value;
                        break;
                    case "PTB":
                        _eRetCodeTemplate.PtbDescription = value;
                        break;
                    case "ESP":
                        _eRetCodeTemplate.EspDescription = value;
                        break;
                    case "RUS":
                        _eRetCodeTemplate.RusDescription = value;
                        break;
                    case "KOR":
                        _eRetCodeTemplate.KorDescription = value;
                        break;
                    default:
                        _eRetCodeTemplate.EnuDescription = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Last saved date of the template
        /// </summary>
        public DateTime LastSavedDate
        {
            get { return _eRetCodeTemplate.LastSavedDate; }
            set { _eRetCodeTemplate.LastSavedDate = value; }
        }

        public TYPES Type
        {
            // The stored int is cast straight to the enum with no range check, so a value outside
            // TYPES comes back as an unnamed enum value.
            get { return (TYPES) _eRetCodeTemplate.Type;}
            set { _eRetCodeTemplate.Type = (int) value; }
        }

        
        public int ID
        {
            get{ return _eRetCodeTemplate.ID; }
            set{ _eRetCodeTemplate.ID = value; }
        }
        public string Guid
        {
            get { return _eRetCodeTemplate.Guid; }
        }

        public List<ReturnCodeMappingItem> ReturnCodeMappings
        {
            get { return _mappings; }
            set 
            {                
                // The entity's mapping list is replaced with the rows behind the new items, so a
                // later entity save persists exactly this set.
                List<DBReturnCodeMapping> list = new List<DBReturnCodeMapping>();
                _mappings = value;
                
                foreach( ReturnCodeMappingItem item in _mappings )
                {                    
                    list.Add( item.DBReturnCodeMapping );
                }

                // this class will manage any saving 
                _eRetCodeTemplate.Mappings = list;
            }
        }

        public MACSTATUS DefaultAction
        {
            get { return _defaultAction; }
            set { _defaultAction = value; }
        }
  
        public String DefaultActionMessage
        {
            get { return _defaultMessage; }
            set { _defaultMessage = value; }
        }

        /// <summary>
        /// Rebuilds _mappings from the entity's rows in stored order. A "Default" row sets
        /// DefaultAction and DefaultActionMessage and joins the list only when bLoadDefault is
        /// true; every other row is always added. With a null entity or null rows, the list ends up
        /// empty.
        /// </summary>
        private void Setup( EReturnCodeTemplate template, bool bLoadDefault )
        {
            _eRetCodeTemplate = template;

            if( _mappings == null )
            {
                _mappings = new List<ReturnCodeMappingItem>();
            }
            else
            {
                _mappings.Clear();
            }

            // The null entity case matters because the task and package loaders below pass through
            // whatever the load returned.
            if( _eRetCodeTemplate != null && template.Mappings != null )
            {
                foreach( DBReturnCodeMapping ret in template.Mappings )
                {
                    if( ret.ReturnCode == "Default")
                    {
                        ReturnCodeMappingItem retItem = ReturnCodeMappingItem.GetInstance( ret );
                        this.DefaultAction = (MACSTATUS) retItem.MapToCode;
                        this.DefaultActionMessage = retItem.Description;
                        // Keeping the row in the list lets ReturnCodeToMacStatus and
                        // ReturnCodeDescription use it as their fallback; without it those methods
                        // fall back to -1 or an empty string.
                        if (bLoadDefault) _mappings.Add(ReturnCodeMappingItem.GetInstance(ret));
                    }
                    else
                    {
                        _mappings.Add( ReturnCodeMappingItem.GetInstance( ret ) );   
                    }
                }
            }

        }

        /// <summary>
        /// Reads bits 16 to 28 as a 13-bit field, the HRESULT facility layout, and accepts only the
        /// value 3509; for example 0x8DB5FFFF shifts to 0xFFFF8DB5 and masks to 0xDB5, which is
        /// 3509.
        /// </summary>
        public static bool HasMappingFacility(int code)
        {
            int facility = (code >> 16) & 0x1fff;
            return (facility == 3509);
        }

        public static int FilterMappingCode(int code)
        {
            int facility = (code >> 16) & 0x1fff;
            // For a matching code only the low 16 bits are kept, read as a signed short;
            // 0x8DB5FFFF becomes -1 and 0x8DB50005 becomes 5. Other codes pass through unchanged.
            if (facility == 3509)
                return (int)(Int16)(code & 0xffff);
            return code;
        }
        
        
        private bool IsInRange(string range, int retCode)
        {
            int iCode, iCodeEnd;
            
            // A range is either a single number "345" or "start:end"; text before the first colon
            // is the start.
            int pos = range.IndexOf(':');
            string numStr = (pos < 0) ? range : range.Substring(0, pos);
            
            // Filtering again is harmless for values that are already filtered: 5 has facility 0
            // and -1 has masked facility 0x1FFF, so neither changes.
            retCode = FilterMappingCode(retCode);
            
            try
            {
                // A start that does not parse, for example an empty segment from "10,,11", makes
                // this range a non-match instead of an error.
                iCode = Convert.ToInt32( numStr );
            }
            catch
            {
                return false;
            }

            // Exact equality with the start also covers the single-number form, so "345" matches
            // only 345.
            if (iCode == retCode) return true;
            
            
            // A code below the start cannot fall inside the range, and a single number that did
            // not match equally is already a miss.
            if (pos < 0 || retCode < iCode) return false;

            // A trailing colon such as "120:" has no end, so only the exact start value (checked
            // above) matches it.
            if (pos + 1 >= range.Length) return false;  // no end range
            
            numStr = range.Substring(pos + 1);
            // Example: "120:300" with code 150 gives start 120, 150 is not below it, end 300, and
            // 150 <= 300, so it matches; both ends are inclusive.
            iCodeEnd = Convert.ToInt32(numStr);
            if (retCode <= iCodeEnd)
                return true;
        
            return false;
        }

        private MACSTATUS ReturnCodeToMacStatus( int retCode )
        {
            // -1 is the "no mapping matched" sentinel that MapReturnCodeToMacStatusByPackageType
            // tests for.
            MACSTATUS dbAction = (MACSTATUS) (-1);
            foreach( ReturnCodeMappingItem map in _mappings )
            {
                // A "Default" row only records a fallback and the scan goes on, so a later
                // specific match still wins, whatever the order.
                if( map.ReturnCode == "Default" )
                {
                    dbAction = (MACSTATUS) map.MapToCode;
                }
                else
                {                    
                    if (IsReturnCodeInMappingRange(map.ReturnCode, retCode))
                    {
                        // The first non-default row in list order whose range contains the code
                        // decides the status, even if a later row also matches.
                        return (MACSTATUS) map.MapToCode;
                    }
                }
            }
            return dbAction;
        }

        /// <summary>
        /// Same scan as ReturnCodeToMacStatus, but it yields the row's description and an empty
        /// string when neither a match nor a "Default" row is in the list.
        /// </summary>
        private string ReturnCodeDescription(int retCode)
        {
            string descStr = String.Empty;

            if (_mappings != null) 
            {
                foreach (ReturnCodeMappingItem map in _mappings)
                {
                    if (map.ReturnCode == "Default")
                    {
                        descStr = map.Description;
                    }
                    else
                    {
                        if (IsReturnCodeInMappingRange(map.ReturnCode, retCode))
                        {
                            return map.Description;
                        }
                    }
                }
            }
            return descStr;
        }

        // 10, 11, 12, 0:5, 120:300, 345, 500
        public bool IsReturnCodeInMappingRange(string codeRange, int retCode)
        {
            // Segments are consumed left to right from the comma list; for "10,11,0:5" and code 3,
            // segments 10 and 11 fail and "0:5" matches.
            if (codeRange == null) return false;
            while (codeRange.Length > 0)
            {
                string range;
                int pos = codeRange.IndexOf(',');
                if (pos < 0)
                {
                    range = codeRange;
                    codeRange = String.Empty;
                }
                else
                {
                    range = codeRange.Substring(0, pos);
                    // A trailing comma, as in "10,", ends the loop instead of leaving an empty
                    // segment to parse.
                    if (pos + 1 < codeRange.Length) codeRange = codeRange.Substring(pos + 1);
                    else codeRange = String.Empty;
                }
                if (IsInRange(range, retCode)) return true;
            }
            
            return false;
        }


        public string Save()        
        {            
            // ASSUMPTION - a new ReturnCodeTemplate is starting as default type

            // Do not save templates without a type;
            if (Type == TYPES.UNKNOWN)
            {
                // Templates whose type is UNKNOWN are never written, and the empty string tells
                // the caller nothing was saved.
                return String.Empty;
            }

            // The entity is saved first and the default action is written afterwards under ID, so
            // that write uses whatever ID the entity holds after its save.
            string saveResult = _eRetCodeTemplate.SaveToDB();

            // Default action and message live in their own fields here, so they are stored through
            // this separate call instead of through the mapping rows.
            ReturnCodeMappingItem.SetDefaultActionByReturnCodeTemplateId(ID, DefaultAction, DefaultActionMessage);

            return saveResult;

        }
        public void Delete()
        {
            _eRetCodeTemplate.Delete();         
        }

        #endregion
             
        #region static methods

        /// <summary>
        /// Create ateempty return code mapping template.
        /// </summary>
        /// <returns></returns>
        public static ReturnCodeTemplateItem GetInstance()
        {            
            return new ReturnCodeTemplateItem();
        }

        /// <summary>
        /// Create instance from template        
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public static ReturnCodeTemplateItem GetInstance( EReturnCodeTemplate template )
        {            
            return new ReturnCodeTemplateItem( template, false );
        }

        public static ReturnCodeTemplateItem GetInstance( int id )
        {   
            return new ReturnCodeTemplateItem( id, false );
        }

        public static ReturnCodeTemplateItem GetInstance( string name )
        {            
            return new ReturnCodeTemplateItem( name, false );
        }

        /// <summary>
        /// Wraps the task's template without its "Default" row in the list; the default is still
        /// available through DefaultAction and DefaultActionMessage.
        /// </summary>
        public static ReturnCodeTemplateItem GetTemplateByTaskId( int taskId )
        {            
            EReturnCodeTemplate template = EReturnCodeTemplate.LoadByTaskId( taskId );
            return GetInstance( template );
        }
        
        /// <summary>
        /// The with-default loaders keep the "Default" row in _mappings so the scans in
        /// ReturnCodeToMacStatus and ReturnCodeDescription can fall back to it.
        /// </summary>
        private static ReturnCodeTemplateItem GetInstanceWithDefault(EReturnCodeTemplate template)
        {
            return new ReturnCodeTemplateItem(template, true);
        }

        private static ReturnCodeTemplateItem GetInstanceWithDefault(int id)
        {
            return new ReturnCodeTemplateItem(id, true);
        }


        private static ReturnCodeTemplateItem GetTemplateWithDefaultByTaskId(int taskId)
        {

            // The loaded entity may be null and is passed on anyway; Setup then gives a template
            // whose scans find nothing.
            EReturnCodeTemplate template = EReturnCodeTemplate.LoadByTaskId(taskId);
            // Logs only when a template is found for the task; otherwise the mapping falls back.
            if (template != null) RollingLog.Log("GetTemplateWithDefaultByTaskId template.Name=" + template.Name + " template.ID=" + template.ID.ToString() + " from taskId=" + taskId.ToString());
            return GetInstanceWithDefault(template);
        }

        private static ReturnCodeTemplateItem GetTemplateWithDefaultByPackageId(int packageId)
        {

            EReturnCodeTemplate template = EReturnCodeTemplate.LoadByPackageId(packageId);
            if (template != null) RollingLog.Log("GetTemplateWithDefaultByPackageId template.Name=" + template.Name + " template.ID=" + template.ID.ToString() + " from packageId=" + packageId.ToString());
            return GetInstanceWithDefault(template);
        }

        /// <summary>
        /// Resolves a status in three stages: the given template, then the built-in template picked
        /// by package type, then fixed rules on the code. A stage is used only while the result is
        /// still the -1 sentinel.
        /// </summary>
        private static int MapReturnCodeToMacStatusByPackageType(TYPES packageType, ReturnCodeTemplateItem template, int retCode )
        {
            MACSTATUS action = (MACSTATUS) (-1);

            if (template != null)
            {
                action = template.ReturnCodeToMacStatus(retCode);
            }

            if (action == (MACSTATUS) (-1))
            {
                // Fallback template IDs by package type: MSI uses 1, POWERSHELL uses 3, and every
                // other type uses 2.
                int id = 2;                
                switch (packageType)
                {
                case TYPES.MSI:
                    id = 1;
                    break;
                case TYPES.POWERSHELL:
                    id = 3;
                    break;
                default:
                    id = 2;
                    break;
                }

                // The built-in template is loaded with its "Default" row, so any default it
                // defines is applied here.
                template = ReturnCodeTemplateItem.GetInstanceWithDefault(id);

                if (template != null)
                {
                    action = template.ReturnCodeToMacStatus(retCode);
                }
            }


            // WARNING: Implicit conversion removed code that was future proofed, but wrong code backported to 9.5 and broke the Chart Server Patching Status by Device report. 
            //  There is a chance this code is used for a report that relies on the broken behavior.  But, it is correct and should not cause issues.
            if (action == (MACSTATUS)(-1))
            {
                // Last resort: codes the chart helper flags split by sign, non-negative to
                // NOTPENDING and negative to ERROR; other codes map to NOTPENDING only when they
                // equal 0.
                if (ChartHelper.HasCyviViaFacilityCode(retCode))
                {
                    if (retCode >= 0)
                        return (int)MACSTATUS.NOTPENDING;
                    else
                        // mark new failure
                        return (int)MACSTATUS.ERROR;
                }
                else if (retCode == 0)
                {
                    return (int)MACSTATUS.NOTPENDING;
                }
                else
                {
                    // mark new failure
                    return (int)MACSTATUS.ERROR;
                }
            }
            else
            {
                return (int)action;
            }
        }

        // Here is where Return Code is mapped to MAC Status when a new status arriaves
        private static int MapReturnCodeToMacStatus(int taskId, ReturnCodeTemplateItem template, int retCode)
        {
            TYPES packageType = (TYPES)TaskTable.GetTaskPackageType(taskId);

            return MapReturnCodeToMacStatusByPackageType(packageType, template, retCode);
        }

        // if the retlen is something we don't map, we move it to error or pending
        private static int MapMacStatus(int iRetCode)
        {
            // WARNING: Implicit conversion removed code that was future proofed, but wrong code backported to 9.5 and broke the Chart Server Patching Status by Device report. 
            //  There is a chance this code is used for a report that relies on the broken behavior.  But, it is correct and should not cause issues.
            int retVal = 3; // MACSTATUS.ERROR;
            // These seven codes are mapped to 3 before the facility check, so they reach neither
            // the facility rule nor the zero rule.
            if (    (iRetCode == 1076)
                 || (iRetCode == 1077)
                 || (iRetCode == 1078)
                 || (iRetCode == 1079)
                 || (iRetCode == 1080)
                 || (iRetCode == 1089)
                 || (iRetCode == 1090)
                 )
            {
                retVal = 3; // MACSTATUS.ERROR; // error connecting
            }

            // Map CyviVia errors generated from setupmsi
            else if (ChartHelper.HasCyviViaFacilityCode(iRetCode))
            {
                // Unlike the template path, success here is reported as 2 (COMPLETED) rather than
                // NOTPENDING.
                if (iRetCode >= 0)
                    retVal = 2; // MACSTATUS.COMPLETED;
                else
                    retVal = 3; // MACSTATUS.ERROR;
            }
            else if (iRetCode == 0)
            {
                retVal = 2; // MACSTATUS.COMPLETED;
            }
            else
            {
                retVal = 3; // MACSTATUS.ERROR;
            }

            return retVal;
        }

        /// <summary>
        /// Codes without facility 3509 take the fixed MapMacStatus rules; others use the package's
        /// template and the package's own type for the fallback.
        /// </summary>
        public static int MapReturnCodeByPackageId(int iPackageId, int iRetCode)
        {
            if (!HasMappingFacility(iRetCode))
            {
                return MapMacStatus(iRetCode);
            }

            // The package is loaded only for its Type, which picks the built-in fallback template.
            Package package = new Package(iPackageId);
            ReturnCodeTemplateItem template = ReturnCodeTemplateItem.GetTemplateWithDefaultByPackageId(iPackageId);
            return MapReturnCodeToMacStatusByPackageType(package.Type, template, iRetCode);            
        }
        
        // Assume all return codes coming from a client should be filtered
        public static int MapReturnCodeToMacStatus(int taskId, int retCode)
        {
            // Non-facility codes never touch the database here; only codes carrying facility 3509
            // load the task's template.
            if (!HasMappingFacility(retCode))
            {
                return MapMacStatus(retCode);
            }
            
            ReturnCodeTemplateItem template = ReturnCodeTemplateItem.GetTemplateWithDefaultByTaskId(taskId);
            return MapReturnCodeToMacStatus(taskId, template,retCode);
        }

        /// <summary>
        /// The template comes from the package, but the fallback type is looked up from the task
        /// through MapReturnCodeToMacStatus.
        /// </summary>
        public static int MapReturnCodeToMacStatusByPackageId(int taskId, int retCode, int packageId)
        {
            // Unlike MapReturnCodeByPackageId, non-facility codes here go to NOTPENDING or ERROR
            // by sign rather than through MapMacStatus.
            if (!HasMappingFacility(retCode))
            {                
                if (retCode >= 0)
                    return (int)MACSTATUS.NOTPENDING;
                else
                    // mark new failure
                    return (int) MACSTATUS.ERROR;                
            }


            ReturnCodeTemplateItem template = ReturnCodeTemplateItem.GetTemplateWithDefaultByPackageId(packageId);

            return MapReturnCodeToMacStatus(taskId, template, retCode);
        }



        /// <summary>
        /// Gives the description of the first matching row, the "Default" row's description, or an
        /// empty string; codes without facility 3509 always get an empty string.
        /// </summary>
        public static string ReturnCodeMappingDescription(int taskId, int retCode)
        {
            
            // ASSUMPTION - not SYNC - this fuction should only be called from the Chart Server
            if (!HasMappingFacility(retCode))
            {
                return string.Empty;
            }

            string desc = String.Empty;
            
            ReturnCodeTemplateItem template = ReturnCodeTemplateItem.GetTemplateWithDefaultByTaskId(taskId);

            if (template != null)
            {
                desc = template.ReturnCodeDescription(retCode);   
            }            

            return desc;            
        }

        // Here is where Return Code is mapped to MAC Status when a new status arriaves        
        public static int ReturnCodeToMacStatusAndDescription(int taskId, int retCode, int packageId, ref string desc)
        {
            // Reset first so callers never see a stale description, including on the early return
            // for non-facility codes.
            desc = String.Empty;
            
            if (!HasMappingFacility(retCode))
            {             
                int newStatus = (retCode >= 0) ? (int)MACSTATUS.NOTPENDING : (int)MACSTATUS.ERROR;
                return newStatus;
            }

            ReturnCodeTemplateItem template;

            // A positive package ID takes priority over the task for choosing the template; zero
            // or negative falls back to the task's template.
            if (packageId > 0)
            {
                template = ReturnCodeTemplateItem.GetTemplateWithDefaultByPackageId(packageId);
            }
            else
            {
                template = ReturnCodeTemplateItem.GetTemplateWithDefaultByTaskId(taskId);
            }

            if (template != null)
            {
                // Description and status come from the same template, so they agree; the status
                // still falls through the type-based and fixed fallbacks when no row matches.
                desc =  template.ReturnCodeDescription(retCode);   
                return MapReturnCodeToMacStatus(taskId, template, retCode);
            }            
            else
            {            
                int newStatus = (retCode >= 0) ? (int)MACSTATUS.NOTPENDING : (int)MACSTATUS.ERROR;
                return newStatus;
            }
         }
        
        #endregion

        #region Overrriden IReturnCodeTempalte methods

        /// <summary>
        /// Creates and saves a mapping row for this template's ID straight away and reports success
        /// when the save returns a positive value.
        /// </summary>
        public bool AddMapping(string returnCode, string message, bool isSuccessMapping)
        {
            ReturnCodeMappingItem item = ReturnCodeMappingItem.GetInstance();            
            item.TemplateID = ID;
            item.ReturnCode = returnCode; 
            item.Description = message;
            // Success mappings map to NOTPENDING, all others to ERROR.
            item.MapToCode = (isSuccessMapping) ? (int)MACSTATUS.NOTPENDING : (int)MACSTATUS.ERROR;

            // Only the entity's row list gets the new row; _mappings, which the scans use, is left
            // as it was.
            _eRetCodeTemplate.Mappings.Add(item.DBReturnCodeMapping);
            return (item.Save() > 0);
            
        }
        public bool AddMapping( string returnCodeStart, string returnCodeEnd, string message, bool isSuccessMapping)
        {
            // Builds the "start:end" form that IsInRange parses; for example "0" and "5" become
            // "0:5", matching codes 0 through 5 inclusive.
            string returnCode = string.Format( "{0}:{1}", returnCodeStart, returnCodeEnd );
            return AddMapping( returnCode, message, isSuccessMapping );
        }
#endregion

    }  // end class ReturnCodeTempalteItem 
}
