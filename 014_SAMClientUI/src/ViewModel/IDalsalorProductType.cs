namespace SAM.Client.UI.ViewModel {
    
    
    /// <summary>
    /// DalsalorProduct is nullable, so a value of null must be handled on its own.
    /// </summary>
    public interface IDalsalorProductType {
        int? DalsalorProduct { get; set; }

        int DADefined { get; set; }
    }
}
