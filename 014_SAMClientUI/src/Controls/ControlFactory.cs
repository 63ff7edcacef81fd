using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SAM.Client.UI.Attributes;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// Builds the filter controls of a filter view model from the [*FilterControl] attributes of its
    /// properties, in the attributes' Order. Each control is bound to its property; the message
    /// tokens of the attribute tell it where its lists come from.
    /// </summary>
    public class ControlFactory : IControlFactory
    {
        public IList<IFilterControl> GetFilters(object target, IProductStatusFilterViewModel model)
        {
            return FilterProperties(target).Select(entry => CreateFilter(entry.Value, entry.Key, target, model)).ToList();
        }

        /// <summary>
        /// The public properties of the target that carry a filter attribute, in the attributes' Order.
        /// </summary>
        public static IEnumerable<KeyValuePair<PropertyInfo, SAMFilterControlAttribute>> FilterProperties(object target)
        {
            if (target == null)
            {
                return Enumerable.Empty<KeyValuePair<PropertyInfo, SAMFilterControlAttribute>>();
            }

            return target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(property => new KeyValuePair<PropertyInfo, SAMFilterControlAttribute>(property, (SAMFilterControlAttribute)Attribute.GetCustomAttribute(property, typeof(SAMFilterControlAttribute))))
                .Where(entry => entry.Value != null)
                .OrderBy(entry => entry.Value.Order)
                .ToList();
        }

        private static IFilterControl CreateFilter(SAMFilterControlAttribute attribute, PropertyInfo property, object target, IProductStatusFilterViewModel model)
        {
            var selector = attribute as SelectorCheckBoxFilterControlAttribute;
            if (selector != null)
            {
                // The product picker offers the statuses the page shows; a page without a status
                // filter (licenses) offers them all.
                return new SelectorCheckBoxFilter(selector.ShowProducts, property, target)
                {
                    IncludeMonitored = model == null || model.ShowMonitored,
                    IncludeDiscovered = model == null || model.ShowDiscovered,
                    IncludeIgnored = model == null || model.ShowIgnored
                };
            }

            var control = (IFilterControl)Activator.CreateInstance(attribute.FilterControlType, property, target);

            var autoComplete = attribute as AutoCompleteBoxFilterControlAttribute;
            if (autoComplete != null)
            {
                var filter = (AutoCompleteBoxFilter)control;
                filter.AutoCompleteMessageTokens = autoComplete.AutoCompleteMessageTokens;
                filter.TopMessageTokens = autoComplete.TopMessageTokens;
            }

            var comboBox = attribute as ComboBoxFilterControlAttribute;
            if (comboBox != null)
            {
                ((ComboBoxFilter)control).ListMessageTokens = comboBox.ListMessageTokens;
            }

            var comboBoxString = attribute as ComboBoxStringFilterControlAttribute;
            if (comboBoxString != null)
            {
                ((ComboBoxStringFilter)control).ListMessageTokens = comboBoxString.ListMessageTokens;
            }

            return control;
        }
    }
}
