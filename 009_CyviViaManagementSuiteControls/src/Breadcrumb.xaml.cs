using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

/// <summary>Utility class for Breadcrumbs</summary>
namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// Constructor to create Breadcrumb controls
    /// </summary>
    public partial class Breadcrumb : LDUserControl
    {
        /// <summary>
        /// Constructor to create Breadcrumb controls
        /// </summary>
        public Breadcrumb()
        {
            this.InitializeComponent();
            // Text and visibility are applied on Loaded because the XAML-named parts may not have
            // their final property values until then; setting BreadCrumbText after load does not
            // refresh the displayed text.
            this.Loaded += new RoutedEventHandler(this.BreadcrumbLoaded);
        }

        /// <summary>
        /// Loaded event handler
        /// </summary>
        /// <param name="sender">The Source of the event object</param>
        /// <param name="e">RoutedEvent arguments</param>
        private void BreadcrumbLoaded(object sender, RoutedEventArgs e)
        {
            // Both the link and the plain text get the same caption so switching LastBreadCrumb
            // later only has to toggle visibility.
            tbBreadcrumb.Text = BreadCrumbText;
            hlBreadcrumb.Content = BreadCrumbText;
            SetVisibility();
        }

        /// <summary>
        /// This will set the BreadCrumbText
        /// <value>BreadCrumbText property gets/sets the value of the hyperlink text.</value>
        /// </summary>
        public string BreadCrumbText
        {
            get
            {
                // BreadCrumbText has no default value, so reading it before it is set returns
                // null.
                return this.GetValue(BreadCrumbTextProperty) as string;
            }
            set
            {
                this.SetValue(BreadCrumbTextProperty, value);
            }
        }

        /// <summary>
        /// dependency object
        /// </summary>
        public static readonly DependencyProperty BreadCrumbTextProperty = DependencyProperty.Register("BreadCrumbText", typeof(string), typeof(Breadcrumb), null);

        /// <summary>
        /// This will determine if the breadcrumb is the last in the path.
        /// <value>LastBreadCrumb property gets/sets the boolean based on if the crumb is the last.</value>
        /// </summary>
        public bool LastBreadCrumb
        {
            get
            {
                // The property is registered without metadata, so an unset value reads as false
                // and the crumb shows as a link with an arrow.
                return System.Convert.ToBoolean(this.GetValue(LastBreadCrumbProperty));
            }
            set
            {
                this.SetValue(LastBreadCrumbProperty, value);
                // Visibility is recomputed immediately so a crumb that becomes last after load
                // switches to plain text without waiting for Loaded.
                SetVisibility();
            }
        }

        /// <summary>
        /// This will determine if the breadcrumb is the last in the path.
        /// Visibility of the breadcrumb is driven by this property
        /// </summary>
        public void SetVisibility()
        {
            // Last crumb shows plain text with no arrow; every other crumb shows a clickable link
            // followed by the arrow.
            if (LastBreadCrumb == true)
            {
                TextBlockVisible = Visibility.Visible;
                HyperlinkVisible = Visibility.Collapsed;
                ArrowVisible = Visibility.Collapsed;
            }
            else
            {
                TextBlockVisible = Visibility.Collapsed;
                HyperlinkVisible = Visibility.Visible;
                ArrowVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// dependency object
        /// </summary>
        public static readonly DependencyProperty LastBreadCrumbProperty = DependencyProperty.Register("LastBreadCrumb", typeof(bool), typeof(Breadcrumb), null);

        /// <summary>
        /// This will determine if the breadcrumb will have a hyperlink.
        /// <value>HyperlinkVisibleProperty property gets/sets the visibility of the hyperlink</value>
        /// </summary>
        public Visibility HyperlinkVisible
        {
            get
            {
                return (Visibility)(this.GetValue(HyperlinkVisibleProperty));
            }
            set
            {
                this.SetValue(HyperlinkVisibleProperty, value);
                // The dependency property value is pushed to the hyperlink element by hand, since
                // nothing in the XAML binds to it.
                HLBreadcrumbVisible = HyperlinkVisible;
            }
        }

        /// <summary>
        /// dependency object
        /// </summary>
        public static readonly DependencyProperty HyperlinkVisibleProperty = DependencyProperty.Register("HyperlinkVisible", typeof(Visibility), typeof(Breadcrumb), null);

        /// <summary>
        /// This will determine if the breadcrumb will have a hyperlink.
        /// <value>TextBlockVisibleProperty property gets/sets the visibility of the TextBlock</value>
        /// </summary>
        public Visibility TextBlockVisible
        {
            get
            {
                return (Visibility)(this.GetValue(TextBlockVisibleProperty));
            }
            set
            {
                this.SetValue(TextBlockVisibleProperty, value);
                // The TextBlock visibility is also copied by hand; setting the dependency property
                // through a binding or style bypasses this setter and leaves the TextBlock
                // unchanged.
                tbBreadcrumb.Visibility = TextBlockVisible;
            }
        }

        /// <summary>
        /// dependency object
        /// </summary>
        public static readonly DependencyProperty TextBlockVisibleProperty = DependencyProperty.Register("TextBlockVisible", typeof(Visibility), typeof(Breadcrumb), null);

        /// <summary>
        /// This will determine if the breadcrumb arrow will be visible
        /// <value>ArrowVisible property gets/sets the visibility of the BreadCrumb's arrow</value>
        /// </summary>
        public Visibility ArrowVisible
        {
            get
            {
                // ArrowVisible and HLBreadcrumbVisible read and write the element directly and are
                // not dependency properties, so they cannot be bound.
                return tbArrow.Visibility;
            }
            set
            {
                tbArrow.Visibility = value;
            }
        }

        /// <summary>
        /// This will determine if the breadcrumb arrow will be visible
        /// <value>HLBreadcrumbVisible property gets/sets the visibility of the Hyperlink</value>
        /// </summary>
        public Visibility HLBreadcrumbVisible
        {
            get
            {
                return hlBreadcrumb.Visibility;
            }
            set
            {
                hlBreadcrumb.Visibility = value;
            }
        }

        /// <summary>
        /// dependency object
        /// </summary>
        public static readonly DependencyProperty BreadCrumbObjectProperty = DependencyProperty.Register("BreadCrumbObject", typeof(object), typeof(Breadcrumb), null);

        /// <summary>
        /// This will set the BreadCrumbObject which the Clicked event will use as a parameter.
        /// <value>BreadCrumbObject property gets/sets the object which will be sent when the breadcrumbs clicked event is fired</value>
        /// </summary>
        public object BreadCrumbObject
        {
            get
            {
                return this.GetValue(BreadCrumbObjectProperty);
            }
            set
            {
                this.SetValue(BreadCrumbObjectProperty, value);
            }
        }

        /// <summary>
        /// Event handler for the hyperlink Click event
        /// <value>Breadcrumb.BreadCrumbObject is returned when this event fires</value>
        /// </summary>
        /// <param name="sender">The Source of the Click event object</param>
        /// <param name="e">Routedevent args</param>
        private void BreadcrumbClick(object sender, RoutedEventArgs e)
        {
            // The event sender is this control, so handlers read BreadCrumbObject from the sender;
            // the EventArgs carry nothing.
            if (Clicked != null)
                Clicked(this, new EventArgs());
        }

        /// <summary>
        /// This object is returned when the BreadcrumbClick event is fired
        /// </summary>
        public event BreadcrumbClicked Clicked;
    }
}
