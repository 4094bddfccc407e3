/*
 * Code-behind for a dashboard details view that shows a report page in an embedded WebBrowser and
 * drives a borderless host window. The report address comes from a DashboardDetailsModel set as
 * DataContext: the Home button navigates back to it, and it is enabled only while the browser
 * shows some other page. The title-bar handlers act on OwnerWindow, which must be assigned before
 * any of them fire, because each one dereferences it without a null check.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    /// <summary>
    /// Interaction logic for DashboardDetails.xaml
    /// </summary>
    public partial class DashboardDetails : UserControl
    {
        /// <summary>
        /// Registered with a null default; bindings and styles set the dependency property directly
        /// and bypass the CLR wrapper below.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MenuBackgroundProperty = System.Windows.DependencyProperty.Register(
            "MenuBackground", typeof(SolidColorBrush), typeof(DashboardDetails), new System.Windows.PropertyMetadata(default(SolidColorBrush)));

        public SolidColorBrush MenuBackground
        {
            get { return (SolidColorBrush)GetValue(MenuBackgroundProperty); }
            set { SetValue(MenuBackgroundProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty DialogIconProperty = System.Windows.DependencyProperty.Register(
            "DialogIcon", typeof(ImageSource), typeof(DashboardDetails), new System.Windows.PropertyMetadata(default(ImageSource)));

        public ImageSource DialogIcon
        {
            get { return (ImageSource) GetValue(DialogIconProperty); }
            set { SetValue(DialogIconProperty, value); }
        }

        public System.Windows.Window OwnerWindow { get; set; }

        public DashboardDetails()
        {
            InitializeComponent();
            // Script errors from report pages are suppressed from construction on; the extension
            // retries on Loaded if the browser's COM object does not exist yet.
            Browser.HideScriptErrors(true);
        }

        private void WebBrowser_OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Home is disabled while a page loads and is re-evaluated in WebBrowser_OnNavigated.
            Home.IsEnabled = false;
        }

        private void WebBrowser_OnNavigated(object sender, NavigationEventArgs e)
        {
            // Home is enabled again only when the loaded page differs from the report start
            // address; if DataContext is not the model, it stays disabled.
            var model = DataContext as DashboardDetailsModel;
            if (model != null)
                Home.IsEnabled = Browser.Source != model.Url;
        }

        private void Home_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var model = DataContext as DashboardDetailsModel;
            if (model != null)
                Browser.Navigate(model.Url);
        }

        private void WindowClose_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            OwnerWindow.Close();
        }

        private void WindowMaximise_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ChangeWindowState();
        }

        private void WindowMinimize_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OwnerWindow.WindowState = System.Windows.WindowState.Minimized;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                OwnerWindow.DragMove();
        }

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ChangeWindowState();
        }

        private void ChangeWindowState()
        {
            // Maximized goes to Normal, while Normal or Minimized goes to Maximized, so
            // double-click and the maximise button share one toggle.
            if (OwnerWindow.WindowState == System.Windows.WindowState.Maximized)
                OwnerWindow.WindowState = System.Windows.WindowState.Normal;
            else
                OwnerWindow.WindowState = System.Windows.WindowState.Maximized;
        }
    }
}
