using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.StartScreen.resources;
using VideoOS.Diagnostics.Logging;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.StartUpScreen;

namespace VideoOS.RemoteClient.StartScreen
{
    /// <summary>
    /// Interaction logic for NewStartScreen.xaml
    /// </summary>
    public partial class NewStartScreen : Window, IDisposable, IStartScreen
    {
        private readonly TimeSpan CLOSE_ENABLED_DELAY = new TimeSpan(0, 0, 10);
        private TimeSpan _enableCloseButtonDelay;
        private DateTime _enableCloseButtonTime;
        private readonly ILog _logger;
        private readonly StartScreenModel _logicObject;
        private DispatcherTimer _timer;
        private LoadCompletedEventHandler _hideScrollBarsAction;
        private bool _disposed;
        
        public NewStartScreen()
            : base()
        {
            _logger = LogManager.GetLogger("CustomStartScreen");
            _logger.LogInfo("************ CustomStartScreen ************");

            // Update UI (xaml, naming conventions on controls)
            this.InitializeComponent();

            // License and product info come from the application controllers, so those must be set
            // up before this window is constructed.
            _logicObject = new StartScreenModel(GetSystemLicenseInfo(), GetServerProductInfo(), LanguageControl.SelectedLanguage);

            //correct window's direction
            this.FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        /// <summary>
        /// Changes the webbrowser settings.
        /// </summary>
        private void ConfigureWebBrowserControl()
        {
            //define a method to hide the scrollbars
            _hideScrollBarsAction = (sender, args) =>
            {
                //get current HTML document that's being displayed
                dynamic doc = ContentDisplay.Document;

                //hide scrollbars from that document
                try
                {
                    doc.body.style.overflow = "hidden";
                }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException ex)
                {
                    // Runs inside LoadCompleted, so this exception surfaces from the browser's
                    // load event rather than from ConfigureWebBrowserControl.
                    throw new InvalidOperationException("Could not disable scrollbars for nag screen because of runtime binding exception : " + ex.Message, ex);
                }
            };

            //start navigating to about:blank
            ContentDisplay.Navigate("about:blank");

            //get native browser object
            System.Reflection.FieldInfo aField = typeof (System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // Reads a private field of the WPF WebBrowser; if the framework renames it, this
            // throws here.
            if ( aField == null )
            {
                throw new InvalidOperationException("Could not get native browser field from WPF WebBrowser in nag screen");
            }

            //wait up to 5 seconds for the native browser object to initialize
            var limit = DateTime.UtcNow.AddSeconds(5);
            object nativeBrowserObj;

            // The native browser object exists only once navigation to about:blank has started, so
            // this polls every half second for up to five seconds.
            do
            {
                nativeBrowserObj = aField.GetValue(ContentDisplay);

                //got a handle to the object so we can eliminate scripting errors
                if (nativeBrowserObj != null)
                {
                    // Setting Silent on the native browser suppresses script error dialogs from
                    // the embedded page.
                    nativeBrowserObj.GetType()
                        .InvokeMember("Silent",
                            System.Reflection.BindingFlags.SetProperty, 
                            null, 
                            nativeBrowserObj, 
                            new object[] {true}, 
                            CultureInfo.CurrentCulture);

                    break;
                }

                // Join on the current thread blocks the UI thread for the wait while still pumping
                // COM messages.
                Thread.CurrentThread.Join(TimeSpan.FromSeconds(0.5));
            } while (DateTime.UtcNow < limit);

            if (nativeBrowserObj == null)
            {
                throw new InvalidOperationException("Could not complete action to suppress scripting errors in nag screen");
            }

            //eliminate scrollbars
            ContentDisplay.LoadCompleted += _hideScrollBarsAction;
        }
        
        /// <summary>
        /// Loads the appropriate video into the browser control.
        /// </summary>
        private void InitializeBrowser()
        {
            // Resolved before the browser is configured, so the reachability probe runs before the
            // about:blank wait.
            string url = _logicObject.GetBrowserUrl();

            ConfigureWebBrowserControl();

            ContentDisplay.Navigate(new Uri(url, UriKind.Absolute));
            webAddress.Text = url;
        }

        /// <summary>
        /// Configures a timer for toggling the close button on.
        /// </summary>
        private void SetCloseButtonTimer()
        {
            _timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
            _timer.IsEnabled = false;
            _timer.Interval = TimeSpan.FromSeconds(0.1);
            // The deadline is taken when the timer is set up, not when it starts ticking, so time
            // spent before Loaded counts toward the delay.
            _enableCloseButtonTime = DateTime.Now.Add(_enableCloseButtonDelay);
            // TimeSpan.Seconds is only the seconds component, so delays of a minute or more would
            // show wrongly; ten seconds shows 10.
            TimerDisplay.Text = string.Format(LanguageControl.SelectedLanguage, Strings.EnableTimerText, _enableCloseButtonDelay.Seconds);
            _timer.Tick += _timer_Tick;
        }

        /// <summary>
        /// Either enables the close button or updates the info text with the latest time.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // Checked every 0.1 s; with a zero delay the first tick enables both close buttons at
            // once.
            if (DateTime.Now >= _enableCloseButtonTime)
            {
                TimerDisplay.Text = "";
                CloseBtn.IsEnabled = true;
                TopCloseBtn.IsEnabled = true;
                ((DispatcherTimer) sender).Stop();
            }
            else
            {
                var timeRemaining = _enableCloseButtonTime - DateTime.Now;
                // Adds one so the display rounds up: 9.4 s remaining shows 10 and never shows 0
                // before the buttons unlock.
                TimerDisplay.Text = string.Format(LanguageControl.SelectedLanguage, Strings.EnableTimerText, timeRemaining.Seconds + 1);
            }
        }

