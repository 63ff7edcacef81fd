using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;

using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Business;

namespace SAM.Client.UI.Controls
{
	public class ComboBoxFilter : FilterControlBase, INotifyPropertyChanged
	{
		#region class variables
		// UI elements
		private readonly StackPanel spContent;
		private readonly RadComboBox comboBox;
		private readonly TextBlock errorText;

		private bool loaded;

		private bool addItemsRequested;

		private bool inClearFilters;
		private bool updatingFiltersFromBackEnd;

		public static readonly DependencyProperty SelectedFilterProperty;
		private const string SelectedFilterPropertyName = "SelectedFilter";
		#endregion

		/// <summary>
		/// Define the depedency properties
		/// </summary>
		static ComboBoxFilter()
		{
			SelectedFilterProperty = DependencyProperty.Register(SelectedFilterPropertyName, typeof(AutoCompleteDisplaySummary), typeof(ComboBoxFilter), null);
		}

		private readonly Binding comboBoxFilterValueBinding;

		#region constructor
		public ComboBoxFilter()
			: this(null, null)
		{
		}
		private readonly PropertyInfo savedMappedProperty;
		public ComboBoxFilter(PropertyInfo mappedProperty, Object parentTarget)
		{
			savedMappedProperty = mappedProperty;

			comboBox = new RadComboBox();
			comboBox.SelectionChanged += ComboBoxSelectionChanged;
			comboBox.Loaded += ComboBoxLoaded;
			if (parentTarget != null && mappedProperty != null)
			{
				comboBoxFilterValueBinding = new Binding
				{
					Mode = BindingMode.TwoWay,
					Source = parentTarget,
					Path = new PropertyPath(mappedProperty.Name)
				};
				SetBinding(SelectedFilterProperty, comboBoxFilterValueBinding);

				// hook property changed for the object
				if (parentTarget is INotifyPropertyChanged)
				{
					(parentTarget as INotifyPropertyChanged).PropertyChanged += NotifyBindingPropertyChanged;
				}
			}
			// create the items and error display controls to be swapped in and out for combo box display
			spContent = new StackPanel();
			spContent.Children.Add(comboBox);
			errorText = new TextBlock() { Text = StringResources.UnableToReadItemsError };

			// Items must expose Idn and DisplayName.
			comboBox.SelectedValuePath = "Idn";
			comboBox.DisplayMemberPath = "DisplayName";

			// SetDefaults is sealed, so this constructor call cannot run a derived override.
			SetDefaults();
		}
		#endregion

		#region public properties

		#region MessageTokens
		public MessageTokens ListMessageTokens { get; set; }
		#endregion

		#region DisplaySummaries
		public IEnumerable<AutoCompleteDisplaySummary> DisplaySummaries
		{
			get
			{
				return comboBox.ItemsSource as IEnumerable<AutoCompleteDisplaySummary>;
			}
			set
			{
				comboBox.ItemsSource = value;
			}
		}
		#endregion

		#region SelectedFilter
		public AutoCompleteDisplaySummary SelectedFilter
		{
			get
			{
				var result = (AutoCompleteDisplaySummary)GetValue(SelectedFilterProperty);
				if (result == null)
				{
					// The property has no default, so null is replaced by a placeholder with Idn
					// -1; storing it means later reads return the same instance.
					result = new AutoCompleteDisplaySummary() { DisplayName = " ", Idn = -1 };
					SetValue(SelectedFilterProperty, result);
				}
				return result;
			}
			set
			{
				SetValue(SelectedFilterProperty, value);
				OnPropertyChanged(new PropertyChangedEventArgs(SelectedFilterPropertyName));
			}
		}
		#endregion

		// some abstractions from the control
		#region SelectedItem
		public object SelectedItem
		{
			get { return comboBox.SelectedItem; }
			set { comboBox.SelectedItem = value; }
		}
		#endregion

		#region SelectedIndex
		public int SelectedIndex
		{
			get { return comboBox.SelectedIndex; }
			set { comboBox.SelectedIndex = value; }
		}
		#endregion
		#endregion

		#region private methods
		#region AddItems
		private void AddItems()
		{
			if (addItemsRequested)
			{
				return;
			}
			if (ListMessageTokens != null && !string.IsNullOrEmpty(ListMessageTokens.MessageToken))
			{
				// The flag is set before Send so a reply raised during Send is accepted. It also
				// blocks further requests until a completed or error reply arrives.
				addItemsRequested = true;

				Messenger.Default.Send(ListMessageTokens.MessageToken, ListMessageTokens.MessageToken);
			}
		}
		#endregion

		#region ListMessages
		private void ListMessageCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
		{
			// Replies this control did not ask for, such as ones meant for another filter on the
			// same token, are ignored.
			if (!addItemsRequested)
			{
				return;
			}
			addItemsRequested = false;

			// swap back the combo box in case we were displaying the error message
			spContent.Children.Clear();
			spContent.Children.Add(comboBox);

			DisplaySummaries = displaySummaries;
		}

