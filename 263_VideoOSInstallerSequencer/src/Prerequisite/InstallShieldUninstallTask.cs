/*
 * Uninstalls an InstallShield product that is registered under the machine Uninstall key
 * "InstallShield_" plus the product code. The constructor reads the display name and the
 * UninstallString from that key and splits the command into an executable path and its arguments.
 * DoRun runs that command hidden and waits for it to finish. Success is then judged by the
 * registry: if the key still has a DisplayName, the task throws InstallerSequencerException. When
 * no uninstall command was read, DoRun runs nothing and reports Success.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Sequencer.ErrorHandling;
using VideoOS.Installer.Sequencer.Properties;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Sequencer.Prerequisite
{
    public class InstallShieldUninstallTask : VideoOS.Installer.Interfaces.InstallerTask
    {
        private const string _regUninstallStringKey = "UninstallString";
        /// <summary>
        /// With _issFileName this formats to /s /t1"iss.iss".
        /// </summary>
        private const string _uninstallSilentArgs = "/s /t1\"{0}\"";
        private const string _issFileName = "iss.iss";

        private bool _silent = false;
        private string _uninstallProcess;
        private string _uninstallArgs;

        /// <summary>
        /// This is not const because LoadValuesFromReg replaces it once with the formatted key
        /// path. VerifyUninstallation later reads that same path.
        /// </summary>
        private string _regUninstallString = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\InstallShield_{0}";

        public InstallShieldUninstallTask(string productCode, string displayName, string id, bool silentSupported)
        {
            base.Id = id;
            base.DisplayName = displayName;
            _silent = silentSupported;

            LoadValuesFromReg(productCode);
        }

        /// <summary>
        /// Any exception while reading the registry is logged and swallowed. _uninstallProcess then
        /// stays null, and DoRun skips the uninstall and reports success.
        /// </summary>
        private void LoadValuesFromReg(string productCode)
        {
            try
            {
                _regUninstallString = string.Format(_regUninstallString, productCode);

                RegistryKey mainKey = RegistryKeyHelper.OpenLocalMachineKey(_regUninstallString);
                if (mainKey != null)
                {
                    using (mainKey)
                    {
                        string displayName = mainKey.GetValue("DisplayName") as String;
                        // The registry display name, when present, replaces the one passed to the
                        // constructor, and it is used in all later messages.
                        if (displayName != null)
                            base.DisplayName = displayName;

                        string uninstallString = RegistryKeyHelper.GetLocalMachineValue(_regUninstallString, _regUninstallStringKey);
                        if (uninstallString != null)
                        {
                            // Splits at the first case-sensitive ".exe": "C:\a\setup.exe -x" gives
                            // process "C:\a\setup.exe" and arguments " -x". A path in quotes loses
                            // both quotes.
                            int exeIndex = uninstallString.IndexOf(".exe");
                            int quote = uninstallString.StartsWith("\"") ? 1 : 0;
                            _uninstallProcess = uninstallString.Substring(quote, exeIndex + 4 - quote);
                            _uninstallArgs = uninstallString.Substring(exeIndex + 4 + quote);
                        }
                        else
                            LogManager.Write(
                                string.Format("Uninstallation command for {0} is empty.", base.DisplayName), TraceEventType.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
            }
        }

        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        public override bool RunInFinalizeMode
        {
            get { return false; }
        }

        protected override void DoRun()
        {
            // Progress runs on a 0 to 5 scale with no intermediate steps. It jumps from 0 straight
            // to 5 on success.
            base.MaximumProgress = 5;
            base.CurrentProgress = 0;

            if (_uninstallProcess != null)
            {
                base.Message = string.Format(Resources.Sequencer_Uninstalling, base.DisplayName);
                base.NotifyObservers();
                LogManager.Write(string.Format("Uninstalling '{0} ({1})'...", base.DisplayName, base.Id));
                // The silent switches are appended to the field itself, so each run of DoRun adds
                // them again.
                if (_silent)
                    _uninstallArgs += " " + string.Format(_uninstallSilentArgs, _issFileName);
                // The exit code returned by StartProcess is ignored. Only the registry check below
                // decides success.
                this.StartProcess();
                int result = this.VerifyUninstallation();
                if (result != 0)
                {
                    string errorMessage = string.Format(Resources.Sequencer_UninstallingFailed, DisplayName);
                    LogManager.Write(
                        string.Format("Uninstallation of {0} {1} failed with exit code {0}", _uninstallProcess, _uninstallArgs, DisplayName),
                        TraceEventType.Error);
                    throw new InstallerSequencerException(errorMessage);
                }
            }
            _result = TaskResult.Success;
            base.CurrentProgress = base.MaximumProgress;
            base.NotifyObservers();
        }

        /// <summary>
        /// Returns 1 while the Uninstall key still has a DisplayName value and 0 once it is gone.
        /// This works because VerifyUninstallation reads the same key path that LoadValuesFromReg
        /// formatted.
        /// </summary>
        private int VerifyUninstallation()
        {
            string displayName = RegistryKeyHelper.GetLocalMachineValue(_regUninstallString, "DisplayName");
            if (displayName != null)
                return 1; // Installation found 
            return 0;
        }

        /// <summary>
        /// Blocks until the process exits, with no timeout. With UseShellExecute false, FileName
        /// must be an executable path. An exception from Start propagates out of DoRun.
        /// </summary>
        private int StartProcess()
        {
            LogManager.Write(string.Format("RunProcess: '{0}' {1}", this._uninstallProcess, this._uninstallArgs), TraceEventType.Information);

            System.Diagnostics.Process proc = new System.Diagnostics.Process
            {
                StartInfo =
                {
                    FileName = this._uninstallProcess,
                    Arguments = this._uninstallArgs,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                }
            };

            proc.Start();
            proc.WaitForExit();
            return proc.ExitCode;
        }

        protected override void PreRun()
        {
            return;
        }

        protected override void PostRun()
        {
            return;
        }
    }
}
