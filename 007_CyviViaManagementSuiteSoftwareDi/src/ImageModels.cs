/*
 * Fixed image indexes used to pick the icons for distribution package types and for delivery
 * method types in list views.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class DistributionPackageListViewImages
	{
		public const int ApplePackage		= 0;
		public const int BatchFilePackage	= 1;
		public const int EswdPackage		= 2;
		public const int ExePackage			= 3;
		public const int MsiPackage			= 4;
		public const int LinuxPackage			= 5;
	}

	public class DeliveryMethodListViewImages
	{
		public const int MulticastMethod	= 0;
		public const int PushPullMethod		= 1;
		public const int PushMethod			= 2;
		public const int PullMethod			= 3;
	}
}
