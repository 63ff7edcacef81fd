/*
 * Lets the user view and edit one license record. GetLicenseDetail resolves the licensing service
 * from the Unity container and starts an asynchronous fetch; its callback assigns LicenseDetails
 * on the UI thread. The LicenseDetails setter then copies the license type, prices and associated
 * products into view-model properties that the view binds to. The user reorders or removes
 * associated products through relay commands, and whether each command is enabled depends on
 * SelectedProducts. SaveLicenseDetail shows a progress dialog, writes the edited values back into
 * the same model object and starts an asynchronous save. Results and errors of both calls go out
 * through Messenger.Default using string tokens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;

using SAM.Client.UI.Attributes;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.Logging;
using SAM.Client.UI.LicensingService;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Prices are shown here in whole currency units but stored in the model in hundredths. Only
    /// the license type is written to the model as it changes; prices and product associations are
    /// copied back only when SaveLicenseDetail runs.
    /// </summary>
    public class LicenseDetailsViewModel : ViewModelBase
    {
        #region Settings

        IUnityContainer unityContainer;

        #endregion

        #region Constructor

        public LicenseDetailsViewModel(IUnityContainer container)
        {
            this.unityContainer = container;

            // Gives the designer a filled-in sample license. At run time the view model starts
            // with the empty license from the field initializer.
            if (base.IsInDesignMode)
            {
                LicenseDetail detail = new LicenseDetail
                    {
                        SoftwareLicense = new SLM_SoftwareLicense
                        {
                            Name = "Microsoft Visual Studio 2005",
                            Quantity = 125,
                            PurchaseDate = DateTime.Today,
                            LiceConsumpMode = 1,      // Consumptive
                            LicenseNumber = "12345",
                            SerialNumber = "23456",
                            Location = "Springfield",
                            UnitPrice = 39,
                            SuppDocuLocation = "http://my.acme.example/",
                            ManuInvoiceNumber = "34567",
                            OrderNumber = "45678",
                            Note = "This is a note"
                        }
                    };

                LicenseDetails = detail;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// LicenseDetails
        /// </summary>
        public const string LicenseDetailsPropertyName = "LicenseDetails";

        /// <summary>
        /// Starts with an empty license whose SoftwareLicense is not null, so bindings and the
        /// SoftwareLicenseType setter can reach SoftwareLicense before anything is loaded.
        /// </summary>
        private LicenseDetail licenseDetails = new LicenseDetail { SoftwareLicense = new SLM_SoftwareLicense() };
        public LicenseDetail LicenseDetails
        {
            get
            {
                return licenseDetails;
            }

            set
            {
                // This is a reference comparison. Assigning the same object again skips the copy
                // and the notification.
                if (this.licenseDetails == value)
                    return;

                // A null assignment becomes an empty license, so the rest of the class never has
                // to check LicenseDetails or SoftwareLicense for null.
                this.licenseDetails = value ?? new LicenseDetail { SoftwareLicense = new SLM_SoftwareLicense() };;

                // The derived properties are refreshed from the new model before LicenseDetails
                // itself announces its change.
                CopyLicenseToViewModel();
                
                RaisePropertyChanged(LicenseDetailsPropertyName);
            }
        }

        public const string IsLinkedPropertyName = "IsLinked";
        private bool isLinked = false;
        public bool IsLinked
        {
            get
            {
                return isLinked;
            }
            set {
                if (isLinked == value)
                {
                    return;
                }

                isLinked = value;
                RaisePropertyChanged(IsLinkedPropertyName);
            }   
        }

        /// <summary>
        /// AssociatedProducts
        /// Property representing the associated products for the license
        /// </summary>
        public const string AssociatedProductsPropertyName = "AssociatedProducts";
        private ObservableCollection<AssociatedProductSummary> associatedProducts = new ObservableCollection<AssociatedProductSummary>();
        public ObservableCollection<AssociatedProductSummary> AssociatedProducts
        {
            get
            {
                return associatedProducts;
            }
            set
            {
                if (associatedProducts == value)
                {
                    return;
                }

                // Null becomes an empty collection, so Count and the move and remove commands can
                // always read it. The instance assigned from CopyLicenseToViewModel is the model's
                // own collection, so later Remove and Insert calls change
                // LicenseDetails.AssociatedProducts directly.
                associatedProducts = value ?? new ObservableCollection<AssociatedProductSummary>();
                RaisePropertyChanged(AssociatedProductsPropertyName);
                RaisePropertyChanged(AssociatedProductsResultCountPropertyName);
                this.HaveAssociatedProducts = this.AssociatedProducts.Count > 0;
            }
        }

        /// <summary>
        /// SelectedProducts
        /// The selected associated products
        /// </summary>
        public const string SelectedProductsPropertyName = "SelectedProducts";
        /// <summary>
        /// Stays null until the view assigns a selection. Every command that reads it checks for
        /// null first.
        /// </summary>
        private ObservableCollection<AssociatedProductSummary> selectedProducts;
        public ObservableCollection<AssociatedProductSummary> SelectedProducts
        {
            get
            {
                return selectedProducts;
            }
            set
            {
                if (selectedProducts == value)
                {
                    return;
                }

                selectedProducts = value;
                RaisePropertyChanged(SelectedProductsPropertyName);
                RaisePropertyChanged(AssociatedProductsResultCountPropertyName);
                // A new selection can enable or disable remove, up and down, so all three commands
                // are asked to re-query CanExecute.
                RemoveAssociatedProductsCommand.RaiseCanExecuteChanged();
                MoveAssociatedProductsDownCommand.RaiseCanExecuteChanged();
                MoveAssociatedProductsUpCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// HaveAssociatedProducts
        /// </summary>
        public const string HaveAssociatedProductsPropertyName = "HaveAssociatedProducts";
        private bool haveAssociatedProducts;
        public bool HaveAssociatedProducts
        {
            get
            {
                return haveAssociatedProducts;
            }
            set
            {
                if (haveAssociatedProducts == value)
                {
                    return;
                }

                haveAssociatedProducts = value;
                RaisePropertyChanged(HaveAssociatedProductsPropertyName);
            }
        }

        public const string AssociatedProductsResultCountPropertyName = "AssociatedProductsResultCount";
        public string AssociatedProductsResultCount
        {
            get
            {
                // Passes the total and selected counts to GetResultCount, using 0 for a null
                // collection. For example, 5 products with 2 selected passes (5, 2).
                return this.GetResultCount(AssociatedProducts == null ? 0 : AssociatedProducts.Count, SelectedProducts == null ? 0 : SelectedProducts.Count);
            }
        }

        /// <summary>
        /// Adding or removing items inside a collection does not run the setters that raise this
        /// notification. This method lets outside code refresh the count text after such edits.
        /// </summary>
        public void UpdateAssociatedProductsResultCount()
        {
            RaisePropertyChanged(AssociatedProductsResultCountPropertyName);
        }


        public const string SoftwareLicenseTypePropertyName = "SoftwareLicenseType";
        private int? softwareLicenseType;
        public int? SoftwareLicenseType
        {
            get
            {
                return this.softwareLicenseType;
            }
            set
            {
                if (this.softwareLicenseType == value)
                    return;

                this.softwareLicenseType = value;
                // The type is written straight into the model as soon as it changes. The prices,
                // by contrast, are copied only on save.
                this.LicenseDetails.SoftwareLicense.SoftwareLicenseType = this.softwareLicenseType;
                RaisePropertyChanged(SoftwareLicenseTypePropertyName);
            }
        }

        public const string UnitPriceDisplayPropertyName = "UnitPriceDisplay";
        /// <summary>
        /// Holds the model's integer UnitPrice divided by 100. For example, a stored 1999 is shown
        /// as 19.99.
        /// </summary>
        private double unitPriceDisplay;
        public double UnitPriceDisplay
        {
            get
            {
                return unitPriceDisplay;
            }
            set
            {
                if (unitPriceDisplay.Equals(value))
                    return;

                unitPriceDisplay = value;
                RaisePropertyChanged(UnitPriceDisplayPropertyName);
            }
        }

        public const string CoverageCostDisplayPropertyName = "CoverageCostDisplay";
        private double coverageCostDisplay;
        public double CoverageCostDisplay
        {
            get
            {
                return coverageCostDisplay;
            }
            set
            {
                if (coverageCostDisplay.Equals(value))
                    return;

                coverageCostDisplay = value;
                RaisePropertyChanged(CoverageCostDisplayPropertyName);
            }
        }
        public string ValidationErrorMessage { get; set; }

        /// <summary>
        /// RefreshComputerGroupsCommand
        /// </summary>
        private RelayCommand refreshComputerGroupsCommand;
        public RelayCommand RefreshComputerGroupsCommand
        {
            get
            {
                return refreshComputerGroupsCommand ?? (refreshComputerGroupsCommand = new RelayCommand(GetComputerGroups, false));
            }
        }

        private void GetComputerGroups()
        {
            // Sends only a request on the GetComputerGroups token. Any recipient registered on
            // that token does the actual fetch.
            Messenger.Default.Send("GetComputerGroups", "GetComputerGroups");
        }

        /// <summary>
        /// OnRemoveAssociatedProductsCommand
        /// </summary>
        private RelayCommand removeAssociatedProductsCommand;
        public RelayCommand RemoveAssociatedProductsCommand
        {
            get
            {
                // The command is created on first read and then reused. It is enabled only while
                // at least one product is selected.
                return removeAssociatedProductsCommand ?? (removeAssociatedProductsCommand = new RelayCommand(RemoveContainedProducts,
                    () => { return SelectedProducts != null && SelectedProducts.Count > 0; }, false));
            }
        }

        /// <summary>
        /// Requires a non-null SelectedProducts, as the command's CanExecute guarantees. Each
        /// selected item is removed by equality, and an item no longer in the list is ignored by
        /// Remove. Afterwards the flag and the count text are recomputed.
        /// </summary>
        public void RemoveContainedProducts()
        {
            foreach (AssociatedProductSummary product in SelectedProducts)
            {
                AssociatedProducts.Remove(product);
            }
            HaveAssociatedProducts = AssociatedProducts.Count > 0;
            RaisePropertyChanged(AssociatedProductsResultCountPropertyName);
        }

        #region MoveAssociatedProductsUp Command

        /// <summary>
        /// OnMoveAssociatedProductsUpCommand
        /// </summary>
        RelayCommand moveAssociatedProductsUpCommand;
        public RelayCommand MoveAssociatedProductsUpCommand
        {
            get
            {
                return moveAssociatedProductsUpCommand ?? 
                    (moveAssociatedProductsUpCommand = new RelayCommand(MoveAssociatedProductsUp,
                    () =>
                    {
                        // Enabled only when exactly one product is selected and it is not the
                        // first in the list. The All check therefore runs over a single item.
                        return SelectedProducts != null && SelectedProducts.Count == 1 && SelectedProducts.All(product => product != AssociatedProducts.First());
                    }, false));
            }
        }

        public void MoveAssociatedProductsUp()
        {
            // Moves the neighbour instead of the selected item, so the selected object is never
            // removed from the collection. Trace with [A,B,C] and B selected at index 1: A is
            // removed from index 0 giving [B,C], then A is inserted at index 1 giving [B,A,C].
            int selectedIndex = AssociatedProducts.IndexOf(SelectedProducts.First());
            AssociatedProductSummary product = AssociatedProducts[selectedIndex - 1];
            AssociatedProducts.RemoveAt(selectedIndex - 1);
            AssociatedProducts.Insert(selectedIndex, product);
            // After the move the item may now be first or last, so both move commands re-query
            // CanExecute.
            MoveAssociatedProductsUpCommand.RaiseCanExecuteChanged();
            MoveAssociatedProductsDownCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region MoveAssociatedProductsDown Command

        /// <summary>
        /// OnMoveAssociatedProductsDownCommand
        /// </summary>
        RelayCommand moveAssociatedProductsDownCommand;
        public RelayCommand MoveAssociatedProductsDownCommand
        {
            get
            {
                return moveAssociatedProductsDownCommand ??
                    (moveAssociatedProductsDownCommand = new RelayCommand(MoveAssociatedProductsDown,
                    () =>
                    {
                        // Enabled only when exactly one product is selected and it is not the last
                        // in the list.
                        return SelectedProducts != null && SelectedProducts.Count == 1 && SelectedProducts.All(product => product != AssociatedProducts.Last());
                    }, false));
            }
        }

        public void MoveAssociatedProductsDown()
        {
            int selectedIndex = AssociatedProducts.IndexOf(SelectedProducts.First());
            // Trace with [A,B,C] and B selected at index 1: C is removed from index 2 giving
            // [A,B], then C is inserted at index 1 giving [A,C,B].
            AssociatedProductSummary product = AssociatedProducts[selectedIndex + 1];
            AssociatedProducts.RemoveAt(selectedIndex + 1);
            AssociatedProducts.Insert(selectedIndex, product);
            MoveAssociatedProductsUpCommand.RaiseCanExecuteChanged();
            MoveAssociatedProductsDownCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #endregion

        #region Web service calls

        #region GetLicense

        public void GetLicenseDetail(int licenseId)
        {
            // A new client is resolved for each call and passed as the async state. This lets the
            // callback finish the call on the same instance.
            LicensingService.ILicensingService client = this.unityContainer.Resolve<ILicensingService>();

            client.BeginGetLicense(licenseId, new AsyncCallback(this.GetLicenseDetailCompleted), client);
        }

        /// <summary>
        /// Runs on the service callback thread, not the UI thread.
        /// </summary>
        public void GetLicenseDetailCompleted(IAsyncResult result)
        {
            try
            {
                LicensingService.ILicensingService client = (LicensingService.ILicensingService)result.AsyncState;
                // EndGetLicense rethrows any failure of the call, and the catch block below
                // handles it.
                LicenseDetail license = client.EndGetLicense(result);

                // Assigning LicenseDetails raises property changes for bound controls, so it is
                // marshalled to the UI thread. The completion message is sent after the
                // assignment, so listeners see the loaded data.
                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.LicenseDetails = license;
                    Messenger.Default.Send("GetLicenseDetailCompleted", "GetLicenseDetailCompleted");
                });
            }
            catch (Exception ex)
            {
                // When this call handles the exception as an authentication problem, nothing is
                // logged and no error message is sent.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    this.unityContainer.Resolve<ILogger>().Error("GetLicenseDetailError", ex);
                    // Recipients on the GetLicenseDetailError token receive the exception object
                    // itself.
                    Messenger.Default.Send(ex, "GetLicenseDetailError");
                });
            }
        }

        #endregion

        #region SaveLicenseDetail

        public void SaveLicenseDetail()
        {
            // The dialog is closed by SaveLicenseDetailCompleted on success and on the
            // logged-error path.
            Globals.Instance.ShowProgressDialog(StringResources.SavingLicenseStatus);

            // Transfer the ViewModel data back into the license detail
            CopyViewModelToLicense();

            LicensingService.ILicensingService client = this.unityContainer.Resolve<ILicensingService>();

            // The same LicenseDetails object the view model edits is sent to the service, after
            // the prices and associations have been copied back into it.
            client.BeginSaveLicenseDetail(this.LicenseDetails, new AsyncCallback(this.SaveLicenseDetailCompleted), client);
        }

        public void SaveLicenseDetailCompleted(IAsyncResult result)
        {
            try
            {
                ((LicensingService.ILicensingService)result.AsyncState).EndSaveLicenseDetail(result);

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    Messenger.Default.Send("SaveLicenseDetailCompleted", "SaveLicenseDetailCompleted");
                    // A second message on the GetVendorsUpdated token follows each successful
                    // save.
                    Messenger.Default.Send("GetVendorsUpdated", "GetVendorsUpdated");
                });
            }
            catch (Exception ex)
            {
                // In this case the method returns before reaching the dialog close and error
                // reporting below.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }

                Globals.Instance.InvokeOnUiThread(() =>
                {
                    Globals.Instance.CloseProgressDialog();
                    this.unityContainer.Resolve<ILogger>().Error("SaveLicenseDetailError", ex);
                    Messenger.Default.Send(ex, "SaveLicenseDetailError");
                });
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Copy the internal properties of the LicenseDetail (object model) to this ViewModel.
        /// </summary>
        void CopyLicenseToViewModel()
        {
            // Validate parameters
            if (LicenseDetails == null)
                return;

            // Software settings
            if (LicenseDetails.SoftwareLicense != null)
            {
                // Goes through the SoftwareLicenseType setter, which writes the same value back
                // into the model.
                this.SoftwareLicenseType = LicenseDetails.SoftwareLicense.SoftwareLicenseType;
                // Converts stored hundredths to display units, and a null value shows as 0. For
                // example, UnitPrice 39 in the design-time sample shows as 0.39.
                this.UnitPriceDisplay = LicenseDetails.SoftwareLicense.UnitPrice != null ? (LicenseDetails.SoftwareLicense.UnitPrice.Value / 100.0) : 0.0;
                this.CoverageCostDisplay = LicenseDetails.SoftwareLicense.CoverageCost != null ? (LicenseDetails.SoftwareLicense.CoverageCost.Value / 100.0) : 0.0;
            }

            // Associated products
            this.AssociatedProducts = LicenseDetails.AssociatedProducts;
            // Repeated here because the AssociatedProducts setter returns early when the same
            // collection instance is assigned again. That would otherwise leave the flag and the
            // count text unchanged for the newly loaded license.
            this.HaveAssociatedProducts = this.AssociatedProducts.Count > 0;
            RaisePropertyChanged(AssociatedProductsResultCountPropertyName);
        }

        /// <summary>
        /// Copy the internal properties of this ViewModel back into the LicenseDetail (object model).
        /// </summary>
        void CopyViewModelToLicense()
        {
            // Software settings
            LicenseDetails.SoftwareLicense.SoftwareLicenseType = this.SoftwareLicenseType;
            // Converts display units back to hundredths. The int cast drops any fraction of a
            // hundredth, so 12.5 becomes 1250 and 12.345 becomes 1234.
            LicenseDetails.SoftwareLicense.UnitPrice = (int)(this.UnitPriceDisplay * 100);
            LicenseDetails.SoftwareLicense.CoverageCost = (int)(this.CoverageCostDisplay * 100);

            // A computer group id of 0 is sent to the service as -1.
            if (LicenseDetails.SoftwareLicense.ComputerGroup_Idn == 0)
            {
                LicenseDetails.SoftwareLicense.ComputerGroup_Idn = -1;
            }

            // Associated products
            LicenseDetails.AssociatedProducts = this.AssociatedProducts;
            // The first two products in list order become the primary and secondary associations,
            // so moving products up or down changes which ones these are. Further products travel
            // only in the AssociatedProducts collection.
            if (AssociatedProducts != null && AssociatedProducts.Count > 0)
            {
                LicenseDetails.SoftwareLicense.PriProdAssociation = AssociatedProducts[0].ProductId;
                LicenseDetails.SoftwareLicense.PriProdAssoName = Utils.GetProductNameVersion(AssociatedProducts[0].Name, AssociatedProducts[0].Version);
                // The secondary fields are written only when a second product exists. With exactly
                // one product they keep whatever values they already held.
                if (AssociatedProducts.Count > 1)
                {
                    LicenseDetails.SoftwareLicense.SecProdAssociation = AssociatedProducts[1].ProductId;
                    LicenseDetails.SoftwareLicense.SecProdAssoName = Utils.GetProductNameVersion(AssociatedProducts[1].Name, AssociatedProducts[1].Version);
                }
            }
            else
            {
                // With no associated products, all four association fields are cleared.
                LicenseDetails.SoftwareLicense.PriProdAssociation = null;
                LicenseDetails.SoftwareLicense.PriProdAssoName = null;
                LicenseDetails.SoftwareLicense.SecProdAssociation = null;
                LicenseDetails.SoftwareLicense.SecProdAssoName = null;
            }
        }
    }
}
