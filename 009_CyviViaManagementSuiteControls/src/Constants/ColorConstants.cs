/*
 * Holds one shared, partly transparent brush (alpha 178 of 255) for dialog backgrounds.
 */
namespace CyviVia.ManagementSuite.Controls.Constants
{
	using System.Windows.Media;

	public class ColorConstants
	{
		public ColorConstants()
		{
		}
		public static Brush DialogBackgroundBrush = new SolidColorBrush(Color.FromArgb(178,47,54,61));

	}
}
