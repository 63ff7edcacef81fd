/*
 * Describes a generic object search. It has four columns, each with a settable header name and a
 * visibility flag. The rows are ISearchObjectSummary items with one selected row, and GetObjects
 * takes a filter string. The outcome is reported through completed and error events and shown
 * through a results flag and a message.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.EventHandlers;
    using System;
    using System.Collections.ObjectModel;
    
    
    public interface ISearchObjectViewModel {
        
        event EventHandler OnGetObjectsCompleted;
        
        event ExceptionEventHandler OnGetObjectsError;

        string ColumnOneName { get; set; }

        string ColumnTwoName { get; set; }

        string ColumnThreeName { get; set; }

        string ColumnFourName { get; set; }

        bool ColumnOneVisible { get; set; }

        bool ColumnTwoVisible { get; set; }

        bool ColumnThreeVisible { get; set; }

        bool ColumnFourVisible { get; set; }

        bool IsInDesignMode { get; }

        ISearchObjectSummary SelectedObject { get; set; }

        ObservableCollection<ISearchObjectSummary> SearchResultObjects { get; set; }

        bool HaveResults { get; set; }
        
        string SearchResultsMessage { get; set; }
        
        /// <summary>
        /// Get-only and typed as a string, so callers read the count as display text and cannot set
        /// it.
        /// </summary>
        string ResultCount { get; }

        void GetObjects(string filter);
    }
}
