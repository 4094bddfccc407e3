/*
 * Allows only one running copy by taking a named system mutex, which a static field keeps for the
 * life of the process. CheckForRunningInstance tries the mutex without waiting. If that fails, it
 * looks for another process with the same name, restores and focuses that process's main window,
 * and returns false so the caller can exit.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace VideoOS.IDM
{
    internal static class ApplicationInstanceCheck
    {
        // 'Application specific GUID' to identify mutex entry in the system
        private static Mutex _appMutex = new Mutex(false, "34DCE656-6003-4EAF-B24C-48C4F0A070C3");
        const int SW_RESTORE = 9;
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Can be used to check for running instances of this application
        /// </summary>
        /// <returns>True: no other running instances, false: other running instances found</returns>
        internal static bool CheckForRunningInstance()
        {
            // A zero timeout makes the check return at once, and false means another process holds
            // the mutex. If no other process with this name is found, the method still falls
            // through to true.
            if (!_appMutex.WaitOne(0, false))
            {
                Process currentProccess = Process.GetCurrentProcess();
                var currentProccessId = currentProccess.Id;
                foreach (var process in Process.GetProcessesByName(currentProccess.ProcessName))
                {
                    if (process.Id != currentProccessId)
                    {
                        IntPtr windowHandle = process.MainWindowHandle;
                        if (windowHandle != IntPtr.Zero)
                        {
                            // Restore the window - if minimized
                            ShowWindow(windowHandle, SW_RESTORE);

                            // Get windows focus
                            SetForegroundWindow(windowHandle);
                        }

                        return false;
                    }
                }
            }

            return true;
        }
    }
}
