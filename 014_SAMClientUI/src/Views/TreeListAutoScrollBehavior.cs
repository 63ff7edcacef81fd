/*
 * Scrolls a tree list's scroll viewer while a drag hovers near its edges. The drop-query handler
 * finds the drag point relative to the scroll viewer; if it lies within 40 pixels of an edge, the
 * handler scrolls by a step scaled to its closeness to that edge and starts a 50 ms repeating
 * timer. Each timer tick switches to the UI thread and scrolls 20 pixels in the last recorded
 * direction. The drop-info handler stops the timer once a drag or drop ends. The timer, direction
 * and scroll viewer are static, so all instances share them.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.DragDrop;

namespace SAM.Client.UI.Views
{
   public enum ScrollDirection
   {
      None,
      Up,
      Down,
      Left,
      Right
   }

   public class TreeListAutoScrollBehavior : Behavior<RadTreeListView>
   {
      /// <summary>
      /// At most one timer exists at a time; StopTimer disposes it and sets it to null before a new
      /// one is made.
      /// </summary>
      private static Timer _timer;
      private static ScrollDirection _lastDirection;
      private static GridViewScrollViewer _lastScrollViewer;

      protected override void OnAttached()
      {
         base.OnAttached();
      }

      /// <summary>
      /// Edges are tested in the order top, bottom, left, right, so only the first matching band
      /// scrolls. The timer is stopped first, so it keeps running only while the drag point stays
      /// inside a band.
      /// </summary>
      private static void OnTreeListViewScrollViewerDropQuery(object sender, DragDropQueryEventArgs e)
      {
         _lastScrollViewer = sender as GridViewScrollViewer;
         if (_lastScrollViewer == null)
         {
            return;
         }
         StopTimer();
         Point position = e.Options.CurrentDragPoint;
         // The viewer's origin is mapped into root-visual coordinates, and the next line subtracts
         // it from the drag point. For example, origin (100,200) and drag point (150,215) give
         // relative (50,15), which falls in the top band.
         Point transform = _lastScrollViewer.TransformToVisual((Application.Current as App).RootVisual).Transform(new Point(0, 0));
         Point relative = new Point(position.X - transform.X, position.Y - transform.Y);
         // The bounds are strict, so a point at exactly 0 or 40 does not scroll.
         if (relative.Y > 0 && relative.Y < 40)
         {
            ScrollUp(_lastScrollViewer, relative);
            UpdateTimer();
         }
         else if (relative.Y > _lastScrollViewer.ActualHeight - 40 && relative.Y < _lastScrollViewer.ActualHeight)
         {
            ScrollDown(_lastScrollViewer, relative);
            UpdateTimer();
         }
         else if (relative.X > 0 && relative.X < 40)
         {
            ScrollLeft(_lastScrollViewer, relative);
            UpdateTimer();
         }
         else if (relative.X > _lastScrollViewer.ActualWidth - 40 && relative.X < _lastScrollViewer.ActualWidth)
         {
            ScrollRight(_lastScrollViewer, relative);
            UpdateTimer();
         }
      }

      private static void OnTreeListViewScrollViewerDropInfo(object sender, DragDropEventArgs e)
      {
         if (e == null || e.Options == null)
         {
            return;
         }
         if (e.Options.Status == DragStatus.DragCancel || e.Options.Status == DragStatus.DragComplete || e.Options.Status == DragStatus.DropCancel || e.Options.Status == DragStatus.DropComplete || e.Options.Status == DragStatus.DropImpossible)
         {
            StopTimer();
         }
      }

      private static void UpdateTimer()
      {
         if (_timer == null)
         {
            // Both the first tick and the period are 50 ms; Change restarts that schedule on an
            // existing timer.
            _timer = new Timer(ContinueDrag, null, 50, 50);
         }
         else
         {
            _timer.Change(50, 50);
         }
      }
      
      private static void StopTimer()
      {
         if (_timer == null)
         {
            return;
         }
         _timer.Dispose();
         _timer = null;
      }

      /// <summary>
      /// Timer callbacks run off the UI thread, so the scroll is marshalled back to it. When the
      /// direction is None, no case matches and nothing scrolls.
      /// </summary>
      private static void ContinueDrag(object state)
      {
         Globals.Instance.InvokeOnUiThread(new Action(() =>
         {
            switch (_lastDirection)
            {
               case ScrollDirection.Up:
                  ScrollUp(_lastScrollViewer);
                  break;
               case ScrollDirection.Down:
                  ScrollDown(_lastScrollViewer);
                  break;
               case ScrollDirection.Left:
                  ScrollLeft(_lastScrollViewer);
                  break;
               case ScrollDirection.Right:
                  ScrollRight(_lastScrollViewer);
                  break;
            }
         }));
      }

      /// <summary>
      /// These one-argument overloads give the fixed 20-pixel step that timer ticks use.
      /// </summary>
      private static void ScrollUp(GridViewScrollViewer scrollViewer)
      {
         _lastDirection = ScrollDirection.Up;
         scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 20);
      }

      /// <summary>
      /// The step grows as the point nears the edge: Y=30 gives 20*(10/40)=5 pixels, and Y near 0
      /// gives close to 20.
      /// </summary>
      private static void ScrollUp(GridViewScrollViewer scrollViewer, Point relative)
      {
         _lastDirection = ScrollDirection.Up;
         scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 20 * ((40 - relative.Y) / 40));
      }

      private static void ScrollDown(GridViewScrollViewer scrollViewer)
      {
         _lastDirection = ScrollDirection.Down;
         scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 20);
      }

      /// <summary>
      /// The distance is measured from the bottom edge: with height 300 and Y=290, the step is
      /// 20*(30/40)=15 pixels.
      /// </summary>
      private static void ScrollDown(GridViewScrollViewer scrollViewer, Point relative)
      {
         _lastDirection = ScrollDirection.Down;
         scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 20 * ((40 - (scrollViewer.ActualHeight - relative.Y)) / 40));
      }

      private static void ScrollLeft(GridViewScrollViewer scrollViewer)
      {
         _lastDirection = ScrollDirection.Left;
         scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - 20);
      }

      private static void ScrollLeft(GridViewScrollViewer scrollViewer, Point relative)
      {
         _lastDirection = ScrollDirection.Left;
         scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - 20 * ((40 - relative.X) / 40));
      }

      private static void ScrollRight(GridViewScrollViewer scrollViewer)
      {
         _lastDirection = ScrollDirection.Right;
         scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 20);
      }

      private static void ScrollRight(GridViewScrollViewer scrollViewer, Point relative)
      {
         _lastDirection = ScrollDirection.Right;
         scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 20 * ((40 - (scrollViewer.ActualWidth - relative.X)) / 40));
      }
   }
}
