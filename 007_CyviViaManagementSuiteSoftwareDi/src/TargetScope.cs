/*
 * Represents a scope as a task target by reusing the machine-target plumbing, but it is identified
 * by the query id and query name given at construction rather than by a machine id. Adding it to a
 * task writes that query id with the computer query type. Removing it builds a task as the given
 * console user and drops the query by source type and id.
 */
using CyviVia.ManagementSuite.Data;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetScope : TargetMachine
    {
        protected int _consoleUserIdn;

        public TargetScope(string connectionString, int consoleUserIdn, MACHINE_DATA data, bool bHasLog, int queryId, string queryName) : base(connectionString, data, bHasLog, queryId, queryName)
        {
            _queryId = queryId;
            _queryName = queryName;
            _consoleUserIdn = consoleUserIdn;
        }


        public override void DeleteFromTask()
        {
            // The console user id is passed so the task is opened under that user when the query
            // is removed.
            Task newTask = new Task(TaskId, _taskTable.ConnectionString, _consoleUserIdn);
            newTask.RemoveQuery(TypeOfSource, Id);
        }

        
        public override int Id
        {
            get
            {
                return _queryId;
            }
        }
        public override string Name
        {
            get
            {
                // A null or empty display name shows the localized unresolved text, and any other
                // name defers to the base class.
                if (_machineData.szDisplayName == null || _machineData.szDisplayName.Length == 0)
                {
                    return L10n.GetString("MachineName.UnResolved");
                }
                return base.Name;
            }
        }

        public override void AddToTask(int taskId)
        {
            _taskTable.SetTaskQueryIdn(taskId, Id, ETask.QueryType.Computer);
        }

     
        public override string QueryName { get { return _queryName; } }

        #region Image Statics
        public override int ImageIndex { get { return 34; } }
        #endregion
        public override TargetType TypeOfTarget
        {
            get { return TargetType.Scope; }
        }
    }
}
