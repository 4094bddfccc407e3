using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace VideoOS.Utilities.Service
{
    /// <summary>
    /// A service installer that also sets the service's recovery options (the actions taken when
    /// it fails, and after how long the failure count is reset) through the service control
    /// manager, after the install or on demand, and can start the service once installed.
    /// </summary>
    public class ServiceInstallerEx : ServiceInstaller
    {
        private const int SERVICE_CONFIG_FAILURE_ACTIONS = 2;
        private const int SC_MANAGER_ALL_ACCESS = 0xF003F;
        private const int SERVICE_ALL_ACCESS = 0xF01FF;

        private readonly List<FailureAction> failureActions = new List<FailureAction>();

        /// <summary>
        /// The actions for the first, second and later failures, in that order.
        /// </summary>
        public List<FailureAction> FailureActions
        {
            get { return failureActions; }
        }

        /// <summary>
        /// Seconds without failure after which the failure count is reset.
        /// </summary>
        public int FailCountResetTime { get; set; }

        /// <summary>
        /// The message broadcast before a reboot action.
        /// </summary>
        public string FailRebootMsg { get; set; }

        public bool StartOnInstall { get; set; }

        /// <summary>
        /// The command line the service is installed with; empty keeps the installed assembly's
        /// path.
        /// </summary>
        public string Path { get; set; }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            if (!string.IsNullOrEmpty(Path))
            {
                Context.Parameters["assemblypath"] = Path;
            }
            base.Install(stateSaver);
        }

        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
            UpdateServiceConfig();
            if (StartOnInstall)
            {
                using (var controller = new ServiceController(ServiceName))
                {
                    controller.Start();
                }
            }
        }

        /// <summary>
        /// Writes the recovery options to the installed service.
        /// </summary>
        public void UpdateServiceConfig()
        {
            IntPtr manager = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS);
            if (manager == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                IntPtr service = OpenService(manager, ServiceName, SERVICE_ALL_ACCESS);
                if (service == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                try
                {
                    SetFailureActions(service);
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        private void SetFailureActions(IntPtr service)
        {
            int actionSize = Marshal.SizeOf(typeof(SC_ACTION));
            IntPtr actions = Marshal.AllocHGlobal(actionSize * Math.Max(1, failureActions.Count));
            try
            {
                for (int i = 0; i < failureActions.Count; i++)
                {
                    var action = new SC_ACTION { Type = (int)failureActions[i].Type, Delay = failureActions[i].Delay };
                    Marshal.StructureToPtr(action, new IntPtr(actions.ToInt64() + i * actionSize), false);
                }
                var info = new SERVICE_FAILURE_ACTIONS
                {
                    dwResetPeriod = FailCountResetTime,
                    lpRebootMsg = FailRebootMsg,
                    cActions = failureActions.Count,
                    lpsaActions = actions
                };
                if (!ChangeServiceConfig2(service, SERVICE_CONFIG_FAILURE_ACTIONS, ref info))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                Marshal.FreeHGlobal(actions);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SC_ACTION
        {
            public int Type;
            public int Delay;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVICE_FAILURE_ACTIONS
        {
            public int dwResetPeriod;
            public string lpRebootMsg;
            public string lpCommand;
            public int cActions;
            public IntPtr lpsaActions;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, int desiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr manager, string serviceName, int desiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ChangeServiceConfig2(IntPtr service, int infoLevel, ref SERVICE_FAILURE_ACTIONS info);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseServiceHandle(IntPtr handle);
    }
}
