/*
 * Wraps an agent behavior tied to one replicator. Its Name and Guid take the form
 * Replicator_<idn>. New, Load and LoadOrCreate build or fetch behaviors through FormatGuid. Save
 * writes that key into both Name and Guid before SaveToDB, and the OnSaveToDB override sends the
 * write through InternalSaveToDB. ReplicatorIdn reads the number back out of the Guid. Settings
 * live in the inherited values collection as name/value pairs: LoadBehaviorDefaults resets it to
 * two entries, Refresh replaces it from the database, and IsTargetScheduled scans its targets_N
 * entries.
 */
using System;
using System.Data;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.RBA;
using CyviVia.ManagementSuite.Database;
using UserManagement = CyviVia.ManagementSuite.UserManagement;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Agent behavior used by a replicator. The behavior is identified by the replicator's computer id.
    /// </summary>
    public class ReplicationBehavior : EAgentBehavior
    {
        // Replication Specific
        [EColumn("behaviorInfo.ReplicationBehaviorRevision", true)]
        public int? ReplicatorCurrentBehaviorRevision;

        /// <summary>
        /// Both replicator fields come from the BehaviorInfo table joined in SelectPrefix and are
        /// nullable, so a behavior with no matching BehaviorInfo row can still load.
        /// </summary>
        [EColumn("behaviorInfo.LastContactDate", true)]
        public DateTime? ReplicatorLastContactDate;


        public ReplicationBehavior()
        {
            // UserHasEditRight casts this BehaviorType value to BehaviorTypeEnum to choose which
            // rights check applies.
            BehaviorType = 14;
        }

        public int ReplicatorIdn
        {
            get
            {
                // Parses the number after the first underscore of the Guid, so Replicator_42 gives
                // 42. A null or empty Guid, a Guid without an underscore, or a non-numeric second
                // part gives -1.
                if (string.IsNullOrEmpty(Guid))
                    return -1;

                var guidParts = Guid.Split('_');
                if (guidParts.Length < 2)
                    return -1;

                int iIdn;
                if (!int.TryParse(guidParts[1], out iIdn))
                    return -1;

                return iIdn;
            }
        }

        public override string SelectPrefix
        {
            get
            {
                // Joins BehaviorInfo on the behavior Guid so the EColumn fields above can be
                // filled. The spaces at both ends keep the SQL tokens apart from the base prefix
                // and from whatever text follows.
                return base.SelectPrefix + " LEFT OUTER JOIN BehaviorInfo on e.Guid = BehaviorInfo.ReplicationBehaviorID ";
            }
        }
        /// <summary>
        /// Creates a new replication behavior
        /// </summary>
        public static ReplicationBehavior New(int computerIdn)
        {
            ReplicationBehavior behavior = new ReplicationBehavior();
            // Only Name is set here. Save later assigns both Name and Guid from the replicator id.
            behavior.Name = FormatGuid(computerIdn);
            // Resets the owner and replaces the values with the default pairs.
            GetBehaviorDefaults(behavior); //default the behavior settings

            return behavior;
        }

        public static string FormatGuid(int replicatorIdn)
        {
            // For example, 7 gives Replicator_7. This string serves as both the Name and the Guid
            // key, and ReplicatorIdn parses it back into a number.
            return string.Format("Replicator_{0}", replicatorIdn);
        }

        /// <summary>
        /// Loads a replication behavior
        /// </summary>
        public static ReplicationBehavior Load(int computerIdn)
        {
            string name = FormatGuid(computerIdn);
            // Looks the behavior up by its formatted name, loading all variables. LoadOrCreate
            // checks the result for null.
            return (ReplicationBehavior)ReplicationBehavior.LoadFromDB(typeof(ReplicationBehavior), DBLoadSaveLevel.AllVars, name);
        }

        public static ReplicationBehavior LoadOrCreate(int? computerIdn)
        {
            ReplicationBehavior behavior = null;
            // A null computerIdn compares false here, so null, zero and negative ids all skip the
            // database load.
            if (computerIdn > 0)
                behavior = ReplicationBehavior.Load((int)computerIdn);
            if (behavior == null) //if they passed in -1, or if the behavior wasn't saved correctly somewhere for some reason
                behavior = ReplicationBehavior.New(0);

            return behavior;
        }

        public bool IsTargetScheduled( int preferredServerIdn )
        {
            // The item count is re-read on every pass, and a count of zero means the loop never
            // runs. Each item i keeps a comma-separated id list under targets_i.
            for( int i = 0; i < GetIntValue( "ScheduledItemsCount" ); i++ )
            {
                // Wrapping the list in commas makes the search below match whole ids only, so ,3,
                // is not found in ,13,.
                string targetList = "," + GetValue( string.Format( "targets_{0}", i ) ) + ",";
                // A null or empty stored list leaves just the two commas.
                if( targetList.Length == 2 ) //an empty list matches everything
                    return true;
                if( targetList.Contains( "," + preferredServerIdn.ToString() + "," ) )
                    return true;
            }
            // Reached when no item lists this server and none has an empty list.
            return false;
        }

        /// <summary>
        /// Applies the default values to the given replication behavior
        /// </summary>
        /// <param name="b"></param>
        public static void GetBehaviorDefaults(ReplicationBehavior b)
        {
            b.LoadBehaviorDefaults();
        }

        /// <summary>
        /// What Default values should a behavior start with?
        /// </summary>
        public override void LoadBehaviorDefaults()
        {
            // Owner 1 is the case that UserHasEditRight treats as needing the edit-all right
            // rather than the edit-owned right.
            OwnerID = 1;  //administrator always rules

            // set the values to empty from the base config
            values.Clear();

            //set the start values!
            AddPair("showui", "false");
            // After defaults are loaded, the values hold exactly showui=false and
            // AutoCloseTimeout=60.
            AddPair("AutoCloseTimeout", "60");
        }

        /// <summary>
        /// Returns the switch to be passed to the agent to define this behavior
        /// </summary>
        /// <returns></returns>
        public string FormatAgentBehaviorForCommandline()
        {
            return FormatAgentBehaviorForCommandline(false);
        }

        public string FormatAgentBehaviorForCommandline(bool leaveOffAgentBehavior)
        {
            string agentBehaviorIDString = "";
            // When leaveOffAgentBehavior is true the result is an empty string. Otherwise it is a
            // switch carrying the Guid, for example /ReplicationBehavior=Replicator_7.
            if (!leaveOffAgentBehavior)
            {
                agentBehaviorIDString = "/ReplicationBehavior=" + Guid;
            }
            return agentBehaviorIDString;
        }

        /// <summary>
        /// Refreshes the values of this behavior with values saved in the database. Keeps ID, valid DBLoadSaveLevel, and Guid the same.
        /// </summary>
        public void Refresh()
        {
            // A behavior whose ID is zero or below has no row to read, so Refresh leaves it
            // unchanged.
            if (ID <= 0)
                return;
            // The load runs inside the disposable scope returned by DBCache.GetFresh, and that
            // scope ends once the values are taken.
            using (DBCache.GetFresh())
            {
                ReplicationBehavior refreshedBehavior = (ReplicationBehavior)ReplicationBehavior.LoadFromDB(typeof(ReplicationBehavior), ID);
                // Only the values collection is replaced, so ID, Guid and the other fields of this
                // instance stay as they are. If no row is found, the values are left untouched.
                if (refreshedBehavior != null)
                    values = refreshedBehavior.values;
            }
        }

        static DataRow FindRow(CyviViaDatabase database, int id)
        {
            // Fetches the AgentBehavior row with the given id.
            DataRow row = database.ExecuteRow("AgentBehavior", id);
            return row;
        }

        /// <summary>
        /// Loads a behavior from the database
        /// </summary>
        /// <param name="rh">The prepared RowHelper with the appropriate schema and data loaded from the database</param>
        public override void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
        {
            // Adds nothing to the base load.
            base.OnLoadFromDB(rh, whatToLoad);
            return;
        }

        public bool Delete()
        {
            // With no Guid nothing is deleted and the method returns false. Otherwise true only
            // means that DeleteFromDB was called.
            if (string.IsNullOrEmpty(Guid))
                return false;

            DeleteFromDB();
            return true;
        }

        /// <summary>
        /// What AgentBehavior_IDN will be used when this is saved?
        /// </summary>
        /// <returns></returns>
        public static int GetNextID()
        {
            try
            {
                // Returns one more than the current maximum AgentBehavior_Idn, so a maximum of 41
                // gives 42. Any exception is logged and 0 is returned.
                using (CyviViaDatabase db = DBCache.GetFresh())
                    return 1 + db.ExecuteScalar("select max(AgentBehavior_Idn) from AgentBehavior");
            }
            catch(Exception ex)
            {
                RollingLog.Log(ex.ToString());
            }
            return 0;
        }

        /// <returns>True if this behavior's title is unique.</returns>
        public bool IsTitleUnique()
        {
            return true;
        }

        protected override void OnSaveToDB(bool failIfCoresDontMatch, DBLoadSaveLevel whatToSave)
        {
            // Turns a false result from InternalSaveToDB into an exception. Save catches that
            // exception, logs it and returns false.
            if (!InternalSaveToDB(DBCache.db))
                throw new Exception("SaveToDB failed");
        }

        public bool Save(int? replicatorIdn)
        {
            try
            {
                // A null, zero or negative replicator id throws here. The catch below turns that
                // into a false return instead of an exception to the caller.
                if (!replicatorIdn.HasValue || replicatorIdn < 1)
                    throw new Exception("Replicator idn cannot be null or less than 1 when saving replication behavior.");

                // Name and Guid both become Replicator_<idn>, overwriting any name set by New or
                // MakeCopy, so Load and ReplicatorIdn can find the behavior again.
                Name = Guid = FormatGuid(replicatorIdn.Value);

                SaveToDB();
                // Returns false if the Guid ends up empty after the save.
                return !string.IsNullOrEmpty(Guid);
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.ToString());
                return false;
            }
        }

        public string FilePathZip(string filepath)
        {
            // Replaces the last three characters with zip, so C:\pkg\app.msi becomes
            // C:\pkg\app.zip. A path of three characters or fewer gets .zip appended instead, so
            // abc becomes abc.zip.
            string newpath = filepath;
            if (newpath.Length > 3)
                newpath = newpath.Substring(0, newpath.Length - 3) + "zip";
            else
                newpath = filepath + ".zip";

            return newpath;
        }

        public bool UserHasEditRight()
        {
            return UserHasEditRight(false);
        }

        public bool UserHasEditRight(bool ignoreOwner)
        {
            // blame_admin is true when the owner is 1 and ownership is not ignored. Such behaviors
            // need the edit-all right, while the others need the edit-owned right.
            bool blame_admin = (!ignoreOwner && OwnerID == 1);
            // Control-script and scan types are checked against ControlScript rights, and the next
            // group of types against TaskHandler rights.
            switch ((BehaviorTypeEnum)BehaviorType)
            {
                case BehaviorTypeEnum.ControlScript:
                case BehaviorTypeEnum.Scan_DesiredConfiguration:
                case BehaviorTypeEnum.Scan_Inventory:
                case BehaviorTypeEnum.Scan_Health:
                    {
                        // CheckRights takes the owned right as its first argument and the all
                        // right as its second. Whichever one is not being checked is passed as the
                        // enum default.
                        if (blame_admin)
                            return (UserManagement.Business.ResolutionFactory.CheckRights(default(UserManagement.Business.DALSALORRights), UserManagement.Business.DALSALORRights.ControlScriptEditAllBehaviors));
                        else
                            return (UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.ControlScriptEditOwnedBehaviors, default(UserManagement.Business.DALSALORRights)));
                    }
                case BehaviorTypeEnum.NotifyUser:
                case BehaviorTypeEnum.TaskHandler:
                case BehaviorTypeEnum.PolicySync:
                case BehaviorTypeEnum.Replication:
                case BehaviorTypeEnum.Content:
                case BehaviorTypeEnum.UploadLogs:
                    {
                        if (blame_admin)
                            return (UserManagement.Business.ResolutionFactory.CheckRights(default(UserManagement.Business.DALSALORRights), UserManagement.Business.DALSALORRights.TaskHandlerEditAllBehaviors));
                        else
                            return (UserManagement.Business.ResolutionFactory.CheckRights(UserManagement.Business.DALSALORRights.TaskHandlerEditOwnedBehaviors, default(UserManagement.Business.DALSALORRights)));
                    }
            }
            // Any behavior type outside both groups gets no rights check here and is allowed.
            return true; //we'll let the database deal with this...
        }

        public virtual ReplicationBehavior MakeCopy()
        {
            // The copy is made by exporting this behavior to bytes and importing them as the same
            // runtime type. A null import is logged with this ID and returned as null.
            ReplicationBehavior newBehavior = (ReplicationBehavior)ReplicationBehavior.ImportFromByteArray(ExportToByteArray(), GetType());
            if (newBehavior == null)
            {
                RollingLog.Log("ReplicationBehavior.MakeCopy failed to find id {0}", ID);
                return null;
            }

            //some things we want to reset yet again since this may have been imported from export later and whatnot
            newBehavior.Owner = Owner;
            newBehavior.OwnerID = OwnerID;
            // ID -1 and a null Guid make Refresh and Delete treat the copy as unsaved until it is
            // saved.
            newBehavior.ID = -1;
            newBehavior.Guid = null;
            newBehavior.LastSavedBy = null;
            newBehavior.Revision = 0;
            // The name is passed through the localized Name_CopyOfBehavior format string.
            newBehavior.Name = string.Format(L10n.GetString("Name_CopyOfBehavior"), newBehavior.Name); //we'll let the dbase figure this part out!
            newBehavior.SyncEnabled = SyncEnabledEnum.NotControlled;
            newBehavior.Default = false;

            return newBehavior;
        }        

        bool InternalSaveToDB(CyviViaDatabase db)
        {
            try
            {
                // A null or empty Name stops the save and returns false after logging, and
                // OnSaveToDB then turns that false into an exception.
                if (Name == null || Name.Length == 0)
                {
                    RollingLog.Log("AgentBehavior.Save failure: Name cannot be empty");
                    return false;
                }

                // Saves all variables with the cores-match check off, whatever arguments
                // OnSaveToDB received.
                base.OnSaveToDB(false, DBLoadSaveLevel.AllVars);
                return true;
            }
            catch(Exception ex)
            {
               // The full exception text is kept in _lastErrorMessage as well as being logged.
               _lastErrorMessage = ex.ToString();
               RollingLog.Log("AgentBehavior.Save: " + ex.ToString());
                return false;
            }
        }

        public override string ToString()
        {
            // A behavior owned by another user shows its owner through the AppendOwner format. The
            // current user's own behaviors, and ones with no owner name, show just the Name.
            if ((OwnerID != DBConsoleUser.CurrentUser.ID) && !string.IsNullOrEmpty(Owner))
                return string.Format(L10n.GetString("AppendOwner"), this.Name, this.Owner);

            return this.Name;
        }
    }
}
