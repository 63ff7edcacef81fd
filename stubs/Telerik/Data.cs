// Stand-in for the Telerik data classes: an observable collection that can hold back its notifications, and a sort.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    public class RadObservableCollection<T> : ObservableCollection<T>
    {
        private bool suspended;
        private bool changedWhileSuspended;

        public RadObservableCollection()
        {
        }

        public RadObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Adds the items with one notification at the end.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            bool wasSuspended = suspended;
            suspended = true;
            foreach (T item in items)
                Add(item);
            suspended = wasSuspended;
            if (!suspended)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Changes made until ResumeNotifications are reported then, as one reset.
        /// </summary>
        public void SuspendNotifications()
        {
            suspended = true;
        }

        public void ResumeNotifications()
        {
            suspended = false;
            if (changedWhileSuspended)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            changedWhileSuspended = suspended;
            if (!suspended)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!suspended)
                base.OnPropertyChanged(e);
        }
    }

    public class SortDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }
}
