using System;
using System.Windows;
using System.Windows.Data;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// Base of the filter controls. A filter is a DependencyObject so that its value can be bound to
    /// the filter view model; MainUIElement is what the filter panel shows.
    /// </summary>
    public abstract class FilterControlBase : DependencyObject, IFilterControl
    {
        public event EventHandler FilterChanged;
        public event EventHandler SearchRequested;

        public abstract bool FilterIsChanged { get; }
        public abstract UIElement MainUIElement { get; }
        public abstract void ClearFilters();
        public abstract void SetDefaults();

        protected void FireFilterChanged(EventArgs e)
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, e ?? EventArgs.Empty);
            }
        }

        protected void FireSearchRequested(EventArgs e)
        {
            if (SearchRequested != null)
            {
                SearchRequested(this, e ?? EventArgs.Empty);
            }
        }

        public BindingExpressionBase SetBinding(DependencyProperty property, BindingBase binding)
        {
            return BindingOperations.SetBinding(this, property, binding);
        }

        public BindingExpression GetBindingExpression(DependencyProperty property)
        {
            return BindingOperations.GetBindingExpression(this, property);
        }
    }
}
