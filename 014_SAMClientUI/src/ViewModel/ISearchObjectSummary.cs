/*
 * One search result row: four display columns with the last two get-only, plus an object name and
 * integer id.
 */
namespace SAM.Client.UI.ViewModel {
    
    
    public interface ISearchObjectSummary {
        string ColumnOne { get; set; }

        string ColumnTwo { get; set; }

        string ColumnThree { get; }

        string ColumnFour { get; }

        string ObjectName { get; set; }

        int ObjectIdn { get; set; }
    }
}
