using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using Xunit;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// The page menus reach the view models' commands (the views' XAML as the program ships it; WPF does
    /// not run here): every item has a header from StringResources and a command binding, and each command
    /// that only these menus offer is bound by exactly one item.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The views' XAML is read as plain XML from the Views folder in the test output. Each
        /// RadMenuItem in the Telerik namespace is reduced to the resource name in its Header and
        /// the property named in its Command binding.
        /// </summary>
        [Fact]
        public void EachCommandOnlyAMenuOffersIsBoundByOneMenuItemWithAHeader()
        {
            // Each page pairs a XAML file with the commands that must be bound by exactly one of
            // its menu items; nameof keeps these names in step with the view model properties.
            var pages = new[]
            {
                Tuple.Create("InstalledView.xaml", new[]
                {
                    nameof(InstalledViewModel.AddCustomProductCommand), nameof(InstalledViewModel.AddWebProductCommand),
                    nameof(InstalledViewModel.AddProductGroupCommand), nameof(InstalledViewModel.AddToNewProductGroupCommand),
                    nameof(InstalledViewModel.AddProductLicenseCommand), nameof(InstalledViewModel.MoveToMonitoredCommand),
                    nameof(InstalledViewModel.MoveToDiscoveredCommand), nameof(InstalledViewModel.MoveToIgnoredCommand),
                    nameof(InstalledViewModel.ResetProductUsageCommand), nameof(InstalledViewModel.InstalledUngroupCommand),
                    nameof(InstalledViewModel.ViewLicensesCommand), nameof(InstalledViewModel.ProductDetailsCommand),
                }),
                Tuple.Create("LicensesView.xaml", new[] { nameof(LicensesViewModel.AddLicenseCommand), nameof(LicensesViewModel.ImportCommand) }),
                Tuple.Create("ComputerGroupsView.xaml", new[] { nameof(ComputerGroupsViewModel.AddComputerGroupCommand) }),
                Tuple.Create("AllocationsView.xaml", new[] { nameof(AllocationsViewModel.EditAllocationCommand) }),
            };
            foreach (var page in pages)
            {
                // A Header or Command that does not match its pattern exactly gives an empty
                // group, and a missing attribute is matched as an empty string, so both cases fail
                // the checks below and do not throw here.
                var items = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Views", page.Item1))
                    .Descendants(XName.Get("RadMenuItem", "http://schemas.telerik.com/2008/xaml/presentation"))
                    .Select(item => new
                    {
                        Header = Regex.Match((string)item.Attribute("Header") ?? "", @"^\{x:Static res:StringResources\.(\w+)\}$").Groups[1].Value,
                        Command = Regex.Match((string)item.Attribute("Command") ?? "", @"^\{Binding (\w+)\}$").Groups[1].Value,
                    }).ToList();

                // An empty header name makes GetProperty return null, so the value is null and the
                // item fails with the page and header in the message.
                Assert.All(items, item => Assert.False(string.IsNullOrEmpty((string)typeof(StringResources).GetProperty(item.Header)?.GetValue(null)), page.Item1 + ": " + item.Header));
                Assert.All(items, item => Assert.NotEmpty(item.Command));
                // Assert.Single fails if a command is bound by no item or by two or more, for
                // example a copied menu item.
                foreach (var command in page.Item2)
                    Assert.Single(items, item => item.Command == command);
            }
        }
    }
}
