/*
 * Runs the mobile server's tray application, keeping one instance per Windows user and letting a
 * later launch with "-quit" close the running instance. A named global manual-reset event links
 * the two: Main first only tries to open it, so a "-quit" run signals it and exits, while a normal
 * run also asks WMI whether the same executable is already running as this user. If no other
 * instance is found, Main creates the event if it does not exist yet, sets up logging, culture and
 * the registry helper, and starts a background thread that waits on the event. Main then runs the
 * WinForms message loop on the main form. When the event is signalled, that thread marshals the
 * exit onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Mobile.TrayController.Resources;
using VideoOS.Mobile.Utilities;
using System.Security.Principal;
using Strings = VideoOS.Mobile.TrayController.Resources.Strings;
using System.Security.AccessControl;
using System.Management;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace VideoOS.Mobile.TrayController
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    static class Program
    {
        #region private constants

        /// <summary>
        /// Name of the value under the current user's tray controller registry key that holds the
        /// culture name read by LocalizeThis.
        /// </summary>
        private const string Language = "Language";

        /// <summary>
        /// The "Global\" prefix puts the event in the global kernel namespace, so processes in
        /// every session open the same event.
        /// </summary>
        private static string _eventHandlerName =
            "Global\\VideoOS.MobileServer.TrayController";

        /// <summary>
        /// Shared by Main and the WaitForExit thread. It is null until the event is opened or
        /// created.
        /// </summary>
        private static EventWaitHandle _waitHandle = null;
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Open only, never create, so a "-quit" run does not leave an event behind. A null
            // handle means no instance has created one.
            GetOrCreateEventWaitHandler(_eventHandlerName, false);

            // The third argument makes the comparison ignore case, so "-QUIT" also matches.
            if (args.Length > 0 && string.Compare(args[0], "-quit", true) == 0)
            {
                try
                {
                    if (_waitHandle != null)
                    {
                        // Because the event is manual-reset, it stays signalled and releases the
                        // running instance's WaitForExit thread.
                        _waitHandle.Set();
                    }
                }
                catch (Exception)
                {
                }

                return;
            }
            var processName = Assembly.GetExecutingAssembly().GetName().Name + ".exe";
            // Both the event and a same-named process owned by this user are required. If only
            // another user's instance exists, this run goes on and waits on the already opened
            // event.
            if (_waitHandle != null && IsProcessRunningByCurrentUser(processName))
            {
                MessageBox.Show(Strings.MsgInstanceAlreadyRunning, OemResources.Instance.MobileServerManagerName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Make sure we do not run two copies of TrayController
                return;
            }

            // The handle is created only when opening failed, so this instance waits on the same
            // event a later "-quit" will set.
            if (_waitHandle == null)
            {
                GetOrCreateEventWaitHandler(_eventHandlerName, true);
            }

            // Initialize our logger class
            var log = LogInit();
            // This runs before any form is built, so resource strings load in the chosen culture.
            // The returned name is handed to TrayControllerInit.
            var culture = LocalizeThis();
            try
            {
                RegistryHelper.Initialize(OemResources.Instance.MobileServerLocalMachineRegistryKey);

                // Use normal rendering of controls
                Application.EnableVisualStyles();
                // WinForms requires this call before the first window is created.
                Application.SetCompatibleTextRenderingDefault(false);

                // Short service name can come from a command line argument.
                TrayControllerInit initSettings = new TrayControllerInit(args, culture);

                // Marked as background so the waiting thread does not keep the process alive after
                // Application.Run returns.
                new Thread(WaitForExit) { IsBackground = true }.Start(initSettings);

                // HACK: We should be careful to not do to much in our intialize method since it is run 
                // on this main message thread causing deadlocks.
                // The reason for this hack is that it should be possible to open the dialog box from 
                // the tray controller.
                Application.Run(initSettings.GetMainForm);

            }
            catch (Exception ex)
            {
                // Any failure during setup or the message loop is logged and reported, and then
                // the log is still closed below.
                Log.Exception(ex);
                TrayUtil.ReportError(Strings.ERRORRUNNING + OemResources.Instance.MobileServerManagerName);
            }
            // UninitLog
            LogClose(log);
        }

        /// <summary>
        /// Returns null if the logger cannot be created. LogClose accepts that null.
        /// </summary>
        private static SimpleLogger LogInit()
        {
            try
            {
                var log = new SimpleLogger(OemResources.Instance.MobileServerTrayLogPath, @"MobileServerManager");
                Log.Info("MobileServerManager", "Initialized", (IEnumerable<string>)null);
                return log;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static void LogClose(SimpleLogger log)
        {
            try
            {
                log?.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the culture name from the registry and falls back to "en-US" when the key or value
        /// is missing. It then copies the current culture and UI culture as defaults for threads
        /// created later, such as the WaitForExit thread.
        /// </summary>
        private static string LocalizeThis()
        {
            var key = Registry.CurrentUser.OpenSubKey(OemResources.Instance.MobileServerTrayControllerRegistryKey);
            string lang = key?.GetValue(Language) == null ? @"en-US" : key.GetValue(Language).ToString();
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(lang);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
            return lang;
        }
        /// <summary>
        /// With create false, it only tries to open the event and leaves _waitHandle untouched on
        /// failure. With create true, it creates the event or opens it if it already exists.
        /// </summary>
        private static void GetOrCreateEventWaitHandler(string eventHandlerName, bool create)
        {
            if (!create)
            {
                try
                {
                    // Only Modify and Synchronize rights are requested. These are enough for Set
                    // and WaitOne and are exactly what the creation rule grants to everyone.
                    EventWaitHandle.TryOpenExisting(eventHandlerName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, out _waitHandle);
                }
                catch
                {
                }
                return;
            }

            bool createdNew = false;
            EventWaitHandleSecurity ewhs = new EventWaitHandleSecurity();

            // ok: users need pass to term server if allowed.
            EventWaitHandleAccessRule ewh = new EventWaitHandleAccessRule(new SecurityIdentifier(
                WellKnownSidType.WorldSid, null), EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);

            // The rule allows the World SID (Everyone) to set and wait on the event, so other
            // users' processes can open it.
            ewhs.AddAccessRule(ewh);

            // The event starts non-signalled and is manual-reset. If another process created it
            // first, the existing event is opened; createdNew is not checked.
            _waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, eventHandlerName, out createdNew, ewhs);
        }

        /// <summary>
        /// This method makes sure that only one instance of Mobile Server Manager is for current user. 
        /// </summary>
        /// <param name="processName"> e.g. VideoOS.MobileServerManager.exe</param>
        /// <returns></returns>
        public static Boolean IsProcessRunningByCurrentUser(string processName)
        {
            // The WQL query matches the exact executable name and leaves out the current process
            // by its id.
            using (var mgmtObjSearcher = new ManagementObjectSearcher(FormattableString.Invariant($"Select * from Win32_Process Where Name = \"{processName}\" AND ProcessId != \"{Process.GetCurrentProcess().Id}\"")))
            using (var procList = mgmtObjSearcher.Get())
            {
                foreach (ManagementObject procObj in procList)
                {
                    // GetOwnerSid returns the owner SID as text through element 0 of this argument
                    // array.
                    string[] provPath = new string[] { string.Empty };

                    object getOwnerSid = procObj.InvokeMethod("GetOwnerSid", provPath);

                    // A return code of 0 means success. Processes for which the owner lookup fails
                    // are skipped.
                    if (Convert.ToInt32(getOwnerSid, CultureInfo.InvariantCulture) == 0)
                    {
                        var providerSid = new SecurityIdentifier(provPath[0]);

                        // Processes that belong to another user are passed over, and the search
                        // goes on through the rest of the list.
                        if (WindowsIdentity.GetCurrent().User == providerSid)
                        {
                            return true;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            // Also returns false when every match belongs to another user.
            return false;
        }

        private static void CloseTray(TrayControllerInit trayControllerInit)
        {
            // Called from the background thread. Invoke re-enters this method on the UI thread and
            // blocks until ExitControlForm has run there.
            if (trayControllerInit.GetMainForm.InvokeRequired)
            {
                trayControllerInit.GetMainForm.Invoke(new Action(() => CloseTray(trayControllerInit)));
                return;
            }
            (trayControllerInit.GetMainForm as TrayControllerCommon).ExitControlForm(trayControllerInit, EventArgs.Empty);
        }

        private static void WaitForExit(object userState)
        {
            // Blocks until another launch with "-quit" sets the event.
            _waitHandle.WaitOne();

            var trayControllerInit = userState as TrayControllerInit;
            if (trayControllerInit != null)
            {
                CloseTray(trayControllerInit);
            }
        }
    }
}
