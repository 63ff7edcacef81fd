using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using NtSola=CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Status information for a task
    /// </summary>
    public class TaskStatus
    {
        /// <summary>
        /// Built on first read and then reused, so the strings are in the language current at that
        /// moment.
        /// </summary>
        private static HybridDictionary _statusStrings;

        /// <summary>
        /// A collection mapping MACSTATUS values to their 
        /// string values
        /// </summary>
        public static HybridDictionary StatusStrings
        {
            get
            {
                if(_statusStrings == null)
                {
                    _statusStrings = new HybridDictionary();
                    _statusStrings[MACSTATUS.ACTIVE] = L10n.GetString("Status.Active");
                    _statusStrings[MACSTATUS.CANCELLED] = L10n.GetString("Status.Cancelled");
                    _statusStrings[MACSTATUS.DONE] = L10n.GetString("Status.Done");
                    _statusStrings[MACSTATUS.FAILED] = L10n.GetString("Status.Failed");
                    _statusStrings[MACSTATUS.FAILED_DONT_RETRY] = L10n.GetString("Status.FailedDontRetry");
                    _statusStrings[MACSTATUS.INVALID] = L10n.GetString("Status.Invalid");
                    _statusStrings[MACSTATUS.NOCHANGE] = L10n.GetString("Status.NoChange");
                    _statusStrings[MACSTATUS.UNREACHABLE] = L10n.GetString("Status.Unreachable");
                    _statusStrings[MACSTATUS.WAITING] = L10n.GetString("Status.Waiting");
                    _statusStrings[MACSTATUS.WORKING] = L10n.GetString("Status.Working");
                    _statusStrings[MACSTATUS.DELAYED] = L10n.GetString("Status.Delayed");
                    // INITIATED deliberately shares the "Active" text, so both statuses read the
                    // same to the user.
                    _statusStrings[MACSTATUS.INITIATED] = L10n.GetString("Status.Active");
                    _statusStrings[MACSTATUS.TIMEZONEWAITING] = L10n.GetString("Status.TimeZoneWaiting");
                }

                return _statusStrings;
            }
        }

        private static HybridDictionary _taskMachineStage;    
        /// <summary>
        /// Maps TaskMachineStage values to localized text, built once on first read and cached for
        /// the process.
        /// </summary>
        public static HybridDictionary TaskMachineStage
        {
            get
            {
                if(_taskMachineStage == null)
                {
                    _taskMachineStage = new HybridDictionary();

                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.UNKNOWN] = L10n.GetString("UnknownGeneral");
                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.INITIATED] = L10n.GetString("TaskMachineStage.Initiated");
                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.STARTING] = L10n.GetString("TaskMachineStage.Starting");
                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.DOWNLOADING] = L10n.GetString("ClientTaskStatus.Downloading");
                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.INSTALLING] = L10n.GetString("ClientTaskStatus.Installing");
                    // COMPLETING is shown with the "Completed" text.
                    _taskMachineStage[CyviVia.ManagementSuite.Data.TaskMachineStage.COMPLETING] = L10n.GetString("TaskMachineStage.Completed");
                }

                return _taskMachineStage;
            }
        }

        /// <summary>
        /// Is a task active?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is active</returns>
        public static bool IsActive(STATUS status)
        {
            return STATUS.ACTIVE == status ||
                STATUS.ACTIVE_WITH_FAILURES == status ||
                STATUS.DOWNLOADING == status;
        }

        /// <summary>
        /// Is a task failed?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is failed</returns>
        public static bool IsFailed(STATUS status)
        {
            // Any status not listed in IsActive, IsFailed, IsPending or IsSucceeded (for example
            // PULL or ON_HOLD) falls in none of them.
            return STATUS.CANCELLED == status ||
                STATUS.UNREACHABLE == status ||
                STATUS.INVALID == status ||
                STATUS.FAILED == status ||
                STATUS.TIMED_OUT == status ||
                STATUS.SOME_SVR_FAILURE == status ||
                STATUS.FAILED_DUETO_COMPLIANCE == status ||
                STATUS.BAD_TOPOLOGY == status;
        }


        /// <summary>
        /// Is a task pending?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is pending</returns>
        public static bool IsPending(STATUS status)
        {
            return status == STATUS.PENDING ||
                STATUS.DO_NOW == status;
        }

        /// <summary>
        /// Is a task successful?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is successful</returns>
        public static bool IsSucceeded(STATUS status)
        {
            return STATUS.SUCCESSFUL == status ||
                STATUS.COMPLETE_WITH_FAILURES == status;
        }

        /// <summary>
        /// Is a task unscheduled?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is unscheduled</returns>
        public static bool IsUnscheduled(STATUS status)
        {
            // Anything not PENDING or DO_NOW counts as unscheduled, including active, failed and
            // finished tasks.
            return !IsPending(status);
        }

        /// <summary>
        /// Is a task a pull task?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is a pull task</returns>
        public static bool IsPull(STATUS status)
        {
            return STATUS.PULL == status;
        }

        /// <summary>
        /// Is a task an 'Execute Now' task?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is an 'Execute Now' task</returns>
        public static bool IsDoNow(STATUS status)
        {
            return STATUS.DO_NOW == status;
        }

        /// <summary>
        /// Is the task on hold?
        /// </summary>
        /// <param name="status">A task status</param>
        /// <returns>true if the status indicates the task is on hold</returns>
        public static bool IsTaskOnHold(STATUS status)
        {
            return STATUS.ON_HOLD == status;
        }
    }


    /// <summary>
    /// Manages Software Delivery task allowed machine lists
    /// </summary>
    public class TaskAllowedMachines
    {
        /// <summary>
        /// Returns null when the package has no prerequisite query or the query yields no result
        /// set; otherwise the ids of machines the query returns, which may be an empty list.
        /// </summary>
        protected static System.Collections.Generic.List<int> GetAllowedMachineListForPackage(int consoleUserIdn, Package package)
        {
            System.Collections.Generic.List<int> allowedMachinesIds = null;
            //Set the allowed targets to include all targets that yield true for the package's pre-req query
            if (package.PrereqQueryId > 0)
            {
                NtSola.Query prereqQuery = new NtSola.Query(DBCache.db.ConnectionString, package.PrereqQueryId);
                // The query runs as the given console user, so the machines returned are limited
                // to what that user may see.
                prereqQuery.DoQuery(consoleUserIdn, new string[] { "Computer.ID" });
                if (prereqQuery.Items != null)
                {
                    allowedMachinesIds = new System.Collections.Generic.List<int>();
                    foreach (DataRow row in prereqQuery.Items.Tables[0].Rows)
                    {
                        allowedMachinesIds.Add(row.GetInt("Computer_Idn"));
                    }
                    var dummy = prereqQuery.Items.Tables[0].Select("");
                }
            }

            return allowedMachinesIds;
        }

        /// <summary>
        /// Applying the task-wide scope to an allowed machines list (as derived from applying task-wide prereqs to the list of packages in the task).
        /// The task scope is the scope of the whole task.
        /// Also known as 'Where to target'
        /// </summary>
        /// <param name="currentAllowedMachines">null or list in which the task scope has not yet been applied, and may include machines out of scope</param>
        /// <param name="task"></param>
        /// <returns></returns>
        protected static System.Collections.Generic.List<int> ApplyScopeToAllowedMachines(System.Collections.Generic.List<int> currentAllowedMachines, SoftwareDistributionTask task)
        {
            // With no scope query, a null input stays null (no restriction) and a list is copied
            // unchanged.
            System.Collections.Generic.List<int> allowedTargets = null;

            TaskScope taskScope = new TaskScope(DBCache.db, task.Id);
            string query = taskScope.GetScopeComputerSubQuery();
            if (query.Length > 0)
            {
                System.Collections.Generic.List<int> queryResultsFiltered = new System.Collections.Generic.List<int>();

                //Apply task-wide scope to query results
                DataTable dt = DBCache.db.ExecuteDataTable(query);
                if (dt != null)
                {
                    // Duplicates are dropped because the scope query can return a machine more
                    // than once.
                    queryResultsFiltered = dt.AsEnumerable().Select(row => row.GetInt("computer_idn")).Distinct().ToList();
                }

                // Null means no prerequisite restriction, so the scope result alone becomes the
                // allowed list.
                if (currentAllowedMachines == null)
                {
                    return queryResultsFiltered;
                }
                // Example: allowed {1,2,3} and scope {2,3,4} give {2,3}.
                allowedTargets = currentAllowedMachines.Intersect(queryResultsFiltered).ToList();
            }
            else if (currentAllowedMachines != null)
            {
                allowedTargets = new System.Collections.Generic.List<int>(currentAllowedMachines);
            }

            return allowedTargets;
        }


        /// <summary>
        /// Checks the task's package (and all package dependencies of the package) to calculate the list of allowed machines for the task.  The allowed
        /// machines for the task is the intersection of the lists of allowed machines for the individual packages that make up the task.
        /// if the package has no prereqs, then the allowed machine list is empty
        /// if the package has a prereq, machines eligible pass and are added to the list
        /// At the end: the packages allowed machines lists are intersected to create a list of allowed machines for the entire task.
        /// </summary>
        /// <param name="taskId">The delivery task id</param>
        /// <returns>An array of ids for machines that are eligible to run the task.</returns>
        public static (Int32[] allowedMachinesArray, bool AreThereAnyPreReqs) GetAllowedMachinesList(int taskId)
        {
            SoftwareDistributionTask task = null;
            try
            {
                task = new SoftwareDistributionTask(taskId, DBCache.db.ConnectionString, 1 /* consoleUserId */);
            }
            catch (InvalidSoftwareDistributionTask)
            {
                // An id that does not load as a delivery task yields no list and no prerequisites.
                return (null, false);
            }

            System.Collections.Generic.List<int> allDependentPackages = new System.Collections.Generic.List<int>();
            System.Collections.Generic.IEnumerable<int> allAllowedMachineIds = Enumerable.Empty<int>();
            // Each prerequisite query runs only once, even when several packages share it.
            System.Collections.Generic.HashSet<int> resolvedPreReqQueries = new System.Collections.Generic.HashSet<int>();

            System.Collections.Generic.List<Package> allPackages = task.BuildPackagesAsGenericList();
            
            allPackages.ForEach(package =>
            {
                allDependentPackages.AddRange(package.GetAllPackageDependenciesAsGenericList());
                // The package itself is checked after its dependencies; order does not change the
                // result because the lists are intersected.
                allDependentPackages.Add(package.Id);
            });

            RollingLog.Log("TaskAllowedMachines.GetAllowedMachinesList: Checking all packages/dependent packages for prerequisite queries...");
            RollingLog.Log("TaskAllowedMachines.GetAllowedMachinesList: Only machines that are resolved for ALL prerequisite queries in all packages/dependent packages will be included in the allowed machines list for the task.");

            allDependentPackages.ForEach(packageId =>
            {
                Package package = new Package(packageId);
                if (package.PrereqQueryId == 0 || resolvedPreReqQueries.Contains(package.PrereqQueryId))
                {
                    return;
                }
                
                RollingLog.Log($"TaskAllowedMachines.GetAllowedMachinesList: Package: [{package.Id}] contains a prerequisite, query id: [{package.PrereqQueryId}], processing query...");
                resolvedPreReqQueries.Add(package.PrereqQueryId);

                //Sometimes the task is meant for multiple users who can commit the same task once they have the role
                int consoleUserIdn = task._eTask.ScopeUser_Idn.HasValue ? task._eTask.ScopeUser_Idn.Value : task.OwnerId;
                System.Collections.Generic.IEnumerable<int> listForPackage = TaskAllowedMachines.GetAllowedMachineListForPackage( consoleUserIdn, package: package);
                // A null list becomes {-1}, so a package whose query gave no result set still
                // takes part in the intersection and empties it; -1 is removed again later.
                listForPackage = listForPackage ?? System.Linq.Enumerable.Concat(System.Linq.Enumerable.Empty<int>(), new int[] { -1 });
                listForPackage = listForPackage.Distinct();

                // The first list with prerequisites becomes the starting set. A running set that an
                // earlier intersection emptied stays empty.
                if (resolvedPreReqQueries.Count == 1)
                {
                    allAllowedMachineIds = allAllowedMachineIds.Concat(listForPackage);
                    return;
                }

                RollingLog.Log($"TaskAllowedMachines.GetAllowedMachinesList: Allowed machine count before prerequisite intersection: [{allAllowedMachineIds.Count()}], query id: [{package.PrereqQueryId}]");
                // Deferred LINQ: each Count() re-evaluates the whole Intersect chain, and every
                // Count() below re-runs it.
                allAllowedMachineIds = allAllowedMachineIds.Intersect(listForPackage);
                RollingLog.Log($"TaskAllowedMachines.GetAllowedMachinesList: Allowed machine count after prerequisite intersection: [{allAllowedMachineIds.Count()}]");
            });

            //We have the pruned list now
            allAllowedMachineIds = allAllowedMachineIds.Where(mId => mId != -1);

            // The list passed is never null, so when there is no scope query it comes back
            // unchanged. When prerequisites ran, an empty list lets the scope intersection return
            // nothing.
            allAllowedMachineIds = ApplyScopeToAllowedMachines(allAllowedMachineIds.ToList(), task);

            if (allAllowedMachineIds.IsNullOrEmpty())
            {
                // Null means no allowed machines; the flag tells callers whether that came from
                // prerequisites or from their absence.
                return (null /* allowedMachines */, resolvedPreReqQueries.Count() > 0 /* areThereAnyPreReqs */);
            }

            return (allAllowedMachineIds.ToArray() /* allowedMachines */, resolvedPreReqQueries.Count() > 0 /* areThereAnyPreReqs */);
        }

        /// <summary>
        /// Checks only the package linked to the task row and its dependencies. Any failure,
        /// including a missing task, is logged and reported as false.
        /// </summary>
        public static bool TaskPackagesContainPreReqs(int taskid)
        {
            try
            {
                string sql = string.Format("select ldt.package_idn as ID from ld_task ldt WITH(NOLOCK) where ldt.ld_task_idn = {0}", taskid);
                DataRow row = DBCache.db.ExecuteRow(sql);
                int packageId = row.GetInt("ID");
                Package package = new Package(packageId);

                //look for a prereq anywhere we would look in the checkopenmachinelist
                System.Collections.Generic.List<int> allDependentPackages = new System.Collections.Generic.List<int>();
                allDependentPackages.AddRange(package.GetAllPackageDependenciesAsGenericList());
                allDependentPackages.Add(package.Id);
                System.Collections.Generic.IEnumerable<int> dependentPackagesWithPreReqs = new System.Collections.Generic.List<int>();

                dependentPackagesWithPreReqs = allDependentPackages.Where(dp =>
                {
                    Package p = new Package(dp);
                    return (p.PrereqQueryId > 0);
                });

                int count = dependentPackagesWithPreReqs.Distinct().Count();
                return (count > 0);
            }
            catch (Exception eek)
            {
                eek.LogExceptionWithStackAndPrefix($"TaskAllowedMachines.TaskPackagesContainPreReqs: Failed to find package prerequisites for task: [{taskid}], error was:");
            }

            return false;
        }

        public static void UpdateAllowedMachines(string connectionString, int taskId, Int32[] computerIdns)
        {
            AllowedMachines.UpdateAllowedMachines2(taskId, computerIdns);
            // The allowed list is enforced only when some package in the chain has a prerequisite
            // query.
            int limitByAllowedMachines = TaskPackagesContainPreReqs(taskId) == true ? 1 : 0;
            TaskTable table = new TaskTable(connectionString);
            table.SetLimitByAllowedMachines(taskId, limitByAllowedMachines);
        }
    }
}
