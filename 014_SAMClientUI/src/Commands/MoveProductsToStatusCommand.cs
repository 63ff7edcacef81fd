/*
 * Changes the ProductAction status of products through IAdministrationService's asynchronous
 * Begin/End calls. Callers set TargetStatus and a scope: FilterToMove takes precedence, then a
 * non-empty ProductIdsToMove, and otherwise SourceStatus is passed to BeginSetAllProductAction.
 * Every scope and target setter raises CanExecuteChanged. OnExecute shows a progress dialog and
 * passes the command parameter, as a bool, through the async state. The matching End callback then
 * closes the dialog on the UI thread and raises SetSelectedProductsActionCompleted with that flag.
 * On failure it raises SetSelectedProductsActionError, unless an authentication prompt handled the
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Microsoft.Practices.Unity;

using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Converters;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Commands
{
    using System.Linq;

    using SAM.Client.UI.Converters;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Resources;

    public class MoveProductsToStatusCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// Backing field for the lazily resolved service; a value assigned through the setter is
        /// used instead of resolving one.
        /// </summary>
        private IAdministrationService administrationService;
        private StatusConverter converter;
        /// <summary>
        /// Nullable: null means no source status was chosen, which matters only when there is also
        /// no filter and no id list.
        /// </summary>
        private ProductAction? sourceStatus;
        private ProductAction targetStatus;
        private IEnumerable<int> productIdsToMove;
        private InventoryFilter filterToMove;

        public event BoolEventHandler SetSelectedProductsActionCompleted;
        public event ExceptionEventHandler SetSelectedProductsActionError;

        public IAdministrationService AdministrationService
        {
            get
            {
                // The assignment inside ?? stores the instance resolved from the Unity container,
                // so later reads reuse it.
                return administrationService ?? (administrationService = ViewModel.ViewModelLocator.Container.Resolve<IAdministrationService>());
            }
            set
            {
                administrationService = value;
            }
        }

        public StatusConverter Converter
        {
            get
            {
                // Created on first read; it turns TargetStatus into the text shown in the progress
                // message.
                return converter ?? (converter = new StatusConverter());
            }
        }

        public ProductAction? SourceStatus
        {
            get
            {
                return sourceStatus;
            }
            set
            {
                sourceStatus = value;
                RaiseCanExecuteChanged();
            }
        }

        public ProductAction TargetStatus
        {
            get
            {
                return targetStatus;
            }
            set
            {
                targetStatus = value;
                RaiseCanExecuteChanged();
            }
        }

        public IEnumerable<int> ProductIdsToMove
        {
            get
            {
                return productIdsToMove;
            }
            set
            {
                productIdsToMove = value;
                RaiseCanExecuteChanged();
            }
        }

        public InventoryFilter FilterToMove
        {
            get
            {
                return filterToMove;
            }
            set
            {
                filterToMove = value;
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Enabled when a filter is set or the id list is non-empty; otherwise only when
        /// SourceStatus is set. For example, a null filter, an empty id list and a null
        /// SourceStatus give false, while setting SourceStatus to Monitored gives true.
        /// TargetStatus is never checked.
        /// </summary>
        public override bool OnCanExecute(object parameter)
        {
            if (FilterToMove == null)
            {
                if (ProductIdsToMove == null || ProductIdsToMove.Any() == false)
                {
                    return SourceStatus != null;
                }
            }

            return true;
        }

        public override void OnExecute(object parameter)
        {
            // Convert.ToBoolean turns a null parameter into false, and throws FormatException for
            // a string such as "abc" that is neither "true" nor "false".
            var shouldClose = Convert.ToBoolean(parameter);

            // Re-checked here so that nothing starts and no progress dialog appears when the
            // command is disabled.
            if (CanExecute(parameter) == false)
            {
                return;
            }
            
            // The dialog opens before the branch, and the message uses the target status converted
            // in the current UI culture.
            Globals.Instance.ShowProgressDialog(StringResources.ChangingSelectedProductsToStatusMessageTemplate, Converter.Convert(TargetStatus, typeof(string), null, CultureInfo.CurrentUICulture));
            if (FilterToMove != null)
            {
                // shouldClose travels as the async state, and the End callback reads it back from
                // asyncResult.AsyncState.
                AdministrationService.BeginSetProductActionByFilter(FilterToMove, TargetStatus, EndSetProductActionByFilter, shouldClose);
                return;
            }

            // An empty id list skips this branch and falls through to the move of all products.
            if (ProductIdsToMove != null && ProductIdsToMove.Any())
            {
                // ProductIdsToMove is enumerated again here to fill the collection, having already
                // been enumerated once by Any().
                ObservableCollection<int> productIdsToMoveList = new ObservableCollection<int>(ProductIdsToMove);
                AdministrationService.BeginSetProductAction(productIdsToMoveList, TargetStatus, EndSetProductActionByProducts, shouldClose);
                return;
            }
            
            // Reached only with no filter and no usable id list; the Monitored fallback applies
            // only when SourceStatus is null.
            AdministrationService.BeginSetAllProductAction(SourceStatus ?? ProductAction.Monitored, TargetStatus, EndSetAllProductAction, shouldClose);
        }

        /// <summary>
        /// The End call rethrows a service failure into the catch block. UI work, in either
        /// outcome, is marshalled through InvokeOnUiThread.
        /// </summary>
        public void EndSetAllProductAction(IAsyncResult asyncResult)
        {
            try
            {
                AdministrationService.EndSetAllProductAction(asyncResult);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var shouldClose = Convert.ToBoolean(asyncResult.AsyncState);

                    if (SetSelectedProductsActionCompleted != null)
                    {
                        this.SetSelectedProductsActionCompleted(this, new BoolEventArgs(shouldClose));
                    }
                });
            }
            catch (Exception exception)
            {
                // When the exception leads to an authentication prompt, no error event is raised.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (SetSelectedProductsActionError != null)
                    {
                        this.SetSelectedProductsActionError(this, new ExceptionEventArgs(exception));
                    }
                });
            }
        }

        /// <summary>
        /// Same completion pattern as EndSetAllProductAction, for the filter-based call.
        /// </summary>
        public void EndSetProductActionByFilter(IAsyncResult asyncResult)
        {
            try
            {
                AdministrationService.EndSetProductActionByFilter(asyncResult);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var shouldClose = Convert.ToBoolean(asyncResult.AsyncState);

                    if (SetSelectedProductsActionCompleted != null)
                    {
                        this.SetSelectedProductsActionCompleted(this, new BoolEventArgs(shouldClose));
                    }
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (SetSelectedProductsActionError != null)
                    {
                        this.SetSelectedProductsActionError(this, new ExceptionEventArgs(exception));
                    }
                });
            }
        }

        /// <summary>
        /// Same completion pattern, for the call that takes an explicit list of product ids.
        /// </summary>
        public void EndSetProductActionByProducts(IAsyncResult asyncResult)
        {
            try
            {
                AdministrationService.EndSetProductAction(asyncResult);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();

                    var shouldClose = Convert.ToBoolean(asyncResult.AsyncState);

                    if (SetSelectedProductsActionCompleted != null)
                    {
                        this.SetSelectedProductsActionCompleted(this, new BoolEventArgs(shouldClose));
                    }
                });
            }
            catch (Exception exception)
            {
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(exception))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    if (SetSelectedProductsActionError != null)
                    {
                        this.SetSelectedProductsActionError(this, new ExceptionEventArgs(exception));
                    }
                });
            }
        }
    }
}
