/*
 * Shows a view's layout as a clickable WPF submenu of numbered cells inside a menu item.
 * Initialize stores the workroom and view and adds a placeholder child so the item gets a submenu.
 * The real content is built on the first SubmenuOpened. CreateViewSubItem removes the placeholder,
 * sizes the cells with VisualizedItemSizer and draws each cell as a Border holding a Grid and a
 * number Label on a Canvas, which is wrapped in a VisualizedViewItemMenuItem. A left mouse press
 * on a cell reads the click args stored in its Grid's Tag and raises ViewItemButtonClicked with
 * the stored workroom.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Sizing;
using System.Globalization;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.ItemEnablers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

using VideoOS.RemoteClient.Application.Common;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf
{
    /// <summary>
    /// Interaction logic for VisualizedViewMenuItem.xaml
    /// </summary>
    internal partial class VisualizedViewMenuItem : MenuItem
    {
        /// <summary>
        /// Lower bounds passed to VisualizedItemSizer: the whole layout is at least 100 wide and 75
        /// high, and each cell is at least 15 high. The cell width minimum is measured at run time.
        /// </summary>
        protected const int _minDisplayHeight = 75;
        protected int _minItemDisplayWidth;

        protected int _minDisplayWidth = 100;
        protected int _minItemDisplayHeight = 15;

        private View _view;
        private IWorkroom _workroom;

        internal VisualizedViewMenuItem()
        {
            // A default enabler is set here. Callers can replace it before the submenu first
            // opens, because it is read only when the cells are built.
            ItemButtonEnabler = new ViewItemButtonEnabler();
        }

        public IViewItemButtonEnabler ItemButtonEnabler { get; set; }

        /// <summary>
        /// Initializes the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        internal void Initialize(View view)
        {
            // Uses the workroom selected when this call is made, not the one selected at click
            // time.
            Initialize(Application.MainWindowManager.WorkroomController.SelectedWorkroom, view);
        }


        /// <summary>
        /// Initializes the specified workroom.
        /// </summary>
        /// <param name="workroom">The workroom.</param>
        /// <param name="view">The view.</param>
        internal void Initialize(IWorkroom workroom, View view)
        {
            _workroom = workroom;
            _view = view;
            // With a null view, no placeholder is added and no handler is attached, so the item
            // has no submenu.
            CreateDummyViewItem();
        }

        internal event ViewItemButtonClickedEventHandler ViewItemButtonClicked;

        protected virtual void OnViewItemButtonClicked(ViewItemButtonClickedEventArgs e)
        {
            if (ViewItemButtonClicked != null)
            {
                // The forwarded args replace the workroom in e with the one given to Initialize,
                // while the number and view are kept.
                ViewItemButtonClicked(this, new ViewItemButtonClickedEventArgs(e.Number, e.View, _workroom));
            }
        }
        private void CreateDummyViewItem()
        {
            if (_view != null)
            {
                // A WPF MenuItem shows a submenu and raises SubmenuOpened only when it has
                // children, so this empty item stands in until the real content is built.
                MenuItem dummyItem = new MenuItem();
                Items.Add(dummyItem);
                SubmenuOpened += VisualizedViewMenuItem_SubmenuOpened;
            }
        }

        private void VisualizedViewMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            CreateViewSubItem();
        }

        private void CreateViewSubItem()
        {
            if (_view != null)
            {
                // Clear removes the placeholder and unhooks SubmenuOpened, so the cell layout is
                // built on the first opening only and reused afterwards.
                Clear();

                if (_view != null && _view.ViewLayout != null)
                {
                    // Measure minimum box with "0000"
                    double pixelsPerDip = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow).PixelsPerDip;
                    // Minimum cell width is the width of "0000" in 10-point Arial at the main
                    // window's DPI, which is enough for a four-digit number.
                    FormattedText formattedText = new FormattedText("0000",
                        LanguageControl.SelectedLanguage, FlowDirection.LeftToRight, new Typeface("Arial"),
                        10, Brushes.Black, pixelsPerDip);
                    VisualizedItemSizer itemSizer = new VisualizedItemSizer();
                    VisualizedItemSizer.ResizingLimits resizingLimits = new VisualizedItemSizer.ResizingLimits();
                    // The layout is kept between 100 and the sizer's default width, and between 75
                    // and 300 in height.
                    resizingLimits.MinDisplayWidth = _minDisplayWidth;
                    resizingLimits.MinDisplayHeight = _minDisplayHeight;
                    resizingLimits.MaxDisplayHeight = 300;
                    resizingLimits.MinItemDisplayWidth = (float)formattedText.Width;
                    resizingLimits.MinItemDisplayHeight = _minItemDisplayHeight;
                    VisualizedItemSizer.ResizingResult resizingResult = itemSizer.ResizeAndPosition(_view.ViewLayout.ViewLayoutArray, resizingLimits);

                    var displaySize = resizingResult.Size;
                    Canvas parentCanvas = new Canvas();
                    parentCanvas.Width = displaySize.Width;
                    parentCanvas.Height = displaySize.Height;

                    // One cell is built for each sizer item. Index i is also used for
                    // _view.ViewItems, so the view needs at least as many items as the sizer
                    // returns.
                    for (int i = 0; i < resizingResult.Items.Length; ++i)
                    {
                        Rect location = new Rect(resizingResult.Items[i].X, resizingResult.Items[i].Y, resizingResult.Items[i].Width, resizingResult.Items[i].Height);

                        var itemIsEnabled = ItemButtonEnabler.ItemIsEnabled(_view.ViewItems[i] as ViewItemBase);

                        // Border 
                        Border border = new Border();
                        border.BorderThickness = new Thickness(1);
                        border.BorderBrush = Brushes.Transparent;
                        // The click is handled on mouse press, not on release.
                        border.MouseLeftButtonDown += new MouseButtonEventHandler(Border_MouseLeftButtonDown);
                        Canvas.SetLeft(border, location.Left);
                        Canvas.SetTop(border, location.Top);
                        border.Width = location.Width;
                        border.Height = location.Height;

                        if (_view.ViewItems[i] is EmptyViewItem)
                        {
                            border.Tag = null;
                        }
                        else
                        {
                            border.Tag = new object();
                        }

                        // Grid - need one to be able to put both border and text (not both able to set Canvas Left, Top)
                        Grid grid = new Grid();
                        grid.Height = location.Height;
                        grid.Width = location.Width;
                        // A transparent background, unlike a null one, makes the whole cell
                        // hit-testable, so a press anywhere in it reaches the border's handler and
                        // not only a press on the label text.
                        grid.Background = new SolidColorBrush(Colors.Transparent);
                        // The args are built now with number i + 1 and the view. The workroom
                        // inside them is replaced when the click is forwarded.
                        grid.Tag = new ViewItemButtonClickedEventArgs(i + 1, _view);
                        border.Child = grid;

                        // Text
                        Label viewItemNumber = new Label();
                        viewItemNumber.HorizontalAlignment = HorizontalAlignment.Center;
                        viewItemNumber.VerticalAlignment = VerticalAlignment.Center;
                        viewItemNumber.Padding = new Thickness(0);
                        viewItemNumber.FontFamily = new FontFamily("Arial");
                        viewItemNumber.FontSize = 12;
                        viewItemNumber.Content = (i + 1).ToString(CultureInfo.CurrentCulture);
                        // The foreground follows the "TextBrush" resource dynamically, so it
                        // updates when that resource changes.
                        viewItemNumber.SetResourceReference(Control.ForegroundProperty, "TextBrush");

                        grid.Children.Add(viewItemNumber);

                        // A disabled border receives no mouse input, so it raises no click, and
                        // its 0.3 opacity shows it as unavailable.
                        border.IsEnabled = itemIsEnabled;
                        border.Opacity = itemIsEnabled ? 1.0 : 0.3;

                        parentCanvas.Children.Add(border);
                    }

                    // The canvas becomes the single child of this menu item, in place of the
                    // placeholder.
                    VisualizedViewItemMenuItem visualizedViewItemMenuItem = new VisualizedViewItemMenuItem(parentCanvas);

                    Items.Add(visualizedViewItemMenuItem);
                }
            }
        }

        private void Clear()
        {
            SubmenuOpened -= VisualizedViewMenuItem_SubmenuOpened;
            if (Items.Count > 0)
            {
                Canvas canvas = Items[0] as Canvas;
                if ((canvas != null) && (canvas.Children.Count > 0))
                {
                    foreach (Border border in canvas.Children)
                    {
                        border.MouseLeftButtonDown -= Border_MouseLeftButtonDown;
                    }
                }
                Items.Clear();
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            if (border != null)
            {
                Grid grid = border.Child as Grid;
                if (grid != null)
                {
                    // Passes on the args stored in the Grid's Tag when the cell was built.
                    OnViewItemButtonClicked(grid.Tag as ViewItemButtonClickedEventArgs);
                }
            }
        }

    }
}
