/*
 * Hosts the product allocations panel and clears the view model's
 * AccurateAllocationsReportAvailable flag whenever a property of a tracked allocation changes. The
 * constructor binds the injected view model and, outside design mode, subscribes to its
 * load-completed and load-error events. When loading completes, every loaded allocation gets a
 * property-change handler, and the collection is watched so that added or replaced items gain the
 * handler and removed ones lose it. Load errors are shown in an error dialog. OnClosed detaches
 * all of these handlers so the view model keeps no references back to the closed panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="The number of lines may be a result of complex UI logic")]
    public partial class ProductAllocationsPanel 
    {
        readonly IProductAllocationViewModel model;

        public ProductAllocationsPanel()
        {
            InitializeComponent();
        }

        public ProductAllocationsPanel(IProductAllocationViewModel viewModel) : this()
        {
            model = viewModel;
            DataContext = model;

            // In design mode no handlers are attached, so the designer never triggers allocation
            // tracking.
            if (!model.IsInDesignMode)
            {
                model.OnGetProductAllocationsCompleted += OnGetProductAllocationsCompleted;
                model.OnGetProductAllocationsError += OnGetProductAllocationsError;
            }
        }

        /// <summary>
        /// Removing the collection handler does no harm even if loading never completed, because
        /// removing a delegate that was never added has no effect in .NET.
        /// </summary>
        public override void OnClosed()
        {
            model.OnGetProductAllocationsCompleted -= OnGetProductAllocationsCompleted;
            model.OnGetProductAllocationsError -= OnGetProductAllocationsError;
            ((ObservableCollection<ProductAllocation>)model.ProductAllocations).CollectionChanged -= ProductAllocationsCollectionChanged;
            base.OnClosed();
        }

        /// <summary>
        /// ProductAllocations is cast to an ObservableCollection so that later changes can be
        /// watched. The items that are already present are wired one by one, because
        /// CollectionChanged reports only changes made after this point.
        /// </summary>
        void OnGetProductAllocationsCompleted(object sender, EventArgs e)
        {
            ((ObservableCollection<ProductAllocation>)model.ProductAllocations).CollectionChanged += ProductAllocationsCollectionChanged;
            model.ProductAllocations.ForEach(alloc => alloc.PropertyChanged += ProductAllocationPropertyChanged);
        }

        /// <summary>
        /// The property name is not checked, so any change to any tracked allocation clears the
        /// flag.
        /// </summary>
        void ProductAllocationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            model.AccurateAllocationsReportAvailable = false;
        }

        void OnGetProductAllocationsError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToSaveProductAllocationsError, StringResources.ErrorTitle);
        }

        /// <summary>
        /// Keeps the handlers in step with collection membership, so an allocation that has been
        /// removed no longer affects the flag.
        /// </summary>
        void ProductAllocationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    e.NewItems.Cast<ProductAllocation>().ForEach(item => item.PropertyChanged += ProductAllocationPropertyChanged);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    e.OldItems.Cast<ProductAllocation>().ForEach(item => item.PropertyChanged -= ProductAllocationPropertyChanged);
                    break;
                // A Replace event carries both lists: the new items gain the handler and the
                // replaced items lose it.
                case NotifyCollectionChangedAction.Replace:
                    e.NewItems.Cast<ProductAllocation>().ForEach(item => item.PropertyChanged += ProductAllocationPropertyChanged);
                    e.OldItems.Cast<ProductAllocation>().ForEach(item => item.PropertyChanged -= ProductAllocationPropertyChanged);
                    break;
                // OldItems may be null on a Reset, so old items are unhooked only when the event
                // supplies them.
                case NotifyCollectionChangedAction.Reset:
                    if (e.OldItems != null)
                        e.OldItems.Cast<ProductAllocation>().ForEach(item => item.PropertyChanged -= ProductAllocationPropertyChanged);
                    break;
                default:
                    // A Move action reaches this branch and throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
