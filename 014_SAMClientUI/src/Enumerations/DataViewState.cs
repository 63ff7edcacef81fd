/*
 * Load stages of a data view, with alias names for two values.
 */
namespace SAM.Client.UI.Enumerations
{
    public enum DataViewState
    {
        Inactive = 0,
        Loading = 1,
        LoadedWithData = 2,
        LoadedNoData = 3,
        /// <summary>
        /// Loaded, LoadedHasData and Success all equal LoadedWithData; NoData equals LoadedNoData.
        /// </summary>
        Loaded = LoadedWithData,
        LoadedHasData = LoadedWithData,
        Success = LoadedWithData,
        NoData = LoadedNoData
    }
}
