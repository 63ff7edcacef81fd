namespace SAM.Client.UI.AdministrationService {
    
    /// <summary>
    /// Versions sort in logical order, numbers by their value, as the other version columns do.
    /// </summary>
    public partial class FileInfo {
        
        private SAM.Client.UI.ViewModel.SortableNumberLetterString sortableVersion;
        
        public SAM.Client.UI.ViewModel.SortableNumberLetterString SortableVersion {
            get {
                return this.sortableVersion ?? (this.sortableVersion = new SAM.Client.UI.ViewModel.SortableNumberLetterString(this.Version));
            }
        }
    }
}
