/*
 * Buckets of days used to group unused-product chart data.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum ChartTimeFrame
    {
        Never = 0,
        From31To60Days = 1,
        From61To90Days = 2,
        Beyond90Days = 3
    }
}
