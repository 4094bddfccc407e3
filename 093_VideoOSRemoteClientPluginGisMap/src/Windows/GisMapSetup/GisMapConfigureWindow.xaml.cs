/*
 * Code-behind for a setup window that binds a view model, lets items be dragged out, and scrolls
 * the list while a drag hovers over scroll rectangles. The constructors attach the view model's
 * close action, theme and flow direction. Drag events on the top or bottom rectangle start a
 * dispatcher timer that keeps scrolling `_scrollViewer` until the stop handler runs.
 * `_dragScrollTimer` is the only shared state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    using DragDrop = System.Windows.DragDrop;
    /// <summary>
    /// Interaction logic for GisMapConfigureWindow.xaml
    /// </summary>
    public partial class GisMapConfigureWindow : Window
    {
        /// <summary>
        /// Non-null only while a drag scroll is running.
        /// </summary>
        private DispatcherTimer _dragScrollTimer;

        internal GisMapConfigureWindow([NotNull] GisMapConfigureWindowViewModel viewModel)
            : this(viewModel, System.Windows.Application.Current.MainWindow)
        { }
        /// <summary>
        /// Throws on a null argument; the shorter constructor passes the application's main window
        /// as owner.
        /// </summary>
        internal GisMapConfigureWindow([NotNull] GisMapConfigureWindowViewModel viewModel, [NotNull] Window owner)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");
            if (owner == null)
                throw new ArgumentNullException("owner");

            InitializeComponent();
            Owner = owner;

            // Lets the view model close this window.
            viewModel.CloseAction = new Action(Close);
            DataContext = viewModel;
            VideoOS.RemoteClient.Application.Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        private void CustomLayer_OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = sender as FrameworkElement;

            // A drag starts only while the left button is held; the dragged data is the element's
            // DataContext.
            if (e.LeftButton == MouseButtonState.Pressed && element != null)
            {
                DragDrop.DoDragDrop(element, element.DataContext, DragDropEffects.Move);
            }
        }

        private void TopScrollRectangle_StartScroll(object sender, DragEventArgs e)
        {
            StartDragScroll(true);
        }

        private void BottomScrollRectangle_StartScroll(object sender, DragEventArgs e)
        {
            StartDragScroll(false);
        }

        private void ScrollRectangle_StopScroll(object sender, DragEventArgs e)
        {
            StopDragScroll();
        }

        private void StartDragScroll(bool scrollUp)
        {
            // Stops any earlier timer first, so a new start replaces it instead of leaving two
            // timers scrolling.
            StopDragScroll();
            _dragScrollTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(150) };
            _dragScrollTimer.Tick += (sender, args) =>
            {
                // `scrollUp` is captured per timer; one line every 150 ms is about six to seven
                // lines a second.
                if (scrollUp)
                    _scrollViewer.LineUp();
                else
                    _scrollViewer.LineDown();
            };
            _dragScrollTimer.Start();
        }

        private void StopDragScroll()
        {
            if (_dragScrollTimer != null)
            {
                _dragScrollTimer.Stop();
                // Null marks that no scroll is running, so a later stop does nothing.
                _dragScrollTimer = null;
            }
        }
    }
}
