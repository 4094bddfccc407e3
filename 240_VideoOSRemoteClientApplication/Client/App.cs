using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.Notification;
using VideoOS.RemoteClient.Application.UI.Panels.Views;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common;
using VideoOS.Utilities.CommandLine;
using ClientApplication = VideoOS.RemoteClient.Application.Application;

namespace VideoOS.RemoteClient.Client
{
    /// <summary>
    /// The desktop client's program: reads the command line, shows the splash screen, loads the plug-ins and starts the
    /// client in its main window, which hands its closing and moves on to the client.
    /// </summary>
    public class App : System.Windows.Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var app = new App();
            ClientApplication.Arguments = new Arguments(args);
            ClientApplication.ShowSplashScreen();
            ClientApplication.LoadPlugins();
            // The views of the side panel and search view models stand in 075, which 240 cannot reference.
            ViewLocator.AddViewAssembly(typeof(AudioPanelView).Assembly);

            var window = new MainWindow();
            app.MainWindow = window;
            var application = new ClientApplication(window);
            // The search view models (the views panel's and the dialogs' camera searches) share 075's search box through their
            // base; the client's container, built above, has put the view locator among the application's resources.
            ((ViewLocator)app.Resources["TheViewLocator"]).AddEntry(typeof(SearchViewModelBase), typeof(SearchBoxWithPopup));
            window.Closing += (sender, e) => application.Closing(e);
            window.LocationChanged += (sender, e) => application.ApplicationLocationChanged();
            application.Start();
            app.Run();
        }
    }

    /// <summary>
    /// The main window of the client, in which it shows its user interface and hosts the pop-up of alerts.
    /// </summary>
    public class MainWindow : ApplicationWindowBase, IApplicationView
    {
        private readonly Grid _root = new Grid();
        private PopupNotificationElement _popupNotification;
        private bool _closed;

        public MainWindow()
        {
            Content = _root;
        }

        bool IApplicationView.Close()
        {
            Close();
            return _closed;
        }

        public void SetMainControl(UIElement control)
        {
            _root.Children.Clear();
            _root.Children.Add(control);
            // Created once the client's container exists (it registers itself with the notification controller).
            if (_popupNotification == null)
                _popupNotification = new PopupNotificationElement();
            _root.Children.Add(_popupNotification);
        }

        public void SetMinimumSize(double width, double height)
        {
            MinWidth = width;
            MinHeight = height;
        }

        public void ShowMainWindow()
        {
            Show();
        }

        protected override void OnClosed(EventArgs e)
        {
            _closed = true;
            base.OnClosed(e);
        }
    }
}
