using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Utility
{
    /// <summary>
    /// Helpers shared by the views and view models.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// "Name Version", or the name alone when there is no version.
        /// </summary>
        public static string GetProductNameVersion(string name, string version)
        {
            return string.IsNullOrEmpty(version) ? name : string.Format("{0} {1}", name, version);
        }

        public static string GetProductNameVersion(this ProductSummary source)
        {
            return GetProductNameVersion(source.ProductName, source.ProductVersion);
        }

        public static string GetProductNameVersion(this ProductSummaryDetail source)
        {
            return GetProductNameVersion(source.ProductName, source.ProductVersion);
        }

        public static string GetProductNameVersion(this UnlicensedProductSummary source)
        {
            return GetProductNameVersion(source.ProductName, source.ProductVersion);
        }

        /// <summary>
        /// Writes a text box's text to its bound source at once (the binding would wait for focus
        /// to leave the box).
        /// </summary>
        public static void UpdateTextBinding(this TextBox textBox)
        {
            var binding = textBox.GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }
        }

        /// <summary>
        /// The letter or digit a key types, for type-ahead search; null for any other key.
        /// </summary>
        public static string PressedKey(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
                return ((char)('a' + (key - Key.A))).ToString();
            if (key >= Key.D0 && key <= Key.D9)
                return ((char)('0' + (key - Key.D0))).ToString();
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
                return ((char)('0' + (key - Key.NumPad0))).ToString();
            return null;
        }

        /// <summary>
        /// A copy made through the data contract serializer, so nothing is shared with the source.
        /// </summary>
        public static T DeepClone<T>(T source)
        {
            return DeepClone<T>((object)source);
        }

        /// <summary>
        /// A copy of the source as T, which may be another service's proxy of the same data
        /// contract (the same contract name and namespace), such as the administration and the
        /// inventory ProductSummary.
        /// </summary>
        public static T DeepClone<T>(object source)
        {
            if (source == null)
                return default(T);
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(source.GetType()).WriteObject(stream, source);
                stream.Position = 0;
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// A chart axis step for values up to max: 1, 2 or 5 times a power of ten, giving at most
        /// five steps (at least 1).
        /// </summary>
        public static double ComputeInterval(this double max)
        {
            if (max <= 5)
                return 1;
            double raw = max / 5;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (var factor in new[] { 1.0, 2.0, 5.0 })
            {
                if (factor * magnitude >= raw)
                    return factor * magnitude;
            }
            return 10 * magnitude;
        }

        /// <summary>
        /// An inventory filter with every part present and empty: all statuses shown, no
        /// manufacturer, product or group chosen, no search text.
        /// </summary>
        public static InventoryFilter InitInventoryFilter()
        {
            return new InventoryFilter
            {
                ComputerGroupFilter = new ComputerGroupFilter { ComputerGroupIds = new ObservableCollection<int>() },
                ManufacturerFilter = new ManufacturerFilter { ManufacturerIds = new ObservableCollection<int>(), ManufacturerNames = new ObservableCollection<string>() },
                ProductFilter = new ProductFilter { ProductIds = new ObservableCollection<int>(), ProductNames = new ObservableCollection<string>() },
                ProductStatusFilter = new ProductStatusFilter { ShowMonitored = true, ShowDiscovered = true, ShowIgnored = true },
                TextFilter = string.Empty
            };
        }

        /// <summary>
        /// Fills a combo box with the summaries and selects the one whose Idn is selectedIdn.
        /// </summary>
        public static void AddDisplaySummariesToTelerikComboBox(RadComboBox comboBox, IEnumerable<AutoCompleteDisplaySummary> displaySummaries, int? selectedIdn)
        {
            var items = displaySummaries.ToList();
            comboBox.DisplayMemberPath = "DisplayName";
            comboBox.ItemsSource = items;
            comboBox.SelectedItem = items.FirstOrDefault(item => item.Idn == selectedIdn);
        }

        /// <summary>
        /// Asks the main window to show the page of the given wrapper type (its full name).
        /// </summary>
        public static void SwitchPage(string wrapperTypeName)
        {
            Messenger.Default.Send(wrapperTypeName, "TabSwitch");
        }

        public static void LaunchReport(string json, object reportType)
        {
            ViewModelBaseExtensions.LaunchReport(null, json, reportType);
        }

        /// <summary>
        /// The host name, with its port when one is given, of an address with or without its
        /// scheme ("www.example.com/a" gives "www.example.com"). Throws UriFormatException for text
        /// that is no address.
        /// </summary>
        public static string GetDomainNameAndPort(string address)
        {
            var uri = new Uri(address.Contains("://") ? address : "http://" + address);
            return uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
        }
    }
}