        public void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //displays the dialog during application startup
        //(starts a timer for toggling the close button and loads text)
        public bool? ShowStartScreen()
        {
            // The delay must be set before SetCloseButtonTimer, which computes the deadline from
            // it.
            _enableCloseButtonDelay = CLOSE_ENABLED_DELAY;

            InitializeBrowser();
            SetCloseButtonTimer();
            return ShowDialog();
        }
        
        //displays the dialog in the response to an 'about' request
        //(already enables the button)
        public bool? ShowAboutBox()
        {
            _enableCloseButtonDelay = TimeSpan.Zero;

            // The about box skips InitializeBrowser, so the browser is never navigated and no
            // LoadCompleted handler is attached.
            SetCloseButtonTimer();

            return ShowDialog();
        }

        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            //if the application is being opened when it shouldn't,
            //shut it down
            if (_logicObject.WindowShouldBeClosed())
            {
                _logger.LogWarning("Tried opening the start screen when both a license and Care Plus package are present. Forcing the start screen to close.");

                // Close does not return here, so the timer is still started; it stops on its first
                // tick once the deadline has passed.
                Close();
            }

            // Started only on Loaded so the countdown ticks while the window is visible; _timer
            // must already exist, so a Show method has to run first.
            _timer.Start();
        }
        
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        internal static ServerProductInfo GetServerProductInfo()
        {
            return VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.ServerProductInfo;
        }
        
        internal static SystemLicenseInfo GetSystemLicenseInfo()
        {
            // Passes true (exceptions handled) to GetSystemLicenseInfoAsync, run on the thread pool so that its
            // continuations never wait for this UI thread.
            return System.Threading.Tasks.Task.Run(() => VideoOS.RemoteClient.Application.Application.ControllerManager.ServerCommandController.GetSystemLicenseInfoAsync(CancellationToken.None, true)).Result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

	    protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    // Guarded by _disposed so the handler is removed and the browser disposed at
                    // most once; _hideScrollBarsAction is null if the browser was never
                    // configured, and removing null is a no-op.
                    ContentDisplay.LoadCompleted -= _hideScrollBarsAction;
                    ContentDisplay.Dispose();
                }
            }

            _disposed = true;         
        }
    }
}
