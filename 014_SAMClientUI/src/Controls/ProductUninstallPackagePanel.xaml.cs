/*
 * A panel that holds a product and its chosen uninstall package, and exposes each value as a
 * property with change notification. The selection command is created lazily from the Unity
 * container. When the command reports a new selection, the panel copies the package name and id,
 * revalidates, and raises OnUninstallPackageChanged. Callers can also call Validate themselves,
 * and it marks an empty package text box as an error.
 */
using System.ComponentModel;
using CyviVia.ManagementSuite.Controls.Extensions;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Commands;
using CyviVia.ManagementSuite.Controls;
using System;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Controls
{
    public partial class ProductUninstallPackagePanel : INotifyPropertyChanged
    {
        private string productName;

        private int productIdn;

        private string uninstallPackageName;

        private int uninstallPackageIdn;

        public event EventHandler OnUninstallPackageChanged;

        public static string ProductNamePropertyName = "ProductName";
        public static string ProductIdnPropertyName = "ProductIdn";
        public static string UninstallPackageNamePropertyName = "UninstallPackageName";
        public static string UninstallPackageIdnPropertyName = "UninstallPackageIdn";

        #region constructors

        public ProductUninstallPackagePanel()
        {
            InitializeComponent();
            DataContext = this;
        }

        #endregion constructors

        #region public properties

        /// <summary>
        /// Must be set before SelectUninstallPackageCommand is first read, because the command
        /// captures the container when it is created.
        /// </summary>
        public IUnityContainer UnityContainer { get; set; }

        public string ProductName
        {
            get { return productName; }
            set
            {
                if (productName == value)
                {
                    return;
                }

                productName = value;
                RaisePropertyChanged(ProductNamePropertyName);
            }
        }

        public int ProductIdn
        {
            get { return productIdn; }
            set
            {
                if (productIdn == value)
                {
                    return;
                }

                productIdn = value;
                RaisePropertyChanged(ProductIdnPropertyName);
            }
        }

        public string UninstallPackageName
        {
            get { return uninstallPackageName; }
            set
            {
                if (uninstallPackageName == value)
                {
                    return;
                }

                uninstallPackageName = value;
                RaisePropertyChanged(UninstallPackageNamePropertyName);
                
            }
        }

        public int UninstallPackageIdn
        {
            get { return uninstallPackageIdn; }
            set
            {
                if (uninstallPackageIdn == value)
                {
                    return;
                }

                uninstallPackageIdn = value;
                RaisePropertyChanged(UninstallPackageIdnPropertyName);
                
            }
        }

        SelectUninstallPackageCommand selectUninstallPackageCommand;
        public SelectUninstallPackageCommand SelectUninstallPackageCommand
        { 
            // Built on first read, with its selection handler attached once. Later changes to
            // UnityContainer do not reach the command.
            get
            {
                if (selectUninstallPackageCommand == null)
                {
                    selectUninstallPackageCommand = new SelectUninstallPackageCommand()
                    {
                        UnityContainer = UnityContainer
                    };
                    selectUninstallPackageCommand.OnSelectedObjectChanged += UninstallPackageChanged;
                }
                return selectUninstallPackageCommand;
            }
        }
        #endregion public properties

        #region event handlers

        /// <summary>
        /// Copies the selection before validating, and raises OnUninstallPackageChanged whether or
        /// not validation passes.
        /// </summary>
        private void UninstallPackageChanged(object sender, EventArgs e)
        {

            
            UninstallPackageName = SelectUninstallPackageCommand.SelectedObjectName;
            UninstallPackageIdn = SelectUninstallPackageCommand.SelectedObjectIdn;
            Validate();
            

            if (OnUninstallPackageChanged != null)
            {
                OnUninstallPackageChanged(this, new EventArgs());
            }
        }

        #endregion event handlers

        #region public methods

        /// <summary>
        /// Clears any earlier error first, so a value that is now valid removes a stale message. It
        /// checks the text box's text rather than UninstallPackageName, and returns false only when
        /// that text is null or empty.
        /// </summary>
        public bool Validate() 
        {
            tbUninstallPackageName.ClearValidationError();
            bool validated = true;
            if (string.IsNullOrEmpty(tbUninstallPackageName.Text)) 
            {
                tbUninstallPackageName.SetValidation(StringResources.UninstallPackageRequiredError);
                tbUninstallPackageName.RaiseValidationError();
                validated = false;
            }
            return validated;
        }
        #endregion public methods

        #region property changed

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion property changed
    }
}
