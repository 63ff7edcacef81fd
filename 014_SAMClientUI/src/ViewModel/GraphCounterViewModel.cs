/*
 * Holds one graph counter, the brush for its graph background and a product summary detail for a
 * WPF view. It raises PropertyChanged whenever any of the three is replaced with a different
 * value, so bound controls refresh. Each setter first compares against the current value, so
 * assigning an equal value raises nothing.
 */
using System.ComponentModel;
using System.Windows.Media;
using SAM.Client.UI.InventoryService;

namespace SAM.Client.UI.ViewModel {
    public class GraphCounterViewModel : INotifyPropertyChanged {
        /// <summary>
        /// The event carries this string, so it must stay equal to the property's name or bindings
        /// on that property will not refresh.
        /// </summary>
        public const string GraphCounterPropertyName = "GraphCounter";

        private GraphCounter graphCounter;
        public GraphCounter GraphCounter {
            get { return graphCounter; }

            set {
                if (GraphCounter == value) return;

                graphCounter = value;
                RaisePropertyChanged(GraphCounterPropertyName);
            }
        }
        public const string GraphBackgroundBrushPropertyName = "GraphBackgroundBrush";

        private Brush graphBackgroundBrush;
        public Brush GraphBackgroundBrush {
            get { return graphBackgroundBrush; }

            set {
                if (GraphBackgroundBrush == value) return;

                graphBackgroundBrush = value;
                RaisePropertyChanged(GraphBackgroundBrushPropertyName);
            }
        }
        public const string ProductSummaryDetailPropertyName = "ProductSummaryDetail";

        private ProductSummaryDetail productSummaryDetail;
        public ProductSummaryDetail ProductSummaryDetail {
            get { return productSummaryDetail; }

            set {
                if (productSummaryDetail == value) return;

                productSummaryDetail = value;
                RaisePropertyChanged(ProductSummaryDetailPropertyName);
            }
        }

        public GraphCounterViewModel() { }

        /// <summary>
        /// Assigns through the setters, but no handler can be attached yet, so no event is raised
        /// here.
        /// </summary>
        public GraphCounterViewModel(GraphCounter graphCounter, Brush graphBackgroundBrush, ProductSummaryDetail summaryDetail) {
            GraphCounter = graphCounter;
            GraphBackgroundBrush = graphBackgroundBrush;
            ProductSummaryDetail = summaryDetail;
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends this instance as sender with the given name; with no handlers attached the event
        /// is null and the call does nothing.
        /// </summary>
        private void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null) 
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
