/*
 * Base for product-detail view models whose product supports reclamation: subclasses implement the
 * asynchronous get and set operations and the uninstall-package validation, then report the
 * outcome through the protected Raise methods. Each operation has its own completed and error
 * events, and errors carry the exception in ExceptionEventArgs. Every Raise method does nothing
 * when no handler is subscribed.
 */
using SAM.Client.UI.EventHandlers;
using System;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.ViewModel
{
    public abstract class ReclaimableProductTypeViewModelBase : ProductDetailsViewModelBase, IProductReclamationViewModel
    {
        /// <summary>
        /// Property names raised by subclasses for uninstall package and delivery method changes.
        /// </summary>
        public const string UninstallPackagePropertyName = "UninstallPackage";
        public const string DeliveryMethodPropertyName = "DeliveryMethod";

        public event EventHandler OnGetProductReclamationCompleted;
        public event ExceptionEventHandler OnGetProductReclamationError;
        public event EventHandler OnSetProductReclamationCompleted;
        public event ExceptionEventHandler OnSetProductReclamationError;

        public event EventHandler OnUninstallPackageChanged;

        /// <summary>
        /// Subclasses start the fetch here and finish it in GetProductReclamationCompleted, which
        /// should end with one of the get Raise methods.
        /// </summary>
        public abstract void GetProductReclamation();

        public abstract void GetProductReclamationCompleted(IAsyncResult result);

        /// <summary>
        /// Public, unlike the other Raise methods, so code outside the class hierarchy can announce
        /// an uninstall package change.
        /// </summary>
        public void RaiseUninstallPackageChanged()
        {
            if (OnUninstallPackageChanged != null)
                OnUninstallPackageChanged.Invoke(this, new EventArgs());
        }

        public abstract void SetProductReclamation();

        public abstract void SetProductReclamationCompleted(IAsyncResult result);

        public abstract bool ValidateAndUpdateUninstallPackageDisplay();

        /// <summary>
        /// The Unity container goes to the base class for resolving services.
        /// </summary>
        protected ReclaimableProductTypeViewModelBase(IUnityContainer container)
            : base(container)
        {
        }

        protected void RaiseGetProductReclamationCompleted()
        {
            if (OnGetProductReclamationCompleted != null)
                OnGetProductReclamationCompleted.Invoke(this, new EventArgs());
        }

        protected void RaiseGetProductReclamationError(Exception e)
        {
            if (OnGetProductReclamationError != null)
                OnGetProductReclamationError.Invoke(this, new ExceptionEventArgs(e));
        }

        protected void RaiseSetProductReclamationError(Exception e)
        {
            if (OnSetProductReclamationError != null)
                OnSetProductReclamationError.Invoke(this, new ExceptionEventArgs(e));
        }

        protected void RaiseSetProductReclamationCompleted()
        {
            if (OnSetProductReclamationCompleted != null)
                OnSetProductReclamationCompleted.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Implemented explicitly, so this member is reached only through an IViewModelBase
        /// reference and returns the inherited design-mode flag.
        /// </summary>
        bool IViewModelBase.IsInDesignMode => IsInDesignMode;
    }
}
