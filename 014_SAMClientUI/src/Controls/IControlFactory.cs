/*
 * Contract for producing the filter controls tied to a target object and a product-status filter
 * view model.
 */
using System.Collections.Generic;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Controls
{
    public interface IControlFactory
    {
        IList<IFilterControl> GetFilters(object target, IProductStatusFilterViewModel model);
    }
}
