namespace SAM.Client.UI.ViewModel {
    using System.ComponentModel;
    
    /// <summary>
    /// Base for all view models
    /// </summary>
    public interface IViewModelBase : INotifyPropertyChanged {

        /// <summary>
        /// Lets a view model skip service calls when the designer builds it.
        /// </summary>
        bool IsInDesignMode { get; }

        /// <summary>
        /// Called when the screen closes, so handlers and resources can be released.
        /// </summary>
        void Cleanup();
    }
}
