/*
 * Chart time span units, implicitly numbered Hours 0, Days 1, Unknown 2.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public enum ChartTimePeriod
    {
        Hours,
        Days,
        Unknown
    }
}
