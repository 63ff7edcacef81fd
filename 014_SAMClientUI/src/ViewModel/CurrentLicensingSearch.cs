/*
 * Bundles a license search filter with a start index and item count.
 */
using SAM.Client.UI.LicensingService;
namespace SAM.Client.UI.ViewModel
{
	public class CurrentLicensingSearch
	{
		public LicenseFilter SearchFilter { get; set; }
		public int StartIndex { get; set; }
		public int ItemCount { get; set; }
	}
}
