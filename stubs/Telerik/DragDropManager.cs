// Stand-in for the Telerik drag and drop manager: Telerik's drag events over WPF's DragDrop.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.DragDrop
{
    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);
    public delegate void DragEventHandler(object sender, DragEventArgs e);
    public delegate void DragDropCompletedEventHandler(object sender, DragDropCompletedEventArgs e);

    /// <summary>
    /// An element whose AllowDrag is set starts a drag when the mouse moves with the left button
    /// down: DragInitialize asks its handlers for the data, WPF carries it, and DragDropCompleted
    /// reports the end. An element whose AllowDrop is set reports WPF's DragOver, DragLeave and
    /// Drop to the handlers added on it, with the element under the mouse as original source.
    /// </summary>
    public static class DragDropManager
    {
        /// <summary>
        /// DragInitialize and DragDropCompleted are raised only on the drag source itself, so a
        /// handler added on an ancestor never hears them. Telerik's drag events bubble up to
        /// ancestors.
        /// </summary>
        public static readonly RoutedEvent DragInitializeEvent = Register("DragInitialize", typeof(DragInitializeEventHandler));
        public static readonly RoutedEvent DragOverEvent = Register("DragOver", typeof(DragEventHandler));
        public static readonly RoutedEvent DragLeaveEvent = Register("DragLeave", typeof(DragEventHandler));
        public static readonly RoutedEvent DropEvent = Register("Drop", typeof(DragEventHandler));
        public static readonly RoutedEvent DragDropCompletedEvent = Register("DragDropCompleted", typeof(DragDropCompletedEventHandler));

        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached(
            "AllowDrag", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false, OnAllowDragChanged));

        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.RegisterAttached(
            "AllowDrop", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false, (element, e) => ((UIElement)element).AllowDrop = (bool)e.NewValue));

        private static readonly DependencyProperty DragStartProperty = DependencyProperty.RegisterAttached(
            "DragStart", typeof(Point?), typeof(DragDropManager));

        public static bool GetAllowDrag(DependencyObject element)
        {
            return (bool)element.GetValue(AllowDragProperty);
        }

        public static void SetAllowDrag(DependencyObject element, bool value)
        {
            element.SetValue(AllowDragProperty, value);
        }

        public static bool GetAllowDrop(DependencyObject element)
        {
            return (bool)element.GetValue(AllowDropProperty);
        }

        public static void SetAllowDrop(DependencyObject element, bool value)
        {
            element.SetValue(AllowDropProperty, value);
        }

        public static void AddDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler, bool handledEventsToo = false)
        {
            ((UIElement)element).AddHandler(DragInitializeEvent, handler, handledEventsToo);
        }

        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false)
        {
            AddDropHandler(element, System.Windows.DragDrop.DragOverEvent, DragOverEvent, handler, handledEventsToo);
        }

        public static void AddDragLeaveHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false)
        {
            AddDropHandler(element, System.Windows.DragDrop.DragLeaveEvent, DragLeaveEvent, handler, handledEventsToo);
        }

        public static void AddDropHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo = false)
        {
            AddDropHandler(element, System.Windows.DragDrop.DropEvent, DropEvent, handler, handledEventsToo);
        }

        public static void AddDragDropCompletedHandler(DependencyObject element, DragDropCompletedEventHandler handler, bool handledEventsToo = false)
        {
            ((UIElement)element).AddHandler(DragDropCompletedEvent, handler, handledEventsToo);
        }

        private static RoutedEvent Register(string name, Type handlerType)
        {
            // Direct: each element's handlers hear only what happens over that element.
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Direct, handlerType, typeof(DragDropManager));
        }

        private static void AddDropHandler(DependencyObject element, RoutedEvent wpfEvent, RoutedEvent dragEvent, DragEventHandler handler, bool handledEventsToo)
        {
            UIElement target = (UIElement)element;
            target.AddHandler(wpfEvent, new System.Windows.DragEventHandler((sender, e) =>
            {
                DragEventArgs args = new DragEventArgs(dragEvent, e.OriginalSource, e.Data) { Effects = e.Effects, Handled = e.Handled };
                handler(sender, args);
                e.Effects = args.Effects;
                e.Handled = args.Handled;
            }), handledEventsToo);
        }

        private static void OnAllowDragChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            UIElement source = (UIElement)element;
            if ((bool)e.NewValue)
            {
                source.PreviewMouseLeftButtonDown += OnDragSourceMouseDown;
                source.PreviewMouseMove += OnDragSourceMouseMove;
            }
            else
            {
                source.PreviewMouseLeftButtonDown -= OnDragSourceMouseDown;
                source.PreviewMouseMove -= OnDragSourceMouseMove;
            }
        }

        private static void OnDragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((UIElement)sender).SetValue(DragStartProperty, e.GetPosition((UIElement)sender));
        }

        private static void OnDragSourceMouseMove(object sender, MouseEventArgs e)
        {
            UIElement source = (UIElement)sender;
            Point? start = (Point?)source.GetValue(DragStartProperty);
            if (!start.HasValue || e.LeftButton != MouseButtonState.Pressed)
                return;
            Vector moved = e.GetPosition(source) - start.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            source.ClearValue(DragStartProperty);

            DragInitializeEventArgs initialize = new DragInitializeEventArgs(DragInitializeEvent, e.OriginalSource) { RelativeStartPoint = start.Value };
            source.RaiseEvent(initialize);
            if (initialize.Cancel || initialize.Data == null)
                return;
            System.Windows.DragDrop.DoDragDrop(source, initialize.Data, initialize.AllowedEffects);
            // The effect that DoDragDrop returns is discarded, so completed handlers cannot tell
            // whether or how the drop happened. Telerik's completed event args report the
            // resulting Effects.
            source.RaiseEvent(new DragDropCompletedEventArgs(DragDropCompletedEvent, source, initialize.Data));
        }
    }

    /// <summary>
    /// Makes the data objects that a drag carries.
    /// </summary>
    public static class DragDropPayloadManager
    {
        /// <summary>
        /// The converter is ignored, so data set in one format is offered only in that format.
        /// Telerik's payload uses the converter to supply the data in other formats on request.
        /// </summary>
        public static Behaviors.IDragPayload GeneratePayload(object dataConverter)
        {
            return new Payload();
        }

        // A WPF data object under Telerik's payload interface (DataObject itself is sealed).
        private class Payload : Behaviors.IDragPayload
        {
            private readonly DataObject data = new DataObject();

            public object GetData(string format) { return data.GetData(format); }
            public object GetData(Type format) { return data.GetData(format); }
            public object GetData(string format, bool autoConvert) { return data.GetData(format, autoConvert); }
            public bool GetDataPresent(string format) { return data.GetDataPresent(format); }
            public bool GetDataPresent(Type format) { return data.GetDataPresent(format); }
            public bool GetDataPresent(string format, bool autoConvert) { return data.GetDataPresent(format, autoConvert); }
            public string[] GetFormats() { return data.GetFormats(); }
            public string[] GetFormats(bool autoConvert) { return data.GetFormats(autoConvert); }
            public void SetData(object value) { data.SetData(value); }
            public void SetData(string format, object value) { data.SetData(format, value); }
            public void SetData(Type format, object value) { data.SetData(format, value); }
            public void SetData(string format, object value, bool autoConvert) { data.SetData(format, value, autoConvert); }
        }

        /// <summary>
        /// The data stored under the format, or null when the object holds none.
        /// </summary>
        public static object GetDataFromObject(object data, string format)
        {
            IDataObject dataObject = data as IDataObject;
            return dataObject != null && dataObject.GetDataPresent(format) ? dataObject.GetData(format) : null;
        }
    }

    public class DragEventArgs : RadRoutedEventArgs
    {
        public DragEventArgs(RoutedEvent routedEvent, object originalSource, object data) : base(routedEvent, originalSource)
        {
            Data = data;
        }

        public object Data { get; private set; }
        public DragDropEffects Effects { get; set; }
    }

    public class DragInitializeEventArgs : RadRoutedEventArgs
    {
        public DragInitializeEventArgs(RoutedEvent routedEvent, object originalSource) : base(routedEvent, originalSource)
        {
        }

        /// <summary>
        /// What the drag carries; a drag with no data does not start.
        /// </summary>
        public object Data { get; set; }
        public bool Cancel { get; set; }
        /// <summary>
        /// DragVisual and DragVisualOffset are only stored, so no visual follows the mouse during a
        /// drag. Telerik shows the DragVisual beside the cursor.
        /// </summary>
        public object DragVisual { get; set; }
        public Point DragVisualOffset { get; set; }
        public DragDropEffects AllowedEffects { get; set; } = DragDropEffects.All;
        public Point RelativeStartPoint { get; set; }
    }

    public class DragDropCompletedEventArgs : RadRoutedEventArgs
    {
        public DragDropCompletedEventArgs(RoutedEvent routedEvent, object originalSource, object data) : base(routedEvent, originalSource)
        {
            Data = data;
        }

        public object Data { get; private set; }
    }

    /// <summary>
    /// This stub never raises a GiveFeedback event, and these args carry nothing, so handlers
    /// cannot set the drag cursor as Telerik's GiveFeedback args allow.
    /// </summary>
    public class GiveFeedbackEventArgs : RadRoutedEventArgs
    {
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    /// <summary>
    /// The data a drag carries, stored by format.
    /// </summary>
    public interface IDragPayload : IDataObject
    {
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// What a drag shows under the mouse: the dragged items and what a drop would do.
    /// </summary>
    public class TreeViewDragCue : ItemsControl
    {
        public object DragActionContent { get; set; }
        public bool IsDropPossible { get; set; }
    }
}

namespace Telerik.Windows.Controls.DragDrop
{
    public enum DragStatus
    {
        DragInProgress,
        DragCancel,
        DragComplete,
        DropPossible,
        DropImpossible,
        DropComplete,
        DropCancel,
        DropDestinationQuery,
    }

    public class DragDropOptions
    {
        public DragStatus Status { get; set; }
        public FrameworkElement Source { get; set; }
        public FrameworkElement Destination { get; set; }
        public object Payload { get; set; }
        public object DragCue { get; set; }
        public Point CurrentDragPoint { get; set; }
    }

    public class DragDropEventArgs : RadRoutedEventArgs
    {
        public DragDropEventArgs(DragDropOptions options)
        {
            Options = options;
        }

        public DragDropOptions Options { get; private set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(DragDropOptions options) : base(options)
        {
        }

        public bool? QueryResult { get; set; }
    }
}
