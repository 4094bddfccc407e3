/*
 * Runs the snapshot save for an LPR device as soon as the page appears and keeps all wizard
 * navigation locked while it runs. PageShown queues SaveSnapshotsAsync on the dispatcher. That
 * method passes the command client, the Snapshots collection and the device id to
 * CreateLprDeviceWizardPage.SaveSnapshotsAsync and holds the busy display for at least two
 * seconds. On success it moves the wizard forward; on failure it shows a red failure state and
 * unlocks Back and Cancel. Snapshots must be assigned before the page is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Plugin.Admin.VideoSource;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for SaveSnapshotsWizardPage.xaml
    /// </summary>
    internal partial class SaveSnapshotsWizardPage
    {
        private readonly PluginCommandClientWrapper _pluginCommandClientWrapper;
        private readonly Guid _lprDeviceId;



        public SaveSnapshotsWizardPage(PluginCommandClientWrapper pluginCommandClientWrapper, Guid lprDeviceId)
        {
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _lprDeviceId = lprDeviceId;

            InitializeComponent();

            // Every button starts disabled, so the user cannot leave while the save that begins
            // from PageShown is in progress.
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;
            EnableWizardCancellation = false;
        }

        public Collection<Snapshot> Snapshots { get; set; }

        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // BeginInvoke queues the save instead of running it here, so PageShown returns first
            // and the save starts from the dispatcher queue.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(SaveSnapshotsAsync));
        }

        public override void PageHided(NavigationType navigationType)
        {
        }

        private async void SaveSnapshotsAsync()
        {
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;

            // Resets the text, the indeterminate mode and the bar colour, which clears any red bar
            // left by an earlier failed attempt.
            _progressTextBlock.Text = string.Empty;
            _progressBar.IsIndeterminate = true;
            _progressBar.ClearValue(System.Windows.Controls.ProgressBar.ForegroundProperty);
            DateTime startTime = DateTime.Now;
            bool result = await CreateLprDeviceWizardPage.SaveSnapshotsAsync(_pluginCommandClientWrapper, Snapshots, _lprDeviceId);
            DateTime endTime = DateTime.Now;

            // Keeps the busy state visible for at least two seconds. A save that returns after 0.5
            // s waits a further 1.5 s; one that takes 3 s does not wait at all.
            if (endTime - startTime < TimeSpan.FromSeconds(2))
                await Task.Delay(TimeSpan.FromSeconds(2) - (endTime - startTime));

            if (result == false)
            {
                _progressTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.WizardPageSaveSnapshots_ProgressTextSaveSnapshotsFailed;
                _progressBar.IsIndeterminate = false;
                _progressBar.SetValue(System.Windows.Controls.ProgressBar.ForegroundProperty, new SolidColorBrush(Colors.Red));

                // Forward stays disabled after a failure, so the user can only go back or cancel.
                EnableBackwardNavigation = true;
                EnableWizardCancellation = true;
            }
            else
            {
                RequestNavigation(NavigationType.ForwardNavigation);
            }
        }
    }
}
