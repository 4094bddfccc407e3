/*
 * Hosts the dashboard tile grid and its detail list, and exposes two style dependency properties
 * so callers can restyle the customise button and the labels. Each constructor builds the XAML and
 * stops the splitter from taking focus. A view model passed to the constructor or set through the
 * property becomes the control's DataContext, and its DetailModel becomes the detail list's
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    /// <summary>
    /// Interaction logic for DashboardTilesWindow.xaml
    /// </summary>
    public partial class DashboardTilesWindow : UserControl
    {
        private DashboardTilesViewModel _dashboardTilesViewModel;
        public static readonly DependencyProperty CustomizeButtonStyleProperty = DependencyProperty.Register(
            nameof(CustomizeButtonStyle), typeof(Style), typeof(DashboardTilesWindow), new PropertyMetadata(default));

        public static readonly DependencyProperty LabelsStyleProperty = DependencyProperty.Register(nameof(LabelsStyle),
            typeof(Style), typeof(DashboardTilesWindow));

        public Style CustomizeButtonStyle
        {
            get => (Style)GetValue(CustomizeButtonStyleProperty);
            set => SetValue(CustomizeButtonStyleProperty, value);
        }

        public Style LabelsStyle
        {
            get => (Style)GetValue(LabelsStyleProperty);
            set => SetValue(LabelsStyleProperty, value);
        }

        public DashboardTilesViewModel DashboardTilesViewModel
        {
            get => _dashboardTilesViewModel;
            // Setting this rebinds both the whole control and the detail list.
            set
            {
                DataContext = value;
                _dashboardTilesViewModel = value;
                DetailList.DataContext = value.DetailModel;
            }
        }

        /// <summary>
        /// Called from both constructors after InitializeComponent, because Splitter is assigned
        /// only once the XAML has loaded.
        /// </summary>
        void Init()
        {
            Splitter.Focusable = false;
        }

        public DashboardTilesWindow()
        {
            InitializeComponent();
            Init();
        }

        public DashboardTilesWindow(DashboardTilesViewModel mainViewModel)
        {
            InitializeComponent();
            Init();
            DataContext = mainViewModel;
            _dashboardTilesViewModel = mainViewModel;
            DetailList.DataContext = mainViewModel.DetailModel;
        }
    }
}