		private void ListMessageError(Exception e)
		{
			if (!addItemsRequested)
			{
				return;
			}
			addItemsRequested = false;

			// swap in the error display message
			spContent.Children.Clear();
			spContent.Children.Add(errorText);
		}

		/// <summary>
		/// A list update triggers a fresh request, unless one is still waiting for its reply.
		/// </summary>
		private void ListMessageUpdated(String ignore)
		{
			AddItems();
		}
		#endregion

		#region NotifyBindingPropertyChanged
		public void NotifyBindingPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// ClearFilters pushes null to the parent through the binding, and the parent's
			// PropertyChanged would re-enter here without this guard.
			if (inClearFilters)
			{
				return;
			}

			// Only the parameterless constructor leaves this null, and then there is no binding to
			// read from.
			if (savedMappedProperty == null)
				return;
			// if the property that changes is ours, grab the value from
			// the original bind object.  This is to handle clear all filters and other 
			// functions where the parent set the filter to null for example
			if (e.PropertyName == savedMappedProperty.Name)
			{
				// The value is read back by name from the binding source, because the path is
				// exactly the mapped property's name.
				var newValue =
					comboBoxFilterValueBinding.Source.GetType().GetProperty(
						comboBoxFilterValueBinding.Path.Path).GetValue(
							comboBoxFilterValueBinding.Source, null);

				if (newValue != null && newValue is AutoCompleteDisplaySummary)
				{
					// While this flag is set, selection changes and UpdateBindingSource do
					// nothing, so a value read from the parent is not written back to it, and
					// ClearFilters skips the re-request.
					updatingFiltersFromBackEnd = true;

					var newSelectedFilter = (AutoCompleteDisplaySummary)newValue;
					// An Idn of zero or below counts as no selection, so the combo box is reset
					// first; the parent's value is still stored afterwards.
					if (newSelectedFilter.Idn <= 0)
						ClearFilters(); // sets it to some default

					SelectedFilter = newSelectedFilter;

					updatingFiltersFromBackEnd = false;

				}
				else
				{
					updatingFiltersFromBackEnd = true;
					ClearFilters();  // sets it to some default
					updatingFiltersFromBackEnd = false;
				}
				// update our UI
				FireFilterChanged(null);
			}
		}
		#endregion

		#region ComboBoxLoaded
		private void ComboBoxLoaded(Object sender, RoutedEventArgs e)
		{
			if (!loaded && ListMessageTokens != null)
			{
				// Loaded can fire more than once, so message handlers are registered only the
				// first time. Items are requested on every load, with duplicates dropped by
				// AddItems.
				loaded = true;

				// for messages about the data we receive from the list
				if (!String.IsNullOrEmpty(ListMessageTokens.MessageErrorToken))
				{
					Messenger.Default.Register<Exception>(this, ListMessageTokens.MessageErrorToken, ListMessageError);
				}

				// for messages about the data we receive from the list
				if (!String.IsNullOrEmpty(ListMessageTokens.MessageCompletedToken))
				{
					Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, ListMessageTokens.MessageCompletedToken, ListMessageCompleted);
				}

				// for the list message that our list has been updated
				if (!String.IsNullOrEmpty(ListMessageTokens.MessageUpdatedToken))
				{
					Messenger.Default.Register<String>(this, ListMessageTokens.MessageUpdatedToken, ListMessageUpdated);
				}
			}
			AddItems();
		}
		#endregion

		#region ComboBoxSelectionChanged
		private void ComboBoxSelectionChanged(Object sender, SelectionChangedEventArgs e)
		{
			if (updatingFiltersFromBackEnd)
				return;

			SelectedFilter = comboBox.SelectedItem as AutoCompleteDisplaySummary;

			// update back end
			UpdateBindingSource();

			// fire off an event
			FireFilterChanged(null);
			FireSearchRequested(new EventArgs());
		}
		#endregion
		#endregion

		#region protected/public methods
		// FilterControlBase override
		public override void ClearFilters()
		{
			inClearFilters = true;

			SetDefaults();

			// When the reset comes from the parent, the parent already holds the value, so nothing
			// is written back or re-requested.
			if (!updatingFiltersFromBackEnd)
			{
				UpdateBindingSource();
				AddItems();
			}
			inClearFilters = false;
		}

		// FilterControlBase override
		public override Boolean FilterIsChanged
		{
			get { return comboBox.SelectedItem != null; }
		}

		// FilterControlBase override
		public sealed override void SetDefaults()
		{
			// If an item was selected, clearing it raises SelectionChanged, which writes null to
			// the parent and requests a search.
			comboBox.SelectedItem = null;
			// setting the backing dependency object to null which blows through the back bind
			SelectedFilter = null;
		}

		// FilterControlBase override
		public override UIElement MainUIElement
		{
			get { return spContent; }
		}
		#endregion

		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}
		#endregion


		private void UpdateBindingSource()
		{
			if (updatingFiltersFromBackEnd)
				return;

			var bindingExpression = GetBindingExpression(SelectedFilterProperty);
			if (bindingExpression != null)
			{
				bindingExpression.UpdateSource();
			}
		}
	}
}
