namespace CyviVia.ManagementSuite.Controls.Lists
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Imaging;

	/// <summary>
	/// Button for ListToolbar
	/// </summary>
	public partial class ListToolbarButton : Button
	{
		
		/// <summary>
		/// The string to identify the Image
		/// </summary>
		public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(ImagePropertyName, typeof(string), typeof(ListToolbarButton), new UIPropertyMetadata(new PropertyChangedCallback(ImageChangedHandler)));
		/// <summary>
		/// Must match the name of the Image CLR property, or XAML and bindings will not resolve it.
		/// </summary>
		private const string ImagePropertyName = "Image";
		

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ListToolbarButton()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Image on the button
		/// </summary>
		public string Image
		{
			get
			{
				 // Throws when the property was never set, because the default value is null.
				 return this.GetValue(ImageProperty).ToString();
			}

			set
			{
				// Setting the same value again raises no change callback, so the callback does not
				// loop back here.
				this.SetValue(ImageProperty, value);
				// Builds the bitmap from the string as a relative or absolute URI; a string that
				// is not a valid URI throws at this point.
				tbButtonImage.Source = value == null ? null : new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
			}
		}

		/// <summary>
		/// Runs on every change of ImageProperty, including from bindings and styles, and updates
		/// the inner image from the new value so it follows. A null new value clears the image.
		/// </summary>
		public static void ImageChangedHandler(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ListToolbarButton button = (ListToolbarButton)sender;
			button.tbButtonImage.Source = e.NewValue == null ? null : new BitmapImage(new Uri(e.NewValue.ToString(), UriKind.RelativeOrAbsolute));
		}
	}

}
