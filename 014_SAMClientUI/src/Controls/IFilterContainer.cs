/*
 * Contract for a named group that holds filter controls, reports a change flag and clears its
 * child filters.
 */
using System.Collections.Generic;
using SAM.Client.UI.DataModel;

namespace SAM.Client.UI.Controls
{
    public interface IFilterContainer
    {
        bool FiltersAreChanged { get; }
        IList<IFilterControl> ControlFilters { get; }
        string FilterGroup { get; set; }
        void ClearChildFilters();
    }
}
