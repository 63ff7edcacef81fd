/*
 * Code-behind for a WPF panel that shows one group's allocation figures: the group name,
 * allocations, installed count, number of licenses and chargeback amount. Each figure is
 * registered as a dependency property and given a CLR wrapper, so markup and bindings can set it.
 * The constructor builds the visual tree, then lifts the upper limit of the allocation amount
 * input to int.MaxValue.
 */
using System.Windows;
using Microsoft.Practices.Unity;

namespace SAM.Client.UI.Controls
{
    public partial class AllocationPanel
    {
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register("GroupName", typeof(string), typeof(AllocationPanel), new PropertyMetadata(null));

        /// <summary>
        /// Allocations and ChargebackAmount are nullable with a null default, which keeps "not set"
        /// apart from zero; Installed and NumberOfLicenses default to 0.
        /// </summary>
        public static readonly DependencyProperty AllocationsProperty =
            DependencyProperty.Register("Allocations", typeof(int?), typeof(AllocationPanel), new PropertyMetadata(null));

        public static readonly DependencyProperty InstalledProperty =
            DependencyProperty.Register("Installed", typeof(int), typeof(AllocationPanel), new PropertyMetadata(0));

        public static readonly DependencyProperty NumberOfLicensesProperty =
            DependencyProperty.Register("NumberOfLicenses", typeof(int), typeof(AllocationPanel), new PropertyMetadata(0));

        public static readonly DependencyProperty ChargebackAmountProperty =
            DependencyProperty.Register("ChargebackAmount", typeof(int?), typeof(AllocationPanel), new PropertyMetadata(null));

        public AllocationPanel()
        {
            // Must come first, because tbAllocationAmount is only assigned during
            // InitializeComponent and would still be null before it.
            this.InitializeComponent();
            
            this.tbAllocationAmount.Maximum = int.MaxValue;
        }

        /// <summary>
        /// A plain auto-property, not a dependency property, so it cannot be a binding target and
        /// raises no change notification.
        /// </summary>
        public IUnityContainer UnityContainer { get; set; }

        public string GroupName
        {
            // Bindings write through SetValue on the registered property and skip these wrappers,
            // so logic added here would not run for bound updates.
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public int? Allocations
        {
            get { return (int?)GetValue(AllocationsProperty); }
            set { SetValue(AllocationsProperty, value); }
        }

        public int Installed
        {
            get { return (int)GetValue(InstalledProperty); }
            set { SetValue(InstalledProperty, value); }
        }

        public int NumberOfLicenses
        {
            get { return (int)GetValue(NumberOfLicensesProperty); }
            set { SetValue(NumberOfLicensesProperty, value); }
        }

        public int? ChargebackAmount
        {
            get { return (int?)GetValue(ChargebackAmountProperty); }
            set { SetValue(ChargebackAmountProperty, value); }
        }
    }
}
