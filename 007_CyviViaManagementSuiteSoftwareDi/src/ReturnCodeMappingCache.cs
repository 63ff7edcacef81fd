using System;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Holds the template for the last task and computer seen so repeated Description calls for
    /// the same task and computer skip the database; CheckForRTCTemplateChanges forces a reload.
    /// </summary>
    public class ReturnCodeMappingCache
    {
        private DateTime _currentReturnCodeTemplateDateInDB;
        int _currentPackageId = -1;
        int _currentTemplateId = -1;
        int _currentTaskId = -1;
        int _currentComputerId = -1;
        private ReturnCodeTemplateItem _currentTemplate;
        
        private ReturnCodeTemplateCollection _allTemplateTypes;

        private ReturnCodeMappingCache()
        {
            this.CurrentTemplate = null;
        }

        public static ReturnCodeMappingCache GetInstance()
        {
            return new ReturnCodeMappingCache();
        }
        
        public int CurrentPackageId
        {
            get { return _currentPackageId; }
            set { this._currentPackageId = value; }
        }

        public int CurrentTemplateId
        {
            get { return _currentTemplateId; }
            set { this._currentTemplateId = value; }
        }

        public int CurrentTaskId
        {
            get { return _currentTaskId; }
            set { this._currentTaskId = value; }
        }

        public DateTime CurrentReturnCodeTemplateDateInDB
        {
            get 
            {
                string sqlCmd = "SELECT * FROM ReturnCodeTemplate WITH(NOLOCK) WHERE ReturnCodeTemplate_Idn = ?";
                DataRow RCTemplate = Database.DBCache.db.ExecuteRowP(sqlCmd, CurrentTemplate.ID);
                // When the template row is gone, the current time is returned so the comparison
                // with LastSavedDate almost surely differs and a reload is triggered.
                if (RCTemplate == null) return DateTime.Now;  // assume no match, default time != SqlDateTime.MinDate
                this._currentReturnCodeTemplateDateInDB = RowHelper.GetDateTime(RCTemplate, "LastSavedDate", CurrentTemplate.LastSavedDate);
                return  _currentReturnCodeTemplateDateInDB;             
            }
        }

        private bool HasTemplateChanged()
        {

            // Needs CurrentTemplate set; SetTemplateFromId guarantees this by falling back to an
            // empty template.
            return !(CurrentTemplate.LastSavedDate == CurrentReturnCodeTemplateDateInDB);
        }
  
     
        private int ReturnCodeTemplateIdFromTask(int iTaskId)
        {
            string sqlCmd;
            sqlCmd = "SELECT RCT.ReturnCodeTemplate_Idn " +
                     "FROM LD_TASK T, PACKAGE P, ReturnCodeTemplate RCT " +
                     "WHERE T.LD_TASK_IDN = ? AND T.PACKAGE_IDN = P.PACKAGE_IDN AND P.ReturnCodeTemplate_Idn = RCT.ReturnCodeTemplate_Idn";


            return Database.DBCache.db.ExecuteScalarP(sqlCmd, iTaskId);
        }

        private int ReturnCodeTemplateIdFromTaskMachine(int iTaskId, int computerId)
        {
            string sqlCmd;
            sqlCmd = "SELECT RCT.ReturnCodeTemplate_Idn " +
                     "FROM LD_TASK_MACHINE T, PACKAGE P, ReturnCodeTemplate RCT " +
                     "WHERE T.LD_TASK_IDN = ? AND T.COMPUTER_IDN = ? AND T.PACKAGE_IDN = P.PACKAGE_IDN AND P.ReturnCodeTemplate_Idn = RCT.ReturnCodeTemplate_Idn";

            // Joins through LD_TASK_MACHINE, so the template follows the package recorded for this
            // device, which can differ from the task's package.
            return Database.DBCache.db.ExecuteScalarP(sqlCmd, iTaskId, computerId);
        }

        private int GetPackageIdFromTask(int iTaskId, int computerId)
        {
            string sqlCmd;
            sqlCmd = "SELECT PACKAGE_IDN " +
                     "FROM LD_TASK_MACHINE " +
                     "WHERE LD_TASK_IDN = ? AND COMPUTER_IDN = ? ";

            return Database.DBCache.db.ExecuteScalarP(sqlCmd, iTaskId, computerId);
        }


        
        public void CheckForRTCTemplateChanges()
        {
            // Resetting the task ID makes the next Description call reload the template and
            // compare its save date with the database.
            this.CurrentTaskId = -1; 
        }

        public string Description(int iTaskId, int iRetCode, int computerId)
        {            
            // unfiltered codes will not have mapped descriptions
            if (!ReturnCodeTemplateItem.HasMappingFacility(iRetCode))
            {
                return string.Empty;
            }
            
            // found a task that needs a new template
            if (this.CurrentTaskId != iTaskId || this._currentComputerId != computerId)
            {
                this.CurrentPackageId = GetPackageIdFromTask(iTaskId, computerId); 
                this.CurrentTaskId = iTaskId;                
                this._currentComputerId = computerId;
                
                if (this.CurrentPackageId > 0)
                {
                    // let's get the custom return code mapping name associated with this task
                    this.CurrentTemplateId = ReturnCodeTemplateIdFromTaskMachine(iTaskId, computerId);
                }
                else
                {
                                    
                    // let's get the custom return code mapping name associated with this task
                    this.CurrentTemplateId = ReturnCodeTemplateIdFromTask(this.CurrentTaskId);
                }

                RollingLog.Log("Return Code Mapping: get Description : currentPackageId = " + this.CurrentPackageId.ToString() + " iTaskId=" + iTaskId.ToString() + " CurrentTemplateId=" + this.CurrentTemplateId.ToString());

                this.SetTemplateFromId(this.CurrentTemplateId);

                // Clearing AllTemplateTypes drops the loaded collection so the second lookup reads
                // fresh rows from the database.
                if (this.HasTemplateChanged()) // the return code mapping is out of data
                {
                    this.AllTemplateTypes = null;
                    this.SetTemplateFromId(this.CurrentTemplateId);
                }
            }

            string mappedDesc = "";
            if (this.CurrentTemplate != null && this.CurrentTemplate.ReturnCodeMappings != null)
            {
                // Filtered here, and again inside IsInRange, which leaves a 16-bit value
                // unchanged.
                int filteredRetCode = ReturnCodeTemplateItem.FilterMappingCode(iRetCode);
                // Starts from the stored default message so a template without a "Default" row
                // still yields text.
                mappedDesc = this.CurrentTemplate.DefaultActionMessage;
                foreach (ReturnCodeMappingItem map in this.CurrentTemplate.ReturnCodeMappings)
                {
                    if (map.ReturnCode == "Default")
                    {
                        mappedDesc = map.Description;
                    }
                    else
                    {
                        if (CurrentTemplate.IsReturnCodeInMappingRange(map.ReturnCode, filteredRetCode))
                        {
                            return map.Description;
                        }
                    }
                }
            }
            
            return mappedDesc;
            
        }


        

        public ReturnCodeTemplateItem CurrentTemplate
        {
            get { return _currentTemplate; } 
            set { _currentTemplate = value; }
        }

        public ReturnCodeTemplateCollection AllTemplateTypes
        {            
            get
            {
                // Built lazily from MSI, PowerShell and generic EXE templates; MAC_VPP templates
                // are not included, so their IDs fall back to an empty template.
                if (_allTemplateTypes == null)
                {                    
                    _allTemplateTypes = ReturnCodeTemplateCollection.GetInstance(TYPES.MSI);
                    ReturnCodeTemplateCollection ps = ReturnCodeTemplateCollection.GetInstance(TYPES.POWERSHELL);
                    ReturnCodeTemplateCollection exe = ReturnCodeTemplateCollection.GetInstance(TYPES.GENERIC_EXE);

                    foreach (ReturnCodeTemplateItem item in ps)
                    {
                        _allTemplateTypes.Add(item);
                    }

                    foreach (ReturnCodeTemplateItem item in exe)
                    {
                        _allTemplateTypes.Add(item);
                    }
                }
                
                return _allTemplateTypes;
            }
            set { _allTemplateTypes = value; }
        }


        private void SetTemplateFromId(int iReturnCodeTemplateId)
        {          
            // clear out the pointer then walk through all the templates, walk through and find the one
            // associated with this task.  If we do not find one, set the return code mapping to this defualt
            this.CurrentTemplate = null;

            foreach (ReturnCodeTemplateItem template in this.AllTemplateTypes )
            {                
                if (template.ID == iReturnCodeTemplateId)
                {
                    this.CurrentTemplate = template;                    
                    break;
                }
            }
            
            // Problem: Reload the template from sync all will remove the custom mapping
            //          since the iRetunrCodeTemplateId is different. We cound looked up
            //          the default as well to determine if custom mapping is used. Just to keep this
            //          simple, we will not reloading the default template unless a valid one was found.
            //          We need to do more testing to better understand how does cache get setup after 
            //          sync all and reload the track and msi configure page. I believe the problem exist
            //          before my cache changes            
            //
            if (this.CurrentTemplate == null) // default not created, let's create one
            {               
                // An empty template has no mappings, so Description then returns its empty default
                // message.
                this.CurrentTemplate = ReturnCodeTemplateItem.GetInstance();
            }

        }
    }
}
