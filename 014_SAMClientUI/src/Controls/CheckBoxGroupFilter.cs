/*
 * Combines child check box filters into one filter. Each added child is shown in a stack panel,
 * and its FilterChanged is passed on with the child's own args. Changed state, clearing and
 * defaults are delegated to every child in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// A group of check box filters shown one under the other; a change of any of them is the
    /// group's change.
    /// </summary>
    public class CheckBoxGroupFilter : FilterControlBase, IFilterContainer
    {
        private readonly StackPanel spContent = new StackPanel();
        private readonly List<IFilterControl> controlFilters = new List<IFilterControl>();

        public string FilterGroup { get; set; }

        /// <summary>
        /// Only children added through AddChildCheckBoxFilter are shown and forwarded; adding to
        /// this list directly wires nothing.
        /// </summary>
        public IList<IFilterControl> ControlFilters
        {
            get { return controlFilters; }
        }

        public void AddChildCheckBoxFilter(CheckBoxFilter checkBoxFilter)
        {
            controlFilters.Add(checkBoxFilter);
            checkBoxFilter.FilterChanged += (sender, e) => FireFilterChanged(e);
            spContent.Children.Add(checkBoxFilter.MainUIElement);
        }

        public bool FiltersAreChanged
        {
            // True if any child is changed; an empty group is never changed.
            get { return controlFilters.Any(filter => filter.FilterIsChanged); }
        }

        public void ClearChildFilters()
        {
            foreach (var filter in controlFilters)
            {
                filter.ClearFilters();
            }
        }

        public override bool FilterIsChanged
        {
            get { return FiltersAreChanged; }
        }

        public override UIElement MainUIElement
        {
            get { return spContent; }
        }

        /// <summary>
        /// Each child clears in its own way; for a CheckBoxFilter that means checking it again.
        /// </summary>
        public override void ClearFilters()
        {
            ClearChildFilters();
        }

        public override void SetDefaults()
        {
            foreach (var filter in controlFilters)
            {
                filter.SetDefaults();
            }
        }
    }
}
