/*
 * Hidden Windows Forms host for a tray icon that mirrors the state of a Windows service and offers
 * a context menu built from IMenuItem definitions. A cycle task repeatedly calls
 * UpdateServerStatus, which refreshes the ServiceController and asks the injected
 * ServerConnectionState delegate for the server state. When either changes, it re-enables menu
 * items and swaps the icon and tooltip through calls marshalled to the UI thread. Callers must run
 * InitService and InitMenuItems before the form loads, because the poll needs _serviceName and the
 * menu needs its items. On load, a command-line argument can click a menu item, and a registered
 * window message closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;


namespace VideoOS.Mobile.TrayController.Common
{
    public partial class TrayControllerCommon : Form, IStateValuesProviderResource
    {
        /// <summary>
        /// Message id registered from the resource provider's name; WndProc compares every incoming
        /// message against it.
        /// </summary>
        public readonly uint WmAsktrayquit;
        private readonly string[] _args;
        private readonly IResourceProvider _iResourceProvider;
        private ContextMenu _trayMenu;
        /// <summary>
        /// Key XORed with the first command-line argument to recover a menu index, so passing
        /// MagicNumber itself selects index 0.
        /// </summary>
        private const int MagicNumber = 233689661;
        /// <summary>
        /// Server state from the previous poll; null means the service was not running or the
        /// provider threw. It is compared with the new state to detect changes and the
        /// Failure-to-Connected restart.
        /// </summary>
        private MobileServerState? _lastState;
        private ServiceController _mSvc;
        private string _serviceName;
        private ServerConnectionState _serviceStateProvider;
        /// <summary>
        /// Seeded as Stopped, so a first poll against a stopped service with no state redraws
        /// nothing.
        /// </summary>
        private ServiceControllerStatus _lastStatus = ServiceControllerStatus.Stopped;
        private NotifyIcon _trayIcon;
        /// <summary>
        /// Starts empty rather than null so OnDoubleClick's FirstOrDefault works before
        /// InitMenuItems supplies real items.
        /// </summary>
        private IEnumerable<IMenuItem> _menuItems = new List<IMenuItem>();
        private readonly CycleTaskMember _updateStatusThreadMember;
        /// <summary>
        /// Time of the last poll that did work; MinValue lets the first call through.
        /// </summary>
        private DateTime _lastUpdate = DateTime.MinValue;
        /// <summary>
        /// Minimum milliseconds between polls: 100 at start, set to 500 after a successful poll and
        /// to 1000 after an exception.
        /// </summary>
        private int _cycleUpdateTime = 100;
        private readonly StateValuesProvider _stateValuesProvider;
        private string _surveillanceName;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string message);

        public TrayControllerCommon(string[] args, IResourceProvider iResourceProvider)
        {

            InitializeComponent();
            try
            {
                _args = args;
                _iResourceProvider = iResourceProvider;
                _stateValuesProvider = new StateValuesProvider(this);
                
                //initalize and register the quit message used for self termination of second instance of application 
                WmAsktrayquit = RegisterWindowMessage(iResourceProvider.ExitGracefullyWindowsMessage);

                // Sets the static path that ServerConfig uses for every later read and write, so
                // it must come before any menu action that touches the config file.
                ServerConfig.Init(_iResourceProvider.ConfiguratioPath);
                // The cycle task is only created here; TrayController_Load starts it.
                _updateStatusThreadMember = new CycleTaskMember(UpdateServerStatus,null, null, 100);

                // The icon is created before the menu because InitializeMenuItems attaches the
                // menu and the double-click handler to _trayIcon.
                InitializeNotifyIcon();
                InitializeMenuItems();
            }
            catch
            {
                // Any setup failure closes the form; fields assigned after the failing step stay
                // null, which ExitControlForm tolerates.
                ExitControlForm(null, null);
            }
        }

        private void UpdateServerStatus()
        {
            DateTime now = DateTime.UtcNow;
            // Throttle: with the gap at 500, a call 300 ms after the last poll returns at once;
            // only a call past the gap refreshes.
            if ((now - _lastUpdate).TotalMilliseconds <= _cycleUpdateTime) return;
            _lastUpdate = now;
            try
            {
                if (_mSvc == null)
                {
                    // _mSvc is set to null after a failure, so it is rebuilt here from
                    // _serviceName on the next poll.
                    _mSvc = new ServiceController(_serviceName);
                }
                UpdateServiceStatus();
                _cycleUpdateTime = 500;
            }
            catch (Exception)
            {
                // Any exception, including an unknown service name, shows the Missing icon,
                // disables items as if the service were stopped and slows polling to once a
                // second.
                UpdateNotifyIcon(_iResourceProvider.Missing,
                                 string.Format(Messages.MsgErrorUpdatingServiceStatus,
                                               _iResourceProvider.ShortServiceName));
                InitializeMenuItemsState(ServiceControllerStatus.Stopped);
                _cycleUpdateTime = 1000;
                _mSvc = null;
            }
        }

        public event EventHandler OnServiceRestarted;

        protected virtual void InvokeOnServiceRestarted()
        {
            OnServiceRestarted?.Invoke(this, EventArgs.Empty);
        }


        /// <summary>
        /// Replaces the menu definitions and rebuilds the context menu, then shows everything as
        /// stopped with the Failure icon until the first poll reports the real status.
        /// </summary>
        public void InitMenuItems(IEnumerable<IMenuItem> menuItems)
        {
            _menuItems = menuItems;
            InitializeMenuItems();
            InitializeMenuItemsState(ServiceControllerStatus.Stopped);
            UpdateNotifyIcon(ServiceControllerStatus.Stopped, MobileServerState.Failure);
        }

        /// <summary>
        /// Must run before polling starts; the same ServiceController is handed to
        /// TrayServiceController, so menu actions act on the service that is being polled.
        /// </summary>
        public void InitService(string serviceName, ServerConnectionState serviceStateProvider)
        {
            _serviceName = serviceName;
            _mSvc = new ServiceController(serviceName);
            _serviceStateProvider = serviceStateProvider;
            TrayServiceController.Instance.Initialize(_mSvc, _iResourceProvider.ShortServiceName,
                                                      _iResourceProvider.ServiceExeFileName);
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CRR0035:AwaitAwaitableInsideAnotherAwaitable", Justification = "Need to complete the call to the server before killing the tray manager")]
        private void CompletePendingCommandMainThread(string[] args)
        {
            // Re-posts itself to the UI thread because it is called from the delayed command task
            // started in TrayController_Load.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string[]>(CompletePendingCommandMainThread), (object)args);
                return;
            }
            CompletePendingCommand(args);
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CRR0035:AwaitAwaitableInsideAnotherAwaitable", Justification = "Need to complete the call to the server before killing the tray manager")]
        private void CompletePendingCommand(string[] args)
        {
            // With no argument there is no pending command.
            if (args.Length < 1)
            {
                return;
            }
            if (!int.TryParse(args[0], out int index))
            {
                index = -1;
            }
            else
            {
                // Example: an argument equal to MagicNumber ^ 3 gives index 3. A non-numeric
                // argument becomes -1 and is ignored.
                index = index ^ MagicNumber;
            }
            // The index counts every entry of the context menu, including separators and the
            // trailing Exit item, not just IMenuItem positions.
            if (index <= -1 || index >= _trayIcon.ContextMenu.MenuItems.Count) return;
            MenuItem item = _trayIcon.ContextMenu.MenuItems[index];
            // Disabled items, such as a start action while the service runs, are not clicked.
            if (item != null && item.Enabled)
            {
                item.PerformClick();
            }
        }

        /// <summary>
        /// Rebuilds _trayMenu from _menuItems, inserting a separator before each item with
        /// BeginGroup and keeping the IMenuItem in Tag so InitializeMenuItemsState can read its
        /// enabling rules.
        /// </summary>
        private void InitializeMenuItems()
        {
            _trayMenu = new ContextMenu();

            if (_menuItems != null)
            {
                foreach (IMenuItem item in _menuItems)
                {
                    if (item.BeginGroup)
                    {
                        _trayMenu.MenuItems.Add(new MenuItem("-"));
                    }
                    var menuItem = new MenuItem(item.Name, item.OnItemClick)
                    {
                        Tag = item,
                        Name = item.TaTag,
                        DefaultItem = item.IsDefault
                    };

                    _trayMenu.MenuItems.Add(menuItem);
                }
            }

            // Exit is always appended last and has no Tag, so state updates never disable it.
            _trayMenu.MenuItems.Add(new MenuItem(string.Format(Strings.EXIT, _iResourceProvider.ManagerName), ExitControlForm) { Name = "ExitManager" });
            _trayIcon.ContextMenu = _trayMenu;
            _trayIcon.DoubleClick += OnDoubleClick;
        }

        private void OnDoubleClick(object sender, EventArgs args)
        {
            var mouseArgs = args as MouseEventArgs;
            // Only a left-button double-click triggers the default action.
            if (mouseArgs == null || MouseButtons.Left != mouseArgs.Button )
            {
                return;
            }
            // Looking for the default item in the menu items
            IMenuItem defaultItem = _menuItems.FirstOrDefault(item => item.IsDefault);
            if (defaultItem == null)
            {
                return;
            }
            // Looking for the correspondent menu item and check if it is enabled just in case
            MenuItem menuItem = null;
            // The default entry is looked up by DefaultItem so its Enabled flag, which
            // InitializeMenuItemsState keeps in step with the service status, can gate the action.
            foreach (MenuItem item in _trayMenu.MenuItems)
            {
                if (item.DefaultItem)
                {
                    menuItem = item;
                    break;
                }
            }
            if (menuItem == null || !menuItem.Enabled)
            {
                return;
            }
            // The default action for the default item
            defaultItem.OnItemClick( sender,  args);
        }

        private void InitializeNotifyIcon()
        {
            // _trayMenu is still null on this first call; InitializeMenuItems assigns the real
            // menu right afterwards.
            _trayIcon = new NotifyIcon
            {
                Text = _iResourceProvider.ApplicationName,
                Icon = _iResourceProvider.ServicePending,
                ContextMenu = _trayMenu,
                Visible = true
            };
        }

        /// <summary>
        /// Reads a fresh status once through Refresh and asks for the connection state only when
        /// the service is Running. The menu and icon are redrawn only when the state or the status
        /// differs from the last poll.
        /// </summary>
        private void UpdateServiceStatus()
        {
            _mSvc.Refresh();
            MobileServerState? state = GetServiceConnectionState(_mSvc.Status == ServiceControllerStatus.Running, out _surveillanceName);

            if (state != _lastState || _mSvc.Status != _lastStatus)
            {
                // Any non-null state counts as a server connection, Failure included, so items
                // with RequiresServerConnection are enabled whenever the provider answered.
                InitializeMenuItemsState(_mSvc.Status, state.HasValue);
                UpdateNotifyIcon(_mSvc.Status, state);
            }

            // Must run before _lastState is overwritten, since it compares the new state with the
            // previous one.
            CheckServiceRestart(state);
            _lastState = state;
            _lastStatus = _mSvc.Status;
        }

        private void UpdateNotifyIcon(ServiceControllerStatus status, MobileServerState? state)
        {
            Icon icon;
            string text;
            _stateValuesProvider.GetTextAndIcon(status, state, out text, out icon);
            UpdateNotifyIcon(icon, text);
        }

        private void UpdateNotifyIcon(Icon icon, string text)
        {
            // Called from the poll as well as from the UI; off the UI thread it posts itself with
            // BeginInvoke and returns, so the change lands later.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Icon, string>(UpdateNotifyIcon), new object[] { icon, text });
                return;
            }
            _trayIcon.Icon = icon;
            SetNotifyIconText(_trayIcon, text);
        }

        private void InitializeMenuItemsState(ServiceControllerStatus status, bool serviceConnection = false)
        {
            // We check if we are on the main thread, if not we call ourself there...
            if (InvokeRequired)
            {
                BeginInvoke(new Action<ServiceControllerStatus, bool>(InitializeMenuItemsState), new object[] { status, serviceConnection });
                return;
            }

            foreach (MenuItem item in _trayMenu.MenuItems)
            {
                IMenuItem menuItem = item.Tag as IMenuItem;
                if (menuItem == null) continue;
                // Example: an item whose EnabledStatuses holds only Stopped is disabled while the
                // service is Running. An item that also requires a connection is disabled too when
                // serviceConnection is false.
                item.Enabled = menuItem.EnabledStatuses.Contains(status);
                if (menuItem.RequiresServerConnection)
                {
                    item.Enabled = item.Enabled && serviceConnection;
                }
            }
        }

        //used to set the tooltip text of the notification  icon.
        public static void SetNotifyIconText(NotifyIcon ni, string text)
        {
            // Example: a 200-character text becomes its first 124 characters plus "...", 127 in
            // total. Texts of up to 127 characters are kept as they are.
            if (text.Length >= 128) text = text.Substring(0, System.Math.Min(text.Length, 124)) + @"...";
            Type t = typeof(NotifyIcon);
            // Writes NotifyIcon's private text field by reflection, which avoids the length limit
            // of the public Text property; if the field is not found, the text is left unchanged.
            FieldInfo hidden = t.GetField(@"text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (hidden != null) hidden.SetValue(ni, text);
            FieldInfo add = t.GetField(@"added", BindingFlags.NonPublic | BindingFlags.Instance);
            // The shell icon is refreshed only when the icon has already been added to the tray.
            if ((add != null) && ((bool)add.GetValue(ni)))
                t.GetMethod(@"UpdateIcon", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ni, new object[] { true });
        }

        private void CheckServiceRestart(MobileServerState? state)
        {
            // Fires only on a direct Failure-to-Connected change between two consecutive polls.
            // Failure, then null, then Connected does not fire, because the null poll resets
            // _lastState.
            if (state.HasValue && _lastState.HasValue && _lastState == MobileServerState.Failure && state == MobileServerState.Connected)
            {
                InvokeOnServiceRestarted();
            }
        }

        private MobileServerState? GetServiceConnectionState(bool serviceIsRunning, out string surveillanceName)
        {
            MobileServerState? state = null;
            surveillanceName = string.Empty;
            if (serviceIsRunning)
            {
                try
                {
                    // Exceptions from the provider are swallowed and leave null, which callers
                    // treat like a stopped service.
                    state = _serviceStateProvider(out surveillanceName);
                }
                catch
                {
                    // If connection lost without service stop, status remain running.
                    // Relate on connection state for the missing status on notification menu
                    // At this stage consider it as connection lost, it may require more enhancements in a future....  
                    // All other exceptions indicate a connection to service failure. Then indicate that on the notification menu
                }
            }
            return state;
        }

        public void ExitControlForm(object sender, EventArgs e)
        {
            // Null-conditional because the constructor calls this from its catch block, possibly
            // before the cycle task exists.
            _updateStatusThreadMember?.SignalTaskToStop();
            // A failure during setup comes here before the tray icon exists.
            if (_trayIcon != null) _trayIcon.Visible = false;
            Close();
        }

        private void TrayController_Load(object sender, EventArgs e)
        {
            Visible = false; // Hide the main windows (there is no need to use it, all actions are initiated from the tray)
            ShowInTaskbar = false;
            
            // Polling begins only once the form loads.
            _updateStatusThreadMember.StartTask();
            var cmdThread = new Task(() =>
            {
                Thread.Sleep(2000); //sleep 2 sec to allow the tray to open before processing any instructions in the command line
                CompletePendingCommandMainThread(_args);
            });
            cmdThread.Start();
            // Runs one compaction at once; the designer's timer repeats it every 60 seconds.
            OnLohCleanupTimerTick(sender, e);
        }
        private void TrayController_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops polling on every close, including a close that ExitControlForm did not start.
            _updateStatusThreadMember?.SignalTaskToStop();
        }


        protected override void WndProc(ref Message m)
        {

            // The quit message is handled here and is not passed on to the base WndProc.
            if (m.Msg == WmAsktrayquit)
            {
               ExitControlForm(null, null);
            }
            else
            {
                base.WndProc(ref m);
            }
        }


        public IResourceProvider ResourceProvider => _iResourceProvider;
         
        /// <summary>
        /// Set by each poll from the provider; empty when the service is not running or the
        /// provider threw.
        /// </summary>
        public string SurveillanceName => _surveillanceName;

        private void OnLohCleanupTimerTick(object sender, EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // CompactOnce applies to the next blocking full collection, which the explicit
                // GC.Collect forces; the setting then reverts to its default. The work runs as a
                // task, so the timer tick returns at once.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
            });
        }
    }
}
