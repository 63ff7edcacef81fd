/*
 * An Expander that stacks filter controls in its content panel and shows a clear-filters link from
 * its template only while any child reports a change. AddChildFilter records, subscribes to and
 * displays each filter, and each child change refreshes the link and broadcasts this container
 * through the MvvmLight Messenger. If FilterGroup is set, the message goes only to recipients
 * using that token. ClearChildFilters clears every child under a flag that mutes the per-child
 * events, then sends a single message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// Summary description for FilterExpander
    /// </summary>
    public class FilterExpander : Expander, IFilterContainer
    {
        #region fields
        private RadHyperlinkButton _btnClearFilters;
        private StackPanel spContent;
        /// <summary>
        /// Set only while ClearChildFilters runs, so ChildFilterChanged ignores the events each
        /// child raises as it clears and one message is sent instead of one per child.
        /// </summary>
        bool _inClearFilters;

        #endregion fields

        #region properties
        
        /// <summary>
        /// Gets the list of control filters for this FilterGroup.
        /// </summary>
        /// <value>The list of control filters for this FilterGroup.</value>
        IList<IFilterControl> controlFilters;
        public IList<IFilterControl> ControlFilters
        {
            get
            {
                // Created on first use, so the getter never returns null and AddChildFilter can be
                // called before anything else.
                if (controlFilters == null)
                {
                    controlFilters = new List<IFilterControl>();
                }
                return controlFilters;
            }
        }

        #endregion properties

        #region constructors

        public FilterExpander()
        {
            // Makes the control take its template from the style keyed by this type, which is
            // where the btnClearFilters part comes from.
            DefaultStyleKey = typeof(FilterExpander);
            spContent = new StackPanel();
            // AddChildFilter appends each filter's element to this panel, so replacing Content
            // would hide later filters.
            Content = spContent;
        }

        #endregion constructors

        #region IFilterContainer implementation
        /// <summary>
        /// Gets or sets the name of the filter group this filter container belongs to.
        /// </summary>
        /// <value>The filter group.</value>
        public string FilterGroup { get; set; }
        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template part may be missing; every later use checks for null, so the control
            // still works without the link.
            _btnClearFilters = GetTemplateChild("btnClearFilters") as RadHyperlinkButton; ;
            if (_btnClearFilters != null)
            {
                _btnClearFilters.Click += new RoutedEventHandler(_btnClearFilters_Click);
                // Filters may already have been added or changed before the template is applied,
                // so the visibility is computed from the current state.
                _btnClearFilters.Visibility = FiltersAreChanged ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clears the child filters.
        /// </summary>
        public void ClearChildFilters()
        {
            _inClearFilters = true;
            foreach (IFilterControl iFilter in ControlFilters)
            {
                iFilter.ClearFilters();
            }
            _inClearFilters = false;

            if (_btnClearFilters != null)
            {
                _btnClearFilters.Visibility = Visibility.Collapsed;
            }
            // An empty or null FilterGroup sends without a token; otherwise only recipients
            // registered with that group token receive the message.
            if (string.IsNullOrEmpty(FilterGroup))
            Messenger.Default.Send<IFilterContainer>(this);
            else
                Messenger.Default.Send<IFilterContainer>(this, FilterGroup);
        }

        private void _btnClearFilters_Click(object sender, RoutedEventArgs e)
        {
            ClearChildFilters();
        }

        public bool FiltersAreChanged
        {
            get
            {
                bool result = false;

                // Stops at the first changed child, and an empty list gives false. A
                // SelectorCheckBoxFilter counts as changed when its own ControlFilters list is
                // non-empty; every other control is asked through FilterIsChanged.
                foreach (IFilterControl control in ControlFilters)
                {
                    SelectorCheckBoxFilter ctlFilter = control as SelectorCheckBoxFilter;
                    if (ctlFilter == null)
                    {
                        if (control.FilterIsChanged)
                        {
                            result = true;
                            break;
                        }
                    }
                    else
                    {
                        if (ctlFilter.ControlFilters.Count > 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        public void AddChildFilter(IFilterControl filter)
        {
            ControlFilters.Add(filter);
            // Each added filter's change events are routed to ChildFilterChanged, and its
            // MainUIElement is what appears in the panel.
            filter.FilterChanged += new EventHandler(ChildFilterChanged);
            spContent.Children.Add(filter.MainUIElement);
        }

        public void ChildFilterChanged(object sender, EventArgs e)
        {
            // Skips the events raised while ClearChildFilters is resetting the children.
            if (_inClearFilters == true)
            {
                return;
            }

            if (_btnClearFilters != null)
            {
                _btnClearFilters.Visibility = FiltersAreChanged ? Visibility.Visible : Visibility.Collapsed;
            }
            if(string.IsNullOrEmpty(FilterGroup))
            Messenger.Default.Send<IFilterContainer>(this);
            else
                Messenger.Default.Send<IFilterContainer>(this, FilterGroup);
           
        }
    }
}
