namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// A form shown in one tab of the report window.
    /// </summary>
    public interface IFormTab
    {
        void OnTabActivate();
        void OnTabDeactivate();
        void ContentRefresh();
    }
}
