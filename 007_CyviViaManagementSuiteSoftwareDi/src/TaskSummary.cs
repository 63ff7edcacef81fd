/*
 * Wraps one ETask record for display in task lists, passing its fields through as properties with
 * empty-string or localized fallbacks. The data constructor picks an icon index once, from whether
 * the task recurs and from its status. CanUserAccessTask decides visibility: admin rights first,
 * then ownership, then rights tied to the task's schedule executable. TaskSummaries builds one
 * summary per ETask and keeps only those this check allows.
 */
using System;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TaskSummary
    {
        /// <summary>
        /// Starts as a new ETask so the name-and-owner constructor has a record to fill; the ETask
        /// constructor replaces it outright.
        /// </summary>
        public ETask _eTask = new ETask( );
        /// <summary>
        /// Defaults to 5, the plain one-shot icon, which the name-and-owner constructor keeps
        /// because it never calls GetImageIndex.
        /// </summary>
        protected int _imageIndex = 5;

        /// <summary>
        /// Checks run in order, so failure wins over success. Recurring tasks map only to failed,
        /// succeeded or otherwise (e.g. an active recurring task gets 18). One-shot tasks also test
        /// active, pending and pull before falling back to 5.
        /// </summary>
        protected int GetImageIndex( bool bReoccuring, STATUS status )
        {
            bool isReoccuring = bReoccuring;
            if ( isReoccuring )
            {
                if ( TaskStatus.IsFailed( status ) )
                    return 28; //ScheduleSnapin.INDEX_REOCC_TASK_DONE_BUTERROR
                if ( TaskStatus.IsSucceeded( status ) )
                    return 27; //ScheduleSnapin.INDEX_REOCC_TASK_COMPLETED
                return 18; //ScheduleSnapin.INDEX_REOCC_TASK_INPROGRESS
            }
            else
            {
                if ( TaskStatus.IsFailed( status ) )
                    return 20; //ScheduleSnapin.INDEX_ONESHOT_COMPLETEDERRORS
                if ( TaskStatus.IsSucceeded( status ) )
                    return 19; //ScheduleSnapin.INDEX_ONESHOT_COMPLETED
                if ( TaskStatus.IsActive( status ) )
                    return 8; //ScheduleSnapin.INDEX_ONESHOT_INPROGRESS
                if ( TaskStatus.IsPending( status ) )
                    return 10; //ScheduleSnapin.INDEX_ONESHOT_PENDING
                if ( TaskStatus.IsPull( status ) )
                    return 31; //ScheduleSnapin.INDEX_ONESHOT_PULL
                return 5; //ScheduleSnapin.INDEX_ONESHOT
            }
        }

        public TaskSummary( ETask taskData )
        {
            _eTask = taskData;
            // Any nonzero day or week flag counts as recurring, e.g. dayFlags 0 with weekFlags 4
            // gives true.
            bool isRecur = ( _eTask.dayFlags != 0 ) || ( _eTask.weekFlags != 0 );
            _imageIndex = GetImageIndex( isRecur, _eTask.taskStatus );
        }


        /// <summary>
        /// Leaves the image index at 5 and every other field at ETask's defaults.
        /// </summary>
        public TaskSummary( string name, int consoleUserIdn )
        {
            _eTask.Name = name;
            _eTask.OwnerID = consoleUserIdn;
        }

        public int Id
        {
            // Negative IDs are reported as 0, e.g. -1 becomes 0.
            get { return Math.Max( 0, _eTask.ID ); }
        }

        public string Name
        {
            get { return _eTask.Name; }
            set { _eTask.Name = value; }
        }

        public DateTime SortDate
        {
            get { return _eTask.timeNextStart; }
        }

        public string Date
        {
            get
            {
                // DateTime.MinValue marks an unset start, which shows localized text instead of a
                // date; SortDate still returns the raw MinValue.
                if ( DateTime.MinValue == _eTask.timeNextStart )
                    return L10n.GetString( "StartTime.NotSpecified" );

                return _eTask.timeNextStart.ToString( );
            }
        }

        public string Owner
        {
            get { return _eTask.Owner; }
        }

        public string ScopeUser
        {
            get { return _eTask.ScopeUser; }
        }

        public int OwnerId
        {
            get { return _eTask.OwnerIDAsInt; }
        }

        public string Status
        {
            get { return TaskStatusHelper.StatusString( _eTask.taskStatus ); }
        }

        public string PackageName
        {
            get
            {
                // Null becomes an empty string so list columns never receive null.
                return _eTask.PackageName ?? "";
            }
        }

        public string MethodName
        {
            get
            {
                return _eTask.MethodName ?? "";
            }
        }
        /// Windows or Linux for the method
        public string MethodType
        {
            get
            {
                return _eTask.DeliveryMethodTypeAsString ?? string.Empty;
            }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }

        public int UserGroupId
        {
            get { return _eTask.userGroupId; }
        }

        public int CommonGroupId
        {
            get { return _eTask.commonGroupId; }
        }

        /// <summary>
        /// Reads through taskConfig and ScheduleExe, so both must be set; every executable-name
        /// check in IsPublishReport, TargetsRequired and CanUserAccessTask goes through here.
        /// </summary>
        public string ScheduleExeName
        {
            get { return _eTask.taskConfig.ScheduleExe.EXE_NAME; }
        }

        public string LastSavedBy
        {
            get { return _eTask.LastSavedBy; }
        }

        public string SourceCore
        {
            get { return _eTask.SourceCore; }
        }

        public bool IsPublishReport()
        {
            // Exact, case-sensitive match against the schedule executable name.
            return ScheduleExeName == "PublishReport" ? true : false;
        }

        public bool TargetsRequired()
        {
            return SchedulerSnapin.TargetsRequired( ScheduleExeName );
        }

        /// <summary>
        /// Returns true if user is allowed to view the task.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool CanUserAccessTask( User user )
        {
            // Admin and owner checks come first, so they override the executable-specific rules.
            // After them, the first matching executable name decides: a non-admin, non-owner user
            // with only patch rights sees custom job and security/patch tasks but not software
            // distribution tasks.
            if ( user.HasAdminRights() ) return true;
            if ( OwnerId == user.ConsoleUserIdn ) return true;

            if ( ScheduleExeName == ScheduleExe.CustjobExeName )
                return ( user.HasOSDRights() || user.HasDistributionRight() || user.HasInventoryOnlyRights() || user.HasPatchRights() );

            if ( ScheduleExeName == ScheduleExe.SecurityAndPatchManagerExeName )
                return ( user.HasPatchRights() || user.HasInventoryOnlyRights() );

            if ( ScheduleExeName == ScheduleExe.SoftwareDistributionExeName )
                return user.HasDistributionOrDistributionConfigurationRight();
                
            
            if (ScheduleExeName == ScheduleExe.UDDExeName)
                return ( user.HasDeviceDiscoveryRights() || user.HasInventoryOnlyRights() );

            // Any executable name not listed above is visible to every user.
            return true;
        }
    }
}
