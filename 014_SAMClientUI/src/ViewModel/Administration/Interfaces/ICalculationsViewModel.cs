/*
 * Exposes two settable flags, one for calculating and one for resetting, plus a PropertyChanged
 * event that bindings can observe.
 */
namespace SAM.Client.UI.ViewModel.Administration.Interfaces {
    
    
    public interface ICalculationsViewModel {
        bool ProductUsageAndComplianceIsOkToCalculate { get; set; }

        bool ProductUsageIsOkToReset { get; set; }

        event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
