using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    /// <summary>
    /// The scrolling list of the level navigator: the levels of the active building, top floor first
    /// (LevelNavigatorViewModel.LevelsInReversedOrder), each as a LevelEditItem in setup mode and as a
    /// LevelItem otherwise. It is ready once its items are laid out, and it snaps a drag position to the
    /// slot between two items.
    /// </summary>
    public class CustomListControl : ItemsControl
    {
        /// <summary>
        /// A drag this close to the top or bottom edge asks the list to scroll.
        /// </summary>
        private const double ScrollEdgeSize = 20.0;

        private ScrollViewer _scrollViewer;
        private LevelNavigatorViewModel _viewModel;
        private bool _isReady;

        public event EventHandler IsReadyChanged;

        public CustomListControl()
        {
            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer));
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(CustomListControl)) { VisualTree = scrollViewer };

            SetBinding(ItemsSourceProperty, new Binding(nameof(LevelNavigatorViewModel.LevelsInReversedOrder)));
            ItemContainerGenerator.StatusChanged += (sender, e) => UpdateIsReady();
            DataContextChanged += OnDataContextChanged;
            Loaded += (sender, e) => UpdateIsReady();
        }

        public bool IsReady
        {
            get => _isReady;
            private set
            {
                if (_isReady == value)
                {
                    return;
                }
                _isReady = value;
                IsReadyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool IsSetupMode => _viewModel?.IsSetupMode == true;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _scrollViewer = VisualTreeHelper.GetChildrenCount(this) > 0 ? VisualTreeHelper.GetChild(this, 0) as ScrollViewer : null;
        }

        public void LineUp() => _scrollViewer?.LineUp();

        public void LineDown() => _scrollViewer?.LineDown();

        /// <summary>
        /// Snaps a position (relative to this list) to the slot between items: slot i lies above item i, and slot
        /// Count lies below the last item. The result holds the slot's left end and width, and the scroll that a drag
        /// near the top or bottom edge asks for.
        /// </summary>
        public LevelListSnapResults SnapDragPositionToItems(Point position)
        {
            var result = new LevelListSnapResults
            {
                Width = ActualWidth,
                Position = new Point(0, 0),
                IndexInList = 0,
                ScrollDesire = position.Y < ScrollEdgeSize ? ScrollAction.ScrollUp
                    : position.Y > ActualHeight - ScrollEdgeSize ? ScrollAction.ScrollDown
                    : ScrollAction.None
            };

            for (var index = 0; index < Items.Count; index++)
            {
                if (!(ItemContainerGenerator.ContainerFromIndex(index) is FrameworkElement container) || !container.IsVisible)
                {
                    continue;
                }

                var top = container.TranslatePoint(new Point(0, 0), this).Y;
                if (position.Y < top + container.ActualHeight / 2)
                {
                    result.Position = new Point(0, top);
                    result.IndexInList = index;
                    return result;
                }

                result.Position = new Point(0, top + container.ActualHeight);
                result.IndexInList = index + 1;
            }

            return result;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return IsSetupMode ? (DependencyObject)new LevelEditItem() : new LevelItem();
        }

        /// <summary>
        /// Each item view shows its level through its data context (its own content stays).
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ((FrameworkElement)element).DataContext = item;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is LevelItem || item is LevelEditItem;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            _viewModel = DataContext as LevelNavigatorViewModel;
            if (_viewModel != null)
            {
                _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Entering or leaving setup mode swaps every level between its plain and its editable item.
            if (e.PropertyName == nameof(LevelNavigatorViewModel.IsSetupMode))
            {
                Items.Refresh();
            }
        }

        private void UpdateIsReady()
        {
            IsReady = IsLoaded && ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated;
        }
    }
}
