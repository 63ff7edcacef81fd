/*
 * Chooses whether a report opens as a web view or an Excel file.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum ReportViewType
    {
        Web = 0,
        Excel = 1,
    }
}
