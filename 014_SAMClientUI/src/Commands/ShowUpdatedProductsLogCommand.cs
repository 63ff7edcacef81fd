/*
 * Shows the product group panel manager resolved from the Unity container. If it closes with a
 * true DialogResult, an optional follow-up command passed as the Execute parameter is run. The
 * command is always enabled, and the container falls back lazily to ViewModelLocator.Container
 * when none was set.
 */
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;
using System.Windows.Input;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.Commands
{
    public class ShowUpdatedProductsLogCommand : ICommand
    {
        private IProductGroupPanelManager dialog;
        /// <summary>
        /// Kept between Execute and the close callback. It is replaced only when Execute receives
        /// an ICommand, so a command passed earlier can run again after a later execution without
        /// one.
        /// </summary>
        private ICommand runAfterCommand;

        /// <summary>
        /// Act as a reference to the main unity container.
        /// </summary>
        private IUnityContainer unityContainer;

        public ShowUpdatedProductsLogCommand()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the main unity container
        /// </summary>
        public IUnityContainer UnityContainer
        {
            // The locator's container is read once, on first access, and kept.
            get { return this.unityContainer ?? (this.unityContainer = ViewModelLocator.Container); }
            set { this.unityContainer = value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (parameter is ICommand)
            {
                runAfterCommand = parameter as ICommand;
            }

            dialog = UnityContainer.Resolve<IProductGroupPanelManager>();
            // Assigned rather than added with +=, so it replaces any handler set earlier on the
            // same instance.
            dialog.ClosedHandler = ProductGroupPanelManagerClosed;

            dialog.ShowDialog();
        }

        public void ProductGroupPanelManagerClosed(object sender, EventArgs e)
        {
            if (dialog.DialogResult == true &&
                runAfterCommand != null && runAfterCommand.CanExecute(null))
            {
                // The follow-up runs with a null parameter, just as its CanExecute is checked with
                // null.
                runAfterCommand.Execute(null);
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
