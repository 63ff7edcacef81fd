using System.Linq;
using SAM.Client.UI.Attributes;
using SAM.Client.UI.Controls;
using SAM.Client.UI.ViewModel;
using Xunit;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// The filter panels show a view model's filters in the Order of their attributes, whatever the
    /// order the properties are declared in (the controls themselves are WPF and do not run here).
    /// </summary>
    public class ControlFactoryTests
    {
        [Fact]
        public void FiltersComeInTheOrderOfTheirAttributesAndOnlyForAttributedProperties()
        {
            var filters = ControlFactory.FilterProperties(new ProductStatusFilterViewModel()).ToList();

            Assert.Equal(new[] { "ShowMonitored", "ShowDiscovered", "ShowIgnored" }, filters.Select(f => f.Key.Name));
            Assert.All(filters, f => Assert.IsType<CheckBoxFilterControlAttribute>(f.Value));
            Assert.Empty(ControlFactory.FilterProperties(null));
            Assert.Empty(ControlFactory.FilterProperties(new object()));
        }

        [Fact]
        public void ThePickerFiltersAskForTheSelectorControlWithWhatTheyPick()
        {
            var product = ControlFactory.FilterProperties(new ProductFilterViewModel()).Single();
            var manufacturer = ControlFactory.FilterProperties(new ManufacturerFilterViewModel()).Single();

            Assert.Equal("SelectorCheckBoxFilter", product.Value.FilterControlType.Name);
            Assert.True(((SelectorCheckBoxFilterControlAttribute)product.Value).ShowProducts);
            Assert.False(((SelectorCheckBoxFilterControlAttribute)manufacturer.Value).ShowProducts);
        }
    }
}
