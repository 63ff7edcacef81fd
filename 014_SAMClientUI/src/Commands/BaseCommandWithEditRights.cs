/*
 * Base class for commands that need the user's edit right. CanExecute combines
 * Globals.Instance.HasEditRight with the subclass's OnCanExecute, and Execute forwards to
 * OnExecute. A messenger registration made in the constructor re-raises CanExecuteChanged when
 * edit rights are updated. An ICommand passed as the parameter is kept as a follow-up, which
 * subclasses run through ExecuteRunAfterCommand once their work succeeds.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Common;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Commands
{
    public class BaseCommandWithEditRights : ICommand
    {
        #region events
        public event EventHandler CanExecuteChanged;

        #endregion

        #region Protected Variables
        protected ICommand RunAfterCommand;

        #endregion

        #region Private Variables
        private IUnityContainer unityContainer;
        #endregion
        #region Constructor
        public BaseCommandWithEditRights()
        {
            // Every instance registers for the bool message under the HasEditRightUpdated token.
            // The value itself is ignored, and Cleanup removes this registration.
            Messenger.Default.Register<bool>(this, Constants.HasEditRightUpdated, OnEditRightsLoaded);
        }
        #endregion

        #region Methods
        protected virtual void Cleanup()
        {
            Messenger.Default.Unregister<bool>(this, OnEditRightsLoaded);
        }
        #endregion

        #region Properties

        /// <summary>
        /// UnityContainer
        /// </summary>
        public IUnityContainer UnityContainer
        {
            // Falls back to the locator's shared container on first access unless a container was
            // set.
            get { return unityContainer ?? (unityContainer = ViewModelLocator.Container);}
            set { unityContainer = value; }
        }
        #endregion

        public void OnEditRightsLoaded(bool ignore)
        {
            RaiseCanExecuteChanged(); 
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }

        public void ExecuteRunAfterCommand()
        {
            // The follow-up is run with a null parameter, and only when it accepts that parameter.
            if (RunAfterCommand != null && RunAfterCommand.CanExecute(null))
            {
                RunAfterCommand.Execute(null);
            }
        }

        public bool CanExecute(object parameter)
        {
            // The && short-circuits, so without the edit right the subclass check never runs.
            return Globals.Instance.HasEditRight && OnCanExecute(parameter);
        }

        public virtual bool OnCanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (parameter is ICommand)
            {
                // A parameter that is not a command leaves any follow-up stored by an earlier
                // execution in place.
                RunAfterCommand = parameter as ICommand;
            }
            OnExecute(parameter);
        }

        public virtual void OnExecute(object parameter)
        {

        }
    }
}
