/*
 * Image indexes for the console's tree, list and toolbar icons. The GB_ entries are mutable static
 * fields that other code can reassign, while the rest are compile-time constants. Several
 * constants share an index and so show the same image.
 */
using CyviVia.ManagementSuite;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class Images
	{
		/// <summary>
		/// These are static rather than const, so readers see whatever value was last assigned at
		/// run time.
		/// </summary>
		public static int GB_DeviceIcon = 7;
		public static int GB_DBQueryIcon = 3;
		public static int GB_DeviceGroupIcon = 2;
		public static int GB_LdapObjectIcon = -1;
		public static int GB_LdapQueryIcon = -1;
		public static int GB_ScopeIcon = 19;
			
		public const int AllTasksNode			=	0;
		public const int CompletedJobGroup		=	1;
		public const int RefreshButton			=	2;
		public const int DeliveryMethods		=	3;
		public const int FailedJobGroup			=	4;
		public const int IndividualJob			=	5;
		public const int NewPackage				=	6;
		public const int NewScheduledJob		=	7;
		public const int PendingJobGroup		=	10;
		/// <summary>
		/// ActiveTask and ActiveJobGroup both use index 8, and PendingJobGroup and PendingTask both
		/// use index 10.
		/// </summary>
		public const int ActiveTask             =   8;
		public const int UnScheduledJobGroup	=	9;
		public const int ActiveJobGroup			=	8;
		public const int PendingTask			=	10;
		public const int ApmJobGroup			=	11;
		public const int ComputerIcon			=	12;
		public const int AllDevices				=	13;
		public const int AppleIcon				=	14;
		public const int AllTasks				=	15;
		public const int PublicTasks			=	16;
		public const int UserTasks				=	17;
		public const int RecurringTask			=	18;
		public const int CompletedTask			=	19;
		public const int FailedTask				=	20;
		public const int LdapObjectIcon			=	21;
		public const int LdapQueryIcon			=	22;
		public const int DbQueryIcon			=	23;
		public const int DeviceGroupIcon		=	24;
		public const int AllPoliciesGroup		=	25;
		public const int User					=	26;
		public const int completedRecurringTask	=	27;
		public const int failedRecurringTask	=	28;
		/// <summary>
		/// The two custom group icons share index 29.
		/// </summary>
		public const int MyTaskCustomGroupIcon	=	29;
		public const int CommonCustomGroupIcon	=	29;
		public const int TargetTimeZone			=	30;
		public const int ApmTask				=	31;
		public const int LdapGroupIcon 			= 	32;
        public const int UnmanagedSystem        =   33;
        public const int Scope                  =   34;
        public const int Email                  =   35;
	}
}
