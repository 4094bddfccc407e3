using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    public partial class LevelNavigator
    {
        public static readonly DependencyProperty IsSlidingProperty = DependencyProperty.Register(nameof(IsSliding),
            typeof(bool), typeof(LevelNavigator), new PropertyMetadata(false, OnIsSlidingChanged));

        public static readonly DependencyProperty LevelLoadStateProperty = DependencyProperty.Register(nameof(LevelLoadState), 
            typeof(LoadStates), typeof(LevelNavigator), new PropertyMetadata(LoadStates.Unintialised, LevelLoadStateChanged));

        /// <summary>
        /// A single indicator is moved around during a drag and is added to and removed from the
        /// canvas as the drag enters and leaves.
        /// </summary>
        private readonly Rectangle _dropIndicator = new Rectangle
        {
            Height = DropIndicatorHeight,
            Fill = new SolidColorBrush { Color = (Color) ColorConverter.ConvertFromString("#009cde") },
            IsHitTestVisible = false
        };

        private CustomListControl _customListcontrol;

        /// <summary>
        /// 100 ms between scroll steps, which is 1,000,000 ticks in TryScrollAsDesired.
        /// </summary>
        private const int ScrollPauseMseconds = 100;

        private const double DropIndicatorHeight = 2.0;

        /// <summary>
        /// When drag scrolling , it pauses between lines added
        /// </summary>
        private long _lastScrollTimeStamp;

        /// <summary>
        /// A level navigator that displays a custom list with map levels and other contextual items, and a canvas
        /// used as drop target for drag and drop actions
        /// </summary>
        public LevelNavigator()
        {
            InitializeComponent();
            _customListcontrol = CustomList;
        }

        #region Dependency Properties

        public bool IsSliding
        {
            get { return (bool) GetValue(IsSlidingProperty); }
            set { SetValue(IsSlidingProperty, value); }
        }

        private static void OnIsSlidingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LevelNavigator) d).HandleStateChange();
        }

        public LoadStates LevelLoadState
        {
            get { return (LoadStates) GetValue(LevelLoadStateProperty); }
            set { SetValue(LevelLoadStateProperty, value); }
        }

        private static void LevelLoadStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LevelNavigator) d).HandleStateChange();
        }

        #endregion
        #region Run time view changes

        private void CustomList_IsReadyChanged(object sender, EventArgs e)
        {
            HandleStateChange();
        }

        private void HandleStateChange()
        {
            if (ShouldDisplaySpinner())
            {
                ShowSpinner();
            }
            else
            {
                // The spinner shows at once, but the list is deferred to ContextIdle so it appears
                // after pending work and layout are done.
                Dispatcher.BeginInvoke(new Action(ShowLevelsList), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
            }
        }

        private bool ShouldDisplaySpinner()
        {
            // The list is hidden while sliding, while the list is not ready, and while levels are
            // loading or uninitialised.
            if (IsSliding ||
                !CustomList.IsReady ||
                LevelLoadState == LoadStates.Loading ||
                LevelLoadState == LoadStates.Unintialised)
            {
                return true;
            }
            return false;
        }

        private void ShowSpinner()
        {
            // The list is taken out of its container while the spinner shows and is put back in
            // ShowLevelsList.
            LevelsListContainer.Child = null;
            _customListcontrol.Visibility = Visibility.Collapsed;
            Spinner.Visibility = Visibility.Visible;
        }

        private void ShowLevelsList()
        {
            LevelsListContainer.Child = _customListcontrol;
            _customListcontrol.Visibility = Visibility.Visible;
            Spinner.Visibility = Visibility.Collapsed;
        }

        #endregion
        #region Drag and Drop Customization

        internal void OnUserDraggingStarted()
        {
            // The drop target stays collapsed outside a drag so it does not cover the list and
            // catch its clicks.
            DropTarget.Visibility = Visibility.Visible;

            // DragEnter also adds the indicator, and adding an element that already has a parent
            // throws.
            if (!DropIndicatorCanvas.Children.Contains(_dropIndicator))
            {
                DropIndicatorCanvas.Children.Add(_dropIndicator);
            }

            // Get position relative to drop target
            var position = Mouse.GetPosition(CustomList);
            // Snap the position to a list item, getting the position & size of the item and the index of it in the list
            var snapResults = CustomList.SnapDragPositionToItems(position);
            // Use results
            _dropIndicator.Width = snapResults.Width;
            // Shifted up by 1 so the 2-pixel line is centered on the boundary between items.
            Canvas.SetTop(_dropIndicator, snapResults.Position.Y - 1);
            Canvas.SetLeft(_dropIndicator, snapResults.Position.X);
        }

        internal void OnUserDraggingEnded()
        {
            // Runs after every drag, dropped or not, so the list becomes clickable again.
            DropTarget.Visibility = Visibility.Collapsed;
            DropIndicatorCanvas.Children.Remove(_dropIndicator);
        }

        /// <summary>
        /// Moving inside the drop target
        /// </summary>
        private void Rectangle_DragOver(object sender, DragEventArgs e)
        {
            // Check if data is compatible
            var mapLevel = e.Data.GetData(typeof(MapLevel)) as MapLevel;
            // Only MapLevel data can be dropped here. Anything else shows a no-drop cursor.
            if (mapLevel == null)
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            
            e.Effects = DragDropEffects.Move;

            // Get position relative to drop target
            var position = e.GetPosition(CustomList);
            // Snap the position to a list item, getting the position & size of the item and the index of it in the list
            var snapResults = CustomList.SnapDragPositionToItems(position);
            // Use results
            _dropIndicator.Width = snapResults.Width;
            Canvas.SetTop(_dropIndicator, snapResults.Position.Y - 1);
            Canvas.SetLeft(_dropIndicator, snapResults.Position.X);


            // Runs on each DragOver, so holding near an edge keeps scrolling at the throttled
            // rate.
            TryScrollAsDesired(snapResults.ScrollDesire);

            // done processing
            e.Handled = true;
        }

        /// <summary>
        /// Scroll the list in the desired direction, but limit how quickly is does it, to prevent it
        /// from scrolling too fast and too many lines at a time.
        /// </summary>
        private void TryScrollAsDesired(ScrollAction scrollDesire)
        {
            if (scrollDesire == ScrollAction.None)
            {
                return;
            }

            // Check min seconds since last scroll (10000000 ticks = 1 second in .net, 1 tick = 100ns)
            if (DateTime.Now.Ticks - _lastScrollTimeStamp < (ScrollPauseMseconds * 10000))
            {
                return;
            }

            if (scrollDesire == ScrollAction.ScrollUp)
            {
                CustomList.LineUp();
            }
            else if (scrollDesire == ScrollAction.ScrollDown)
            {
                CustomList.LineDown();
            }

            // record usage
            _lastScrollTimeStamp = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Entering the drop target
        /// </summary>
        private void DropTarget_DragEnter(object sender, DragEventArgs e)
        {
            if (!DropIndicatorCanvas.Children.Contains(_dropIndicator))
            {
                DropIndicatorCanvas.Children.Add(_dropIndicator);
            }
        }

        /// <summary>
        /// Leaving the drop target without the drop ever taking place
        /// </summary>
        private void Rectangle_DragLeave(object sender, DragEventArgs e)
        {
            // Removing an element that is not in the collection does nothing, so a leave after a
            // drop is harmless.
            DropIndicatorCanvas.Children.Remove(_dropIndicator);
        }

        /// <summary>
        /// Dropping a level inside the target
        /// </summary>
        private void Rectangle_Drop(object sender, DragEventArgs e)
        {
            // Check if data is compatible
            var mapLevel = e.Data.GetData(typeof(MapLevel)) as MapLevel;
            if (mapLevel == null)
            {
                return;
            }
            // Select this level
            mapLevel.Select();
            // Get position relative to drop target
            var position = e.GetPosition(CustomList);
            // Snap the position to a list item, getting the position & size of the item and the index of it in the list
            var snapResults = CustomList.SnapDragPositionToItems(position);

            // The index is a slot between items: slot i lies above item i, and slot Count lies
            // below the last item.
            var droppedIndex = snapResults.IndexInList;

            // The DataContext must be a LevelNavigatorViewModel for the move to happen.
            var list = DataContext as LevelNavigatorViewModel;

            var levelToDragIndex = list.LevelsInReversedOrder.IndexOf(mapLevel);

            // The slots directly above and directly below the dragged level leave the order
            // unchanged, so nothing is moved.
            if (droppedIndex == levelToDragIndex || droppedIndex == (levelToDragIndex + 1))
            {
                return;
            }

            // Remove if it was dropped above
            if (droppedIndex > levelToDragIndex)
            {
                // Taking the level out shifts later items up by one. Example: the level at 1
                // dropped at slot 4 ends at index 3.
                droppedIndex -= 1;
            }

            // If outside, then move last
            if (droppedIndex >= list.LevelsInReversedOrder.Count)
            {
                // Clamped so a drop past the end moves the level to the last position.
                droppedIndex = list.LevelsInReversedOrder.Count - 1;
            }

            list.MoveLevel(mapLevel, droppedIndex);
        }

        #endregion
    }
}
