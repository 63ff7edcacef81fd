/*
 * Describes a message dialog only through members whose names and types match a Telerik RadWindow
 * and the WPF element layers under it. Callers can drive a dialog through this interface without
 * the concrete window class. Regions group the members by the layer they match. A caller can set
 * Header, Content, size and startup location, open the dialog with Show or ShowDialog, and read
 * DialogResult or PromptResult once Closed is raised.
 */
namespace CyviVia.ManagementSuite.Controls.Interfaces
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Markup;
	using System.Windows.Media;
	using System.Windows.Media.Effects;
	using System.Windows.Threading;
	using Telerik.Windows.Controls;

	public interface IMessageDialog
	{
		#region IWindowFunc
		/// <summary>
		/// Show opens the window without blocking other windows, while ShowDialog opens it modal,
		/// which IsModal then reports.
		/// </summary>
		void Show();
		
		void ShowDialog();
		
		void Close();
		
		void BringToFront();
		
		/// <summary>
		/// Returns whether keyboard focus actually moved to the dialog.
		/// </summary>
		bool Focus();
		#endregion
		#region IControl
		bool CanMove { get; set; }
		
		bool CanClose { get; set; }
		
		System.Windows.WindowState WindowState { get; set; }
		
		DataTemplate IconTemplate { get; set; }
		
		Brush BorderBackground { get; set; }
		
		Brush ModalBackground { get; set; }

		/// <summary>
		/// True while a move or resize is in progress, between LayoutChangeStarted and
		/// LayoutChangeEnded.
		/// </summary>
		bool IsLayoutChanging { get; }
		
		object Icon { get; set; }
		
		System.Windows.ResizeMode ResizeMode { get; set; }
		
		System.Windows.WindowStartupLocation WindowStartupLocation { get; set; }
		#endregion
		#region IFrameworkElement
		bool ApplyTemplate();
		
		object FindName(string name);
		
		void OnApplyTemplate();
		
		/// <summary>
		/// SetBinding and GetBindingExpression work on one dependency property at a time, and
		/// GetBindingExpression returns null when that property has no binding.
		/// </summary>
		BindingExpressionBase SetBinding(
		  DependencyProperty dp,
		  Binding binding);
		
		BindingExpression GetBindingExpression(DependencyProperty dp);
		#endregion
		#region IUIElement
		bool CaptureMouse();
		
		void ReleaseMouseCapture();
		
		void InvalidateMeasure();
		
		void InvalidateArrange();
		
		/// <summary>
		/// InvalidateMeasure and InvalidateArrange only queue a layout pass, while UpdateLayout
		/// runs any pending pass at once.
		/// </summary>
		void UpdateLayout();
		
		void AddHandler(
		  RoutedEvent routedEvent,
		  Delegate handler,
		  bool handledEventsToo);
		
		void RemoveHandler(
		  RoutedEvent routedEvent,
		  Delegate handler);
		
		GeneralTransform TransformToVisual(
			UIElement visual);
		
		/// <summary>
		/// Measure must come before Arrange: Measure produces DesiredSize, and Arrange then sets
		/// the final RenderSize.
		/// </summary>
		void Measure(Size availableSize);
		
		void Arrange(Rect finalRect);
		#endregion
		#region IDBase
		/// <summary>
		/// Returns true only on the thread that owns Dispatcher, so other threads must marshal
		/// their calls through Dispatcher before they touch any member.
		/// </summary>
		bool CheckAccess();
		
		void SetValue(DependencyProperty dp, object value);
		
		void ClearValue(DependencyProperty dp);
		
		/// <summary>
		/// Returns DependencyProperty.UnsetValue when no local value is set, unlike GetValue, which
		/// falls back to styles and defaults.
		/// </summary>
		object ReadLocalValue(DependencyProperty dp);
		
		object GetAnimationBaseValue(DependencyProperty dp);
		#endregion
		#region IDObject
		object GetValue(DependencyProperty dp);
		#endregion
		#region IRadWindow
		event EventHandler LayoutChangeEnded;
		
		event EventHandler LayoutChangeStarted;
		
		event EventHandler Activated;
		
		event EventHandler<WindowClosedEventArgs> Closed;
		
		/// <summary>
		/// PreviewClosed is raised before Closed, and its arguments let a handler cancel the close.
		/// </summary>
		event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;
		#endregion
		#region IWindow
		bool IsRestricted { get; set; }

		/// <summary>
		/// When IsRestricted is on, dragging keeps the window inside the area inset by this margin.
		/// </summary>
		Thickness RestrictedAreaMargin { get; set; }

		ContentControl Owner { get; set; }
		#endregion
		#region IRadWindow
		bool IsModal { get; }

		/// <summary>
		/// Null means the dialog closed without a confirm or cancel choice.
		/// </summary>
		System.Nullable<bool> DialogResult { get; set; }

		/// <summary>
		/// Holds the entered text when the window serves as a prompt.
		/// </summary>
		string PromptResult { get; set; }

		double Left { get; set; }

		double Top { get; set; }

		bool RestoreMinimizedLocation { get; set; }

		bool IsOpen { get; }

		bool IsActiveWindow { get; }

		bool IsResizing { get; }

		bool IsDragging { get; }
		#endregion
		#region IHeaderedControl
		bool HasHeader { get; }

		bool IsFocused { get; }

		object Header { get; set; }

		Style FocusVisualStyle { get; set; }

		DataTemplate HeaderTemplate { get; set; }

		DataTemplateSelector HeaderTemplateSelector { get; set; }
		#endregion
		#region IContentControl
		object Content { get; set; }

		DataTemplate ContentTemplate { get; set; }
		#endregion
		#region IControl
		bool IsTabStop { get; set; }

		bool IsEnabled { get; set; }

		int TabIndex { get; set; }

		KeyboardNavigationMode TabNavigation { get; set; }

		ControlTemplate Template { get; set; }

		Thickness Padding { get; set; }

		Thickness BorderThickness { get; set; }

		System.Windows.HorizontalAlignment HorizontalContentAlignment { get; set; }

		System.Windows.VerticalAlignment VerticalContentAlignment { get; set; }

		event MouseEventHandler MouseMove;

		event MouseEventHandler MouseEnter;

		event MouseEventHandler MouseLeave;

		event MouseButtonEventHandler MouseLeftButtonDown;

		event MouseButtonEventHandler MouseLeftButtonUp;

		event MouseButtonEventHandler MouseRightButtonDown;

		event MouseButtonEventHandler MouseRightButtonUp;

		event MouseWheelEventHandler MouseWheel;

		event KeyEventHandler KeyUp;

		event KeyEventHandler KeyDown;

		event RoutedEventHandler GotFocus;

		event RoutedEventHandler LostFocus;

		event MouseEventHandler LostMouseCapture;

		event TextCompositionEventHandler TextInput;
		#endregion
		#region IUIElement
		event DragEventHandler DragEnter;

		event DragEventHandler DragLeave;

		event DragEventHandler DragOver;

		event DragEventHandler Drop;

		event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

		event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

		event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;
		#endregion
		#region IDependencyObject
		TriggerCollection Triggers { get; }

		Brush Background { get; set; }

		Brush BorderBrush { get; set; }

		FontFamily FontFamily { get; set; }

		double FontSize { get; set; }

		FontStretch FontStretch { get; set; }

		FontStyle FontStyle { get; set; }

		FontWeight FontWeight { get; set; }

		Brush Foreground { get; set; }

		ResourceDictionary Resources { get; set; }
		#endregion
		#region IFrameworkElement
		/// <summary>
		/// ActualWidth and ActualHeight are layout results, while Width and Height are requests,
		/// where NaN means size to content.
		/// </summary>
		double ActualWidth { get; }

		double ActualHeight { get; }

		double Width { get; set; }

		double Height { get; set; }

		double MinWidth { get; set; }

		double MaxWidth { get; set; }

		double MinHeight { get; set; }

		double MaxHeight { get; set; }

		System.Windows.HorizontalAlignment HorizontalAlignment { get; set; }

		System.Windows.VerticalAlignment VerticalAlignment { get; set; }

		Thickness Margin { get; set; }

		Style Style { get; set; }

		DependencyObject Parent { get; }

		FlowDirection FlowDirection { get; set; }

		string Name { get; set; }

		object Tag { get; set; }

		event SizeChangedEventHandler SizeChanged;
		#endregion
		#region IUIElement
		Cursor Cursor { get; set; }

		event RoutedEventHandler Loaded;

		event RoutedEventHandler Unloaded;

		event EventHandler LayoutUpdated;

		XmlLanguage Language { get; set; }

		object DataContext { get; set; }

		bool AllowDrop { get; set; }

		double Opacity { get; set; }

		Geometry Clip { get; set; }

		Effect Effect { get; set; }

		Brush OpacityMask { get; set; }

		Point RenderTransformOrigin { get; set; }

		bool IsHitTestVisible { get; set; }

		/// <summary>
		/// Collapsed removes the dialog from layout, while Hidden keeps its space.
		/// </summary>
		Visibility Visibility { get; set; }

		Size RenderSize { get; }

		bool UseLayoutRounding { get; set; }

		CacheMode CacheMode { get; set; }

		event DependencyPropertyChangedEventHandler IsEnabledChanged;

		Size DesiredSize { get; }

		Transform RenderTransform { get; set; }

		Dispatcher Dispatcher { get; }
		#endregion
	}
}
