/*
 * Runs the database setup for an installer task: Install copies the package parameters and builds
 * a ServerConfigurator whose action queue is filled right away, and DoRun later executes that
 * queue. DoRun depends on Install having run first, because _serverConfigurator stays null until
 * then. While the actions run, a timer steps a progress value so observers see movement, and when
 * they finish the progress is forced to full. The task then either carries on with the inherited
 * run or, when RunOnlyPlugin is set, just reports success.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EventServerDatabasePlugin.Resources;
using EventServerDbUpdate.ScriptHelpers;
using EventServerDbUpdate.SqlHelpers;
using EventServerDbUpdate.UpdateActions;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Core.Task;

namespace EventServerDatabasePlugin
{
    /// <summary>
    /// Responsible for configuring the product
    /// </summary>
    public class DatabaseInstallerTask : MSIInstallerTask, IInstallationAdapter
    {
        /// <summary>
        /// Tick period of the progress timer. With _maxProgress at 100, the value climbs 0 to 100
        /// in 100 ticks and resets on the 101st, so one sweep takes about 1010 seconds.
        /// </summary>
        private TimeSpan _progressUpdateInterval = new TimeSpan(0, 0, 10);
        private ServerConfigurator _serverConfigurator = null;

        private int _maxProgress = 100;

        public bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters)
        {
            return false;
        }

        public void Finalize(List<IPackageParameter> installParameters)
        {
        }

        public void Initialize(List<IPackageParameter> installParameters)
        {
        }

        public void Install(string fileName, List<IPackageParameter> installParameters)
        {
            _parameters = installParameters;
            _serverConfigurator = new ServerConfigurator();
            UpdateProviderFactory factory = new UpdateProviderFactory();
            // Init builds every action now, so factory errors such as an undeterminable edition
            // are thrown from Install rather than from DoRun.
            _serverConfigurator.Init(installParameters, factory);        
        }

        public void Uninstall(string fileName, List<IPackageParameter> installParameters)
        {
        }

        string IInstallationAdapter.DisplayName { get { return DisplayName; } set { DisplayName = value; } }
        //Message is custom made

        protected override void DoRun()
        {
            LogManager.Write(_dashes);
            LogManager.Write(string.Format("{0}   {1}    {2}", _dashes, "Event server database update task started", _dashes));
            Message = String.Format(VideoOS.Installer.MSI.Properties.Resources.Sequencer_Installing, DisplayName);
            MaximumProgress = _maxProgress;
            // First tick after 10 seconds, then every 10 seconds on a thread-pool thread,
            // concurrently with Execute below.
            Timer progressUpdateTimer = new Timer(UpdateProgressBar, null, (Int32)_progressUpdateInterval.TotalMilliseconds, (Int32)_progressUpdateInterval.TotalMilliseconds);
            try
            {
                NotifyObservers();
                _serverConfigurator.Execute();
            }
            finally
            {
                // Runs whether or not Execute threw. An exception still propagates after the timer
                // is disposed, so neither base.DoRun nor the success result is reached.
                CurrentProgress = MaximumProgress;
                NotifyObservers();
                progressUpdateTimer.Dispose();
            }
            if (!RunOnlyPlugin)
                base.DoRun();
            else
                _result = TaskResult.Success;
        }

        // update progresswheel
        private void UpdateProgressBar(object state)
        {
            // Wraps at the maximum, so the value cycles like a spinner rather than estimating real
            // progress.
            if (CurrentProgress >= MaximumProgress) { CurrentProgress = 0; }
            else { CurrentProgress = CurrentProgress + 1; }
            NotifyObservers();
        }
    }
}
