/*
 * Runs a hidden form that owns a tray icon for controlling and monitoring a Windows service
 * through a service controller and a remote client. The constructor builds the icon and its
 * context menu, takes a first status reading, starts a timer, and may replay a menu command passed
 * on the command line. Each timer tick refreshes the service status and the connection state
 * reported by the client, then updates the icon, the tooltip and which menu items are enabled.
 * Menu handlers start, stop or restart the service, open the log, export and web client locations
 * returned by the client, and show dialogs that change credentials, ports or the certificate, most
 * of them followed by a service restart. When the process lacks administrator rights, privileged
 * items prompt and relaunch the executable elevated, passing the clicked item's index masked by
 * XOR so the new instance can click that item.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
#region API Namespaces
using VideoOS.Mobile.MetaChannel.CommEnties;
using VideoOS.Mobile.Utilities.Certificates;
using VideoOS.Mobile.TrayController.TrayIconClient;
#endregion
using VideoOS.Mobile.TrayIconComm;
using VideoOS.Mobile.TrayController.Utilities;
using VideoOS.Mobile.Encryption;
using System.Text;

using VideoOS.Mobile.TrayController.Resources;

namespace VideoOS.Mobile.TrayController
{
	/// <summary>
	/// Hidden borderless form that owns the tray icon and its menu; all work runs on its UI thread,
	/// including the blocking waits in RestartService.
	/// </summary>
	public class TrayController : Form
	{
        #region Private Fields
		/// <summary>
		/// Container that owns serviceTimer and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;		
		private Timer serviceTimer;		
		/// <summary>
		/// Name the ServiceController uses to look up the Windows service; every start, stop,
		/// restart and status query goes through a controller made from it.
		/// </summary>
		private readonly string SERVICE_NAME = "Calbevia Mobile Service";
		/// <summary>
		/// Length passed to GetFixedString for tooltip text; longer strings are cut to one
		/// character less than this.
		/// </summary>
		private readonly uint MAX_HINT_LENGTH = 64;

		private NotifyIcon trayIcon;
		private ContextMenu trayMenu;
		private MenuItem mStart;
		private MenuItem mStop;
		private MenuItem mRestart;
		/// <summary>
		/// Connection state seen on the previous status update. It starts as Initializing, so the
		/// first Connected reading after launch counts as a transition in CheckServiceRestart.
		/// </summary>
		private VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState _lastState = VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.Initializing;

		private MenuItem mStatus;
		private MenuItem mHelp;

		/// <summary>
		/// Items that are enabled only while the service is running (see SetCommonMenuItemsState);
		/// the start, stop, restart, help and exit items are kept out of this list.
		/// </summary>
		private List<MenuItem> commonMenuItems = new List<MenuItem>();
		

		private System.Drawing.Icon mDirIconStopped;
		private System.Drawing.Icon mDirIconRunning;
		private System.Drawing.Icon mDirIconPending;
		private System.Drawing.Icon mDirIconStopping;

        /// <summary>
        /// Read once in the constructor; decides whether privileged menu items get their real
        /// handlers or the elevation prompt.
        /// </summary>
        private bool mIsAdministrator;

		/// <summary>
		/// XOR mask applied to a menu index before it is passed to the relaunched elevated
		/// instance, and applied again by CompletePendingCommand to recover it; because XOR is its
		/// own inverse, index 7 masked twice gives 7 again.
		/// </summary>
		private int commandXorMask = 233689661;

		/// <summary>
		/// Each dialog field below holds at most one open instance; its handler activates the
		/// existing form instead of opening a second one while it is not disposed.
		/// </summary>
		private Form _aboutForm;
        private ChangeCertificateForm _certForm;
		private SurveillanceServerForm _credentialsForm;
		private ShowChangePortForm _portsForm;
		private StatusForm _statusForm;
		private UACPromptForm _uacForm;
		/// <summary>
		/// Set to null by serviceTimer_Tick after a failed update and recreated on the next tick.
		/// </summary>
		private System.ServiceProcess.ServiceController mSvc;
		/// <summary>
		/// Remote client used for connection state, URLs, paths, ports, credentials, status and
		/// version.
		/// </summary>
		private TrayIconClient.TrayIconServiceClient _wcfClient;
        #endregion
		/// <summary>
		/// Disposing the components container also disposes serviceTimer, which was created inside
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
        
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{			
			this.components = new System.ComponentModel.Container();
			this.serviceTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// serviceTimer
			// 
			this.serviceTimer.Tick += new System.EventHandler(this.serviceTimer_Tick);
			// 
			// TrayController
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "TrayController";
			this.Text = "XPMO Server Controller";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TrayController_FormClosing);
			this.Load += new System.EventHandler(this.TrayController_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Constructors
		/// <summary>
		/// Order matters here: the notify icon must exist before InitializeMenuItems replaces its
		/// menu, mIsAdministrator must be known before handlers are chosen, and mSvc and _wcfClient
		/// must exist before the first status update. Any exception hides the icon and closes the
		/// form.
		/// </summary>
		public TrayController(string[] args)
		{
			InitializeComponent();		
			try
			{
				// Create a simple tray menu with only one item.
				trayMenu = new ContextMenu();
				// Placeholder menu holding only Exit; InitializeMenuItems replaces it with the
				// full menu.
				trayMenu.MenuItems.Add("Exit", new EventHandler(this.ExitControlForm));

				// Get directly icon files.
                mDirIconStopped = ImageResources.XPMOStopped;

                mDirIconRunning = ImageResources.XPMORunning;

                mDirIconPending = ImageResources.XPMOPending;

                mDirIconStopping = ImageResources.XPMOStopping;

				mSvc = GetControllerToMobileService();

				// Check the if the application has been run as an administrator.
                mIsAdministrator = IsRunAsAdministrator();

				InitializeNotifyIcon();
				InitializeMenuItems();

				_wcfClient = new TrayIconServiceClient();

                // A failed first reading is ignored; the timer retries and shows the error state
                // itself.
                try
                {
                    UpdateServiceStatus();
                }
                catch
                { }

				// From here on each tick sets its own interval: 100 ms after a successful update,
				// 1000 ms after a failure.
				serviceTimer.Start();

				// Runs last, so the replayed item sees the enable states from the status update
				// just made.
				CompletePendingCommand(args);
			}
			catch
			{
				ExitControlForm(null,null);
			}
		}

		/// <summary>
		/// Creates a new controller on each call; the timer also uses it to recover after mSvc was
		/// cleared.
		/// </summary>
		private ServiceController GetControllerToMobileService()
		{
			return new System.ServiceProcess.ServiceController(SERVICE_NAME);
		}
        #endregion

        #region private methods
		/// <summary>
		/// Replays a menu click requested by a non-elevated instance. It acts only when at least
		/// one argument is present and this process is an administrator. The first argument is
		/// parsed as an integer and XORed with commandXorMask to get the menu index; a non-numeric
		/// argument becomes -1. The item is clicked only when the index lies within the context
		/// menu and the item is enabled, so a replayed Start is ignored while the service runs.
		/// </summary>
		private void CompletePendingCommand(string[] args)
		{
			// Check the if command has been specified and 
			// the application has been run as an administrator.
			if ((1 > args.Length) || !mIsAdministrator)
				return;

			int iCommand;
			
			if (int.TryParse(args[0], out iCommand))
			{
				iCommand = iCommand ^ commandXorMask;
			}
			else // Invalid command.
			{
				iCommand = -1;
			}

			// An index of -1, which CommonMenuClick sends for a sender that is not a menu item,
			// decodes back to -1 and is rejected here.
			if ((iCommand > -1) && (iCommand < trayIcon.ContextMenu.MenuItems.Count))
			{
				MenuItem mCommand = trayIcon.ContextMenu.MenuItems[iCommand];
				if ((null != mCommand) && (mCommand.Enabled))
				{
					mCommand.PerformClick();
				}
			}
		}

		/// <summary>
		/// True only when the current process token is in the built-in Administrators role; under
		/// UAC, a non-elevated process run by an administrator account returns false.
		/// </summary>
		private bool IsRunAsAdministrator()
		{
			WindowsIdentity wi = WindowsIdentity.GetCurrent();
			WindowsPrincipal wp = new WindowsPrincipal(wi);

			return wp.IsInRole(WindowsBuiltInRole.Administrator);
		}
		
		/// <summary>
		/// Creates a menu item and registers it in commonMenuItems, so its enabled state follows
		/// the service state.
		/// </summary>
		private MenuItem AddCommonMenuItem(string heading, System.EventHandler handler)
		{
			MenuItem item = new MenuItem(heading, handler);
			commonMenuItems.Add(item);
			return item;
		}

		/// <summary>
		/// Chooses the click handler once, when the menu is built: administrators get the real
		/// action, others get CommonMenuClick, which asks for elevation and relaunches.
		/// </summary>
		private System.EventHandler SelectEventHandler(System.EventHandler customHandler)
		{
			if (mIsAdministrator)
			{
				return new System.EventHandler(customHandler);
			}
			else  // The application needs to request for administrative privileges.
			{				
				return new System.EventHandler(this.CommonMenuClick);				
			}
		}

		/// <summary>
		/// Builds the context menu in a fixed order. Each item's position is its MenuItem.Index,
		/// which is the number sent to an elevated instance, so reordering items changes which
		/// command a relaunch performs. Double-clicking the icon shows the status window.
		/// </summary>
		private void InitializeMenuItems()
		{
			MenuItem[] items;
			try
			{
				// Exactly 19 slots: 18 are filled with post-increment, then Exit goes at index 18
				// without incrementing.
				items = new MenuItem[19];

				int iIndex = 0;

				// Start, stop and restart are kept in fields so UpdateServiceStatus can enable
				// them by service state; they are not in commonMenuItems.
				mStart = new MenuItem(Strings.STARTSERVICE,
					this.SelectEventHandler(new System.EventHandler(StartService)));

				mStop = new MenuItem(Strings.STOPSERVICE,
					this.SelectEventHandler(new System.EventHandler(StopService)));

				mRestart = new MenuItem(Strings.RESTARTSERVICE,
					this.SelectEventHandler(new System.EventHandler(RestartService)));

				// Help never needs elevation and is not in commonMenuItems, so it stays enabled in
				// every state.
				mHelp = new MenuItem(Strings.OPENHELP,
					new System.EventHandler(OpenHelp));


				// This item is position 0; separators are items too and take indices.
				items[iIndex++] = AddCommonMenuItem(Strings.OPENWEBCLIENT,
					new System.EventHandler(OpenWebClient));
				items[iIndex++] = new MenuItem("-");

				items[iIndex++] = mStart;
				items[iIndex++] = mStop;
				items[iIndex++] = mRestart;

				items[iIndex++] = new MenuItem("-");				

				items[iIndex++] = AddCommonMenuItem(Strings.SURVEILLANCESERVER,
					this.SelectEventHandler(new EventHandler(ChangeSurveillanceServer)));
				
				items[iIndex++] = AddCommonMenuItem(Strings.SHOWCHANGEPORT,
					this.SelectEventHandler(new EventHandler(ShowChangePort)));
				
				items[iIndex++] = AddCommonMenuItem(Strings.CHANGECERTIFICATE,
					this.SelectEventHandler(new EventHandler(ChangeCertificate)));


				items[iIndex++] = new MenuItem("-");

				items[iIndex++] = AddCommonMenuItem(Strings.OPENDAILYLOG,
					new System.EventHandler(OpenDailyLog));

				items[iIndex++] = AddCommonMenuItem(Strings.OPENLOGFOLDER,
					new System.EventHandler(OpenLogFolder));

				items[iIndex++] = AddCommonMenuItem(Strings.OPENEXPORTFOLDER,
					new System.EventHandler(OpenExportFolder));

				items[iIndex++] = new MenuItem("-");

				mStatus = AddCommonMenuItem(Strings.SHOWSTATUS,
					new System.EventHandler(ShowStatus));
				// Marks Status as the default item; double-click also calls ShowStatus.
				mStatus.DefaultItem = true;
				items[iIndex++] = mStatus;

				items[iIndex++] = new MenuItem("-");

				items[iIndex++] = mHelp;

				items[iIndex++] = AddCommonMenuItem(Strings.ABOUT,
					new System.EventHandler(ShowAboutBox));
				
				// Exit, at index 18, is not in commonMenuItems and is never routed through
				// elevation.
				items[iIndex] = new MenuItem(Strings.EXIT, 
					new System.EventHandler(this.ExitControlForm));

				ContextMenu cMenu = new ContextMenu(items);
				trayIcon.ContextMenu = cMenu;
				trayIcon.DoubleClick += new EventHandler(ShowStatus);
			}
			catch 
			{ 
				throw;
			}
		}
        
		/// <summary>
		/// Shows the icon with the pending image and the placeholder menu until the first status
		/// update sets the real image.
		/// </summary>
		private void InitializeNotifyIcon()
		{
			trayIcon = new NotifyIcon();
			trayIcon.Text = Strings.APPLICATIONNAME;
			trayIcon.Icon = mDirIconPending;
			trayIcon.ContextMenu = trayMenu;

			trayIcon.Visible = true;
		}

		/// <summary>
		/// Enables or disables every registered common item at once.
		/// </summary>
		private void SetCommonMenuItemsState(bool state)
		{
			foreach (MenuItem item in commonMenuItems)
			{
				item.Enabled = state;
			}
		}

		/// <summary>
		/// Refreshes the cached service status, then sets the menu and the icon. Start is enabled
		/// only when Stopped, Stop and Restart only when Running, and all three are off while
		/// pending. For a running service, the client's connection state picks the icon:
		/// Initializing shows pending, NotConnected the disconnected image, anything else the
		/// running one. Other statuses, such as Paused, fall through to the stopped icon.
		/// </summary>
		private void UpdateServiceStatus()
		{
			try
			{
				// Without Refresh, Status keeps returning the value cached when the controller
				// last read it.
				mSvc.Refresh();

				// Example: Running gives Stop and Restart enabled and Start disabled; StopPending
				// disables all three.
				bool isPending = ((mSvc.Status == ServiceControllerStatus.StartPending) ||
					(mSvc.Status == ServiceControllerStatus.StopPending));
				mStart.Enabled = ((!isPending) && (ServiceControllerStatus.Stopped == mSvc.Status));
				mStop.Enabled = ((!isPending) && (ServiceControllerStatus.Running == mSvc.Status));

				mRestart.Enabled = mStop.Enabled;

				// The client is queried only when the service is running; otherwise Connected is
				// returned.
				VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState state = GetServiceConnectionState(mStop.Enabled);

				if (isPending)
				{
					if (mSvc.Status == ServiceControllerStatus.StartPending)
					{
						trayIcon.Icon = mDirIconPending;
						trayIcon.Text = GetFixedString(Strings.APPLICATIONNAME + " - " + Strings.NOTIFYTEXTSTARTING,
							MAX_HINT_LENGTH);
					}
					else
					{
						trayIcon.Icon = mDirIconStopping;
						trayIcon.Text = GetFixedString(Strings.APPLICATIONNAME + " - " + Strings.NOTIFYTEXTSTOPPING,
							MAX_HINT_LENGTH);
					}
				}
				else if (mStop.Enabled)
				{
					if (VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.Initializing == state)
					{
						trayIcon.Icon = mDirIconPending;
                        trayIcon.Text = GetFixedString(Messages.MsgServiceInitializing,
							MAX_HINT_LENGTH);
					}
					else if (VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.NotConnected == state)
					{
						trayIcon.Icon = ImageResources.XPMODisconnected;
						trayIcon.Text = GetFixedString(Messages.MsgServiceNotConnected,
							MAX_HINT_LENGTH);
					}
					else
					{
						trayIcon.Icon = mDirIconRunning;
						trayIcon.Text = GetFixedString(Strings.APPLICATIONNAME + " - " + Strings.NOTIFYTEXTRUNNING,
							MAX_HINT_LENGTH);
					}
				}
				else
				{
					trayIcon.Icon = mDirIconStopped;
					trayIcon.Text = GetFixedString(Strings.APPLICATIONNAME + " - " + Strings.NOTIFYTEXTSTOPPED,
						MAX_HINT_LENGTH);
				}

				// Common items follow Stop, so they are usable only while the service runs.
				SetCommonMenuItemsState(mStop.Enabled);

				// Compares against the previous update's state and may rewrite the web client
				// shortcuts.
				CheckServiceRestart(state);
			}
			catch (Exception x)
			{
				throw x;
			}
		}
		/// <summary>
		/// Calls OnServiceRestarted only on the transition from Initializing to Connected, then
		/// stores the new state. Example: a running service reporting Initializing on one tick and
		/// Connected on the next triggers it once, while Connected followed by Connected does not.
		/// </summary>
		private void CheckServiceRestart(VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState state)
		{
			// Check for a server restart or if the connection to the server has been lost.
			if ((VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.Initializing == _lastState) &&
				(VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.Connected == state))
			{
				OnServiceRestarted();
			}

			_lastState = state;
		}

		/// <summary>
		/// Returns Connected without a remote call when the service is not running. When it is
		/// running, any exception from the client counts as NotConnected, so an unreachable service
		/// shows the disconnected icon instead of failing the update.
		/// </summary>
		private VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState GetServiceConnectionState(bool serviceIsRunning)
		{
            VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState state = VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.Connected;

			if (!serviceIsRunning)
				return state;

			try
			{
				state = _wcfClient.ServerConnectionState();
			}
			catch
			{
				state = VideoOS.Mobile.TrayIconComm.TrayComm.MobileServerState.NotConnected;
			}

			return state;
		}		

		/// <summary>
		/// Handler for privileged items when the process is not elevated. It shows the prompt
		/// dialog and, on OK, passes the clicked item's index in the context menu to
		/// ElevatePrivileges, or -1 if the sender is not a MenuItem. A second click while the
		/// prompt is open activates it instead, and the prompt is disposed in all cases.
		/// </summary>
		private void CommonMenuClick(object sender, System.EventArgs e)
		{
			if ((null != _uacForm) && (!_uacForm.IsDisposed))
			{
				_uacForm.Activate();
				return;
			}
			
			try
			{
				_uacForm = new UACPromptForm();

				if (DialogResult.OK == _uacForm.ShowDialog())
				{
					
					int iButtonIndex = -1;
					if (sender is System.Windows.Forms.MenuItem)
						iButtonIndex = ((MenuItem)sender).Index;

					ElevatePrivileges(iButtonIndex);
				}
			}
			finally
				{
					_uacForm.Dispose();
				}
		}

		/// <summary>
		/// Closes this instance's form and starts the same executable through the shell with the
		/// runas verb, passing the masked index as the only argument. Whether or not the start
		/// throws (Process.Start raises Win32Exception when the elevation prompt is declined), this
		/// application then exits.
		/// </summary>
		private void ElevatePrivileges(int commandIndex)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo();

			// The runas verb only takes effect through the shell, hence UseShellExecute.
			startInfo.UseShellExecute = true;
			startInfo.WorkingDirectory = Environment.CurrentDirectory;
			startInfo.FileName = Application.ExecutablePath;			
			startInfo.Verb = "runas"; // request for elevation of privileges.
			// Example: index 2 (Start) is sent masked, and CompletePendingCommand unmasks it back
			// to 2.
			startInfo.Arguments = (commandIndex^commandXorMask).ToString();
			try
			{
				ExitControlForm(this, new System.EventArgs()); // Exit the current instance first.
				Process.Start(startInfo);				
			}
			catch // Exit the current instance so the new one will run with elevated privileges.
			{
				Application.Exit();
			}

			Application.Exit(); // Exit the current instance.
		}

		/// <summary>
		/// Returns s unchanged when its length is at most len, otherwise its first len-1
		/// characters; with len 64, a 64-character text stays whole while a 70-character one
		/// becomes 63. A null s throws.
		/// </summary>
		private string GetFixedString(string s, uint len)
		{
			if (s.Length <= len)
				return s;

			return s.Substring(0, ((int)len - 1));
		}

		/// <summary>
		/// Asks the client for the web client URL and, only on success, rewrites the target of
		/// existing shortcuts with that name on the all-users desktop and in the all-users Start
		/// menu folder; missing shortcuts are not created. Any error is swallowed.
		/// </summary>
		private void UpdateWebClientTargets()
		{
			try
			{
				string wcUrl;

				VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode ret = _wcfClient.GetWebClientUrl(out wcUrl);
				if (VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_succeeded != ret)
				{
					return;
				}

				string linkPath = string.Format("{0}\\{1}",
					Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory),
					VideoOS.Mobile.TrayIconComm.TrayComm.WEB_CLIENT_SHORTCUT_NAME);

				if (File.Exists(linkPath))
				{
					IWshRuntimeLibrary.WshShell wsh;
					// Creates the COM object registered under this CLSID, casts it to WshShell and
					// opens the existing shortcut file; setting TargetPath and calling Save write
					// the URL back into it.
					Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
					wsh = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(shellType);
					dynamic shortcut = wsh.CreateShortcut(linkPath);

                    shortcut.TargetPath = wcUrl;
                    shortcut.Save();
				}

				linkPath = string.Format("{0}\\{1}\\{2}",
					Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu),
					VideoOS.Mobile.TrayIconComm.TrayComm.START_MENU_COMPANY_FOLDER,
					VideoOS.Mobile.TrayIconComm.TrayComm.WEB_CLIENT_SHORTCUT_NAME);

				if (File.Exists(linkPath))
				{
					IWshRuntimeLibrary.WshShell wsh;
					Type shellType = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));
					wsh = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(shellType);
					dynamic shortcut = wsh.CreateShortcut(linkPath);

                    shortcut.TargetPath = wcUrl;
                    shortcut.Save();
				}
			}
			catch
			{ }
		}		

		/// <summary>
		/// Stops the timer first so no tick touches the icon during close, and hides the icon so it
		/// leaves the notification area before the form closes.
		/// </summary>
		public void ExitControlForm(object sender, System.EventArgs e)
		{
			if (null != serviceTimer)
				serviceTimer.Stop();

			trayIcon.Visible = false;
			Close();
		}

		/// <summary>
		/// Keeps the borderless form invisible and off the taskbar, so only the tray icon is shown.
		/// </summary>
		private void TrayController_Load(object sender, EventArgs e)
		{			
			this.Visible = false;
			ShowInTaskbar = false;
		}

		/// <summary>
		/// Opens the URL reported by the client with the shell's default handler; each non-success
		/// code maps to its own message, and codes not listed do nothing.
		/// </summary>
		private void OpenWebClient(object sender, System.EventArgs e)
		{
            try
            {
                string wcUrl;

                VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode ret = _wcfClient.GetWebClientUrl(out wcUrl);

                switch (ret)
                {
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_succeeded:

                        Process.Start(wcUrl);
                        
                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Service_not_initialized:

                        TrayUtil.ReportInfo(Messages.MsgServiceNotInitialized);
                        
                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.WebClient_not_referenced:

                        TrayUtil.ReportWarning(Messages.MsgWebClientNotEnabled);
                        
                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_needs_server_connection:

                        TrayUtil.ReportWarning(Messages.MsgOperationNeedsConnection);
                        
                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_failed:

                        TrayUtil.ReportError(Messages.MsgErrorGettingWebUrl);
                        
                        break;
                }
            }
            catch (Exception x)
            {
                TrayUtil.ReportError(Messages.MsgErrorGettingWebUrl + x.Message);
            }
		}

		/// <summary>
		/// Requests a start without waiting; the timer picks up StartPending and then Running on
		/// later ticks.
		/// </summary>
		public void StartService(object sender, System.EventArgs e)
		{
			if (null == mSvc)
				return;
			
			try
			{
				mSvc.Start();
			}
			catch(Exception x)
			{
				TrayUtil.ReportError(Messages.MsgErrorFindingService + x.Message);
			}
		}

		/// <summary>
		/// Stops the service only when it accepts a stop, and otherwise does nothing. Errors show a
		/// fixed message without exception details.
		/// </summary>
		public void StopService(object sender, System.EventArgs e)
		{
			if (null == mSvc)
				return;

			try
			{
				if (mSvc.CanStop)
				{
					mSvc.Stop();
				}
			}
			catch
			{
				TrayUtil.ReportError(Messages.MsgErrorFindingService);
			}
		}

        /// <summary>
        /// Stops the service, updates the icon once so the stopping state shows, then blocks the
        /// calling UI thread until the service is Stopped and again until it is Running;
        /// WaitForStatus without a timeout waits indefinitely. It does nothing when the service
        /// cannot be stopped, for example when it is already stopped. Several dialogs call it to
        /// apply new settings.
        /// </summary>
        public void RestartService(object sender, System.EventArgs e)
		{
			if (null == mSvc)
				return;

			try
			{
				if (mSvc.CanStop)
				{
					mSvc.Stop();

					// The timer cannot tick while this method blocks, so the icon is updated here
					// by hand.
					UpdateServiceStatus();

					mSvc.WaitForStatus(ServiceControllerStatus.Stopped);

					mSvc.Start();

					mSvc.WaitForStatus(ServiceControllerStatus.Running);
				}
			}
			catch
			{
				TrayUtil.ReportError(Messages.MsgErrorFindingService);
			}
		}

		/// <summary>
		/// Reads the current credentials from the client and edits them in a modal dialog. They are
		/// written back only when the dialog returns OK, reports Edited, and at least one of URL,
		/// user name or password differs from the old value. User name and password are encrypted
		/// with PBE before sending; the URL is sent as entered. A successful write restarts the
		/// service.
		/// </summary>
		public void ChangeSurveillanceServer(object sender, System.EventArgs e)
		{
			if ((null != _credentialsForm) && (!_credentialsForm.IsDisposed))
			{
				_credentialsForm.Activate();
				return;
			}            

            try
            {
                string wcfErrorMsg;
                VideoOS.Mobile.TrayIconComm.TrayComm.ServerCredentials currentCredentials = _wcfClient.GetSurveillanceServerCredentials(out wcfErrorMsg);
                // An empty message means success; anything else, including null, is reported and
                // ends the handler here.
                if (string.Empty != wcfErrorMsg)
                {
                    TrayUtil.ReportError(Messages.MsgErrorGettingCredentialsData +
                        wcfErrorMsg);
                    return;
                }

                _credentialsForm = new SurveillanceServerForm(currentCredentials, _wcfClient);
                if ((DialogResult.OK == ((Form)_credentialsForm).ShowDialog()) &&
                    (_credentialsForm.Edited))
                {                    
                    if ((_credentialsForm.OldServerURL != _credentialsForm.ServerURL) ||
                        (_credentialsForm.OldUsername != _credentialsForm.Username) ||
                        (_credentialsForm.OldPassword != _credentialsForm.Password))
                    {
                        // The salt bytes are the UTF-8 encoding of the TrayComm salt constant.
                        PBE encrypt = new PBE(Encoding.UTF8.GetBytes(TrayIconComm.TrayComm.PBE_SALT));

                        currentCredentials.ServerURL = _credentialsForm.ServerURL;
                        currentCredentials.Username = encrypt.GetEncryptedValue(_credentialsForm.Username);
                        currentCredentials.Password = encrypt.GetEncryptedValue(_credentialsForm.Password);
                        
                        string errMsg = _wcfClient.SetSurveillanceServerCredentials(currentCredentials);
                        if (string.Empty != errMsg)
                        {
                            TrayUtil.ReportError(Messages.MsgErrorSettingCredentials + errMsg);
                            return;
                        }

                        // A server restart is needed.
                        RestartService(this, new System.EventArgs());
                        TrayUtil.ReportInfo(Messages.MsgCredentialsChangedSrvRestarted);
                    }
                }
            }
            catch (Exception x)
            {
                TrayUtil.ReportError(Messages.MsgCredentialsChangeError + x.Message);
            }
            finally
            {
                // Disposes the dialog whether it was accepted, cancelled or failed.
                if ((null != _credentialsForm) && (!_credentialsForm.IsDisposed))
                {
                    _credentialsForm.Dispose();                    
                }
            }
		}

        /// <summary>
        /// Reads the plain and secured port numbers, lets the user edit both in a modal dialog, and
        /// applies each changed port through its own ChangePortTransaction followed by a service
        /// restart. The plain port goes first. A failed step rolls back, restarts with the restored
        /// settings and reports; if the rollback itself throws, the service is still restarted and
        /// a recovery failure is shown.
        /// </summary>
        private void ShowChangePort(object sender, System.EventArgs e)
        {
            if ((null != _portsForm) && (!_portsForm.IsDisposed))
            {
                _portsForm.Activate();
                return;
            }

            try
            {
                int nCurrent = _wcfClient.GetCurrentPortNumber();
                int nCurrentSecured = _wcfClient.GetCurrentSecuredPortNumber();
                _portsForm = new ShowChangePortForm(nCurrent, nCurrentSecured);            
                
                if (DialogResult.OK == _portsForm.ShowDialog())
                {
                    // Transaction object used to recover port settings from exception cases.
                    ChangePortTransaction ct = null;

                    // Transaction object used to recover port settings from exception cases.
                    ChangePortTransaction cts = null;

                    // Compared against the values read before the dialog opened.
                    bool bChangedPort = (nCurrent != _portsForm.NewPort);
                    bool bChangedSecuredPort = (nCurrentSecured != _portsForm.NewSecuredPort);

                    // Check first the port.
                    if (bChangedPort)
                    {
                        // The last argument marks whether the transaction is for the secured port:
                        // false here, true below.
                        ct = new ChangePortTransaction(_wcfClient, mSvc.ServiceName, _portsForm.CurrentPort, _portsForm.NewPort, false);

                        try
                        {
                            ct.Execute();

                            // A server restart is needed.
                            RestartService(this, new System.EventArgs());

                            // When the secured port also changes, the single confirmation is shown
                            // after that step instead.
                            if (!bChangedSecuredPort)
                            {
                                MessageBox.Show(Messages.MsgPortChangedSrvRestarted, Messages.MsgCaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        catch
                        {
                            TrayUtil.ReportError(Messages.MsgErrorChangingPort);

                            // Transaction recovery
                            try
                            {
                                ct.Rollback();

                                // Restart the service (with current port settings).
                                RestartService(this, new System.EventArgs());
                            }
                            catch
                            {
                                RestartService(this, new System.EventArgs());

                                TrayUtil.ReportError(Messages.MsgPortSettingsRecoveryFailed);
                            }
                        }

                    }

                    // Check the secured port.
                    if (bChangedSecuredPort && (_wcfClient.GetCurrentPortNumber() != _portsForm.NewSecuredPort))
                    {
                        // Reached only when the new secured port differs from the plain port the
                        // service reports after the first step, which is read again at that point.
                        cts = new ChangePortTransaction(_wcfClient, mSvc.ServiceName, _portsForm.CurrentSecuredPort, _portsForm.NewSecuredPort, true);

                        try
                        {
                            cts.Execute();

                            // A server restart is needed.
                            RestartService(this, new System.EventArgs());

                            MessageBox.Show(Messages.MsgPortChangedSrvRestarted, Messages.MsgCaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception ex)
                        {
                            // A certificate binding failure gets a warning and any other failure
                            // an error; both then roll back.
                            if (ex is CouldNotBindCertificateException)
                            {
                                TrayUtil.ReportWarning(Messages.MsgCouldNotModifyCertificate);
                            }
                            else
                            {
                                TrayUtil.ReportError(Messages.MsgErrorChangingPort);
                            }

                            // Transaction recovery
                            try
                            {
                                // Also undoes the plain-port change when the service now reports
                                // the old secured number as its plain port, then undoes the
                                // secured change.
                                if ((null != ct) && (_wcfClient.GetCurrentPortNumber() == nCurrentSecured))
                                {
                                    ct.Rollback();
                                }
                                
                                cts.Rollback();

                                // Restart the service (with current port settings).
                                RestartService(this, new System.EventArgs());
                            }
                            catch
                            {
                                RestartService(this, new System.EventArgs());

                                TrayUtil.ReportError(Messages.MsgPortSettingsRecoveryFailed);
                            }
                        }
                    }

                    // Free-up disposable objects.
                    if (null != ct)
                        ct.Dispose();

                    // Both transactions are disposed once their rollback chances have passed.
                    if (null != cts)
                        cts.Dispose();
                }
            }
            catch (Exception x)
            {
                TrayUtil.ReportError(Messages.MsgErrorShowingPortInfo + x.Message);
            }
            finally
            {
                if ((null != _portsForm) && (!_portsForm.IsDisposed))
                {
                    _portsForm.Dispose();
                }
            }            
        }

        /// <summary>
        /// After OK in the dialog, deletes the default certificates and loads the chosen file with
        /// its password. It then unbinds whatever is bound to all addresses on the current secured
        /// port, ignoring errors because there may be nothing bound, binds the new certificate's
        /// hash there and restarts the service. A Win32Exception with ERROR_LOGON_SESSION_EXISTS
        /// during the bind reports and returns; other bind errors reach the outer catch and show a
        /// generic error.
        /// </summary>
        private void ChangeCertificate(object sender, System.EventArgs e)
        {
            if ((null != _certForm) && (!_certForm.IsDisposed))
            {
                _certForm.Activate();
                return;
            }

            try
            {
                _certForm = new ChangeCertificateForm();
                if (DialogResult.OK == _certForm.ShowDialog())
                {
                    CertificateUtil.DeleteDefaultCertificates();

                    X509Certificate2 nextCert = CertificateUtil.GenerateLoadCertificate(_certForm.CertificatePath,
                        _certForm.CertificatePassword);

                    // Unbind the previous certificate. This step is important even if we know 
                    // we are using (now) a self signed certificate because there may be older
                    // bindings to an existing certificate for the current port used by Mobile server.
                    // (If a user switches from a certificate to a self-signed one)

                    // The following steps try to avoid errors by using weak evidence checking.
                    try
                    {
                        // IPAddress.Any gives the address string that stands for all interfaces.
                        SetSslCert.UnBindCertificate(System.Net.IPAddress.Any.ToString(), 
                            _wcfClient.GetCurrentSecuredPortNumber(), 
                            nextCert.GetCertHash());
                    }
                    catch
                    { }

                    // Attempt to bind the certificate.
                    try
                    {             
                        SetSslCert.BindCertificate(
                            System.Net.IPAddress.Any.ToString(),
                            _wcfClient.GetCurrentSecuredPortNumber(), 
                            nextCert.GetCertHash());
                    }
                    catch (Exception ex)
                    {
                        // Signature trust issue. Usually self-signed certificate.
                        if ((ex is System.ComponentModel.Win32Exception) &&
                            (CertificateUtil.ERROR_LOGON_SESSION_EXISTS == ((System.ComponentModel.Win32Exception)ex).NativeErrorCode))
                        {
                            TrayUtil.ReportError(Messages.MsgCannotBindCertificate);
                            // Returns without restarting; finally still disposes the dialog.
                            return;
                        }

                        // Otherwise there has been an unknown error.
                        throw ex;
                    }                    

                    // A server restart is needed.
                    RestartService(this, new System.EventArgs());

                    MessageBox.Show(Messages.MsgNewCertificateApplied, Messages.MsgCaptionInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception)
            {
                TrayUtil.ReportError(Messages.MsgErrorChangingCertificate);
            }
            finally
            {
                _certForm.Dispose();
            }
        }

		/// <summary>
		/// Opens the daily log file reported by the client; the codes map to messages in the same
		/// way as in OpenLogFolder.
		/// </summary>
		private void OpenDailyLog(object sender, System.EventArgs e)
		{
            try
            {
                string logPath;
                VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode ret = _wcfClient.GetDailyLogFileName(out logPath);

                switch (ret)
                {
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_succeeded:

                        // The file: prefix makes the shell open the path as a URL with the handler
                        // registered for that file type.
                        Process.Start("file:" + logPath);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Service_not_initialized:

                        TrayUtil.ReportInfo(Messages.MsgServiceNotInitialized);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Mobile_logging_not_referenced:

                        TrayUtil.ReportWarning(Messages.MsgLoggingNotEnabled);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_needs_server_connection:

                        TrayUtil.ReportWarning(Messages.MsgOperationNeedsConnection);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_failed:

                        TrayUtil.ReportError(Messages.MsgErrorGettingLogInfo + logPath);

                        break;
                }
            }
            catch(Exception x)
            {
                TrayUtil.ReportError(Messages.MsgErrorGettingLogInfo + x.Message);
            }
		}

		/// <summary>
		/// Opens the log directory reported by the client in the shell's file browser.
		/// </summary>
		private void OpenLogFolder(object sender, System.EventArgs e)
		{
            try
            {
                string logPath;

                VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode ret = _wcfClient.GetDailyLogDirectory(out logPath);

                switch (ret)
                {
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_succeeded:

                        Process.Start(logPath);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Service_not_initialized:

                        TrayUtil.ReportInfo(Messages.MsgServiceNotInitialized);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Mobile_logging_not_referenced:

                        TrayUtil.ReportWarning(Messages.MsgLoggingNotEnabled);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_needs_server_connection:

                        TrayUtil.ReportWarning(Messages.MsgOperationNeedsConnection);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_failed:

                        TrayUtil.ReportError(Messages.MsgErrorGettingLogInfo + logPath);

                        break;
                }
            }
            catch (Exception x)
            {
                TrayUtil.ReportError(Messages.MsgErrorGettingLogInfo + x.Message);
            }
		}

        /// <summary>
        /// Invokes a remote call to the Mobile server service to return the path to the export directory.
        /// </summary>
		private void OpenExportFolder(object sender, System.EventArgs e)
		{
            try
            {
                string exportDir;

                VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode ret = _wcfClient.GetExportDirectory(out exportDir);

                switch (ret)
                {
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_succeeded:

                        // The reported path is checked locally before opening; a missing folder
                        // produces an error that names it.
                        if (Directory.Exists(exportDir))
                        {
                            Process.Start(exportDir);
                        }
                        else
                        {
                            TrayUtil.ReportError(Messages.MsgErrorCantFindExportFolder +
                                "\"" + exportDir + "\".\n" +
                                Messages.MsgErrorCheckExportFolder);
                        }

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Service_not_initialized:

                        TrayUtil.ReportInfo(Messages.MsgServiceNotInitialized);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Export_not_referenced:

                        TrayUtil.ReportWarning(Messages.MsgExportNotEnabled);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_needs_server_connection:

                        TrayUtil.ReportWarning(Messages.MsgOperationNeedsConnection);

                        break;
                    case VideoOS.Mobile.TrayIconComm.TrayComm.CommonReturnCode.Operation_failed:

                        TrayUtil.ReportError(Messages.MsgErrorGettingExportInfo + exportDir);

                        break;
                }
            }
            catch (Exception x)
            {
                TrayUtil.ReportError(Messages.MsgErrorGettingExportInfo + x.Message);
            }
		}

        /// <summary>
        /// Passed as the polling delegate to StatusForm. It returns null when no client exists and
        /// otherwise whatever GetServerStatus returns; exceptions reach the caller.
        /// </summary>
        private VideoOS.Mobile.MetaChannel.CommEnties.ServerStatus UpdateServerStatusFunction()
		{
            VideoOS.Mobile.MetaChannel.CommEnties.ServerStatus statusData = null;
            if (null != _wcfClient)
            {
                statusData = _wcfClient.GetServerStatus();
            }
            
            return statusData;
		}

		/// <summary>
		/// Opens a modeless status window that pulls its data through UpdateServerStatusFunction.
		/// Unlike the other dialogs it uses Show, so the tray stays usable, and an open instance is
		/// reused.
		/// </summary>
		private void ShowStatus(object sender, System.EventArgs e)
		{
			if ((null != _statusForm) && (!_statusForm.IsDisposed))
			{
				_statusForm.Activate();
				return;
			}

            TrayUtil.UpdateServerStatusDelegate del = new TrayUtil.UpdateServerStatusDelegate(UpdateServerStatusFunction);
            _statusForm = new StatusForm(ref del);
            
			_statusForm.Show();
		}

		private void OpenHelp(object sender, System.EventArgs e)
		{
			Process.Start(Strings.URLHELPADDRESS);
		}

		/// <summary>
		/// Creates the about window on first use, passing '.' to GetServerVersion; an existing
		/// window is only activated.
		/// </summary>
		private void ShowAboutBox(object sender, System.EventArgs e)
		{
			if ((_aboutForm == null) || (_aboutForm.IsDisposed))
			{
				_aboutForm = new AboutBox(_wcfClient.GetServerVersion('.'));
				_aboutForm.Show();
				_aboutForm.BringToFront();
			}
			else { _aboutForm.Activate(); }
		}

		/// <summary>
		/// Polls the service. On success the interval becomes 100 ms. On any exception it slows to
		/// 1000 ms, shows the missing icon and error text, and disables every item except Help and
		/// Exit. It also drops mSvc, so the next tick builds a new controller.
		/// </summary>
		private void serviceTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if (null == mSvc)
					mSvc = GetControllerToMobileService();

				UpdateServiceStatus();

				// Change the update interval to improve performance (tray menu access).
				serviceTimer.Interval = 100;
			}
			catch (Exception)
			{
				serviceTimer.Interval = 1000;
				trayIcon.Icon = ImageResources.XPMOMissing;
				trayIcon.Text = Messages.MsgErrorUpdatingServiceStatus;
				mStart.Enabled = false;
				mStop.Enabled = false;
				mRestart.Enabled = false;
				SetCommonMenuItemsState(false);
				mSvc = null;
			}
		}

		/// <summary>
		/// Stops polling however the form closes, including closes that do not go through
		/// ExitControlForm.
		/// </summary>
		private void TrayController_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (null != serviceTimer)
				serviceTimer.Stop();
		}

		/// <summary>
		/// Runs on the Initializing-to-Connected transition and only refreshes the web client
		/// shortcuts.
		/// </summary>
		private void OnServiceRestarted()
		{
			UpdateWebClientTargets();
		}
        #endregion
    }
}
