using System.Reflection;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using Xunit;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// The licence reclamation defaults page reads its settings from the fields it saves them to (its
    /// service calls answer through the WPF dispatcher, which does not run here).
    /// </summary>
    public class LicenseReclamationDefaultsTests
    {
        [Fact]
        public void TheEnabledFlagIsReadFromTheFieldItIsSavedTo()
        {
            var model = new LicenseReclamationDefaultsViewModel { EmailInformation = new EmailInformationViewModel() };
            var loadFrom = typeof(LicenseReclamationDefaultsViewModel).GetMethod("LoadFrom", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SLM_ProductReclamation) }, null);

            loadFrom.Invoke(model, new object[] { new SLM_ProductReclamation { IsEnabled = true, IsLimitProductReclamationEnabled = false } });
            Assert.True(model.IsEnabled);
            loadFrom.Invoke(model, new object[] { new SLM_ProductReclamation { IsEnabled = false, IsLimitProductReclamationEnabled = true } });
            Assert.False(model.IsEnabled);
        }
    }
}
