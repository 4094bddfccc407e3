/*
 * Runs the last step of LPR device creation as soon as the page is shown, as three steps in order
 * on the UI dispatcher. First it calculates recognition settings from the collected snapshots,
 * then uploads the snapshots to the server in batches of five, then writes the settings into the
 * video source item, saves it and registers it for licensing. Each step is padded to at least two
 * seconds. The first failure shows a red progress bar and re-enables back and cancel, while
 * success navigates forward. Snapshots and VideoSourceItem must be assigned before the page is
 * shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.Platform.Messaging;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    /// <summary>
    /// Interaction logic for CreateLprDeviceWizardPage.xaml
    /// </summary>
    internal partial class CreateLprDeviceWizardPage : WizardPage
    {
        private readonly PluginCommandClientWrapper _pluginCommandClientWrapper;
        private readonly Guid _lprDeviceId;
        private readonly LicenseHandler _licenseHandler;

        public CreateLprDeviceWizardPage(PluginCommandClientWrapper pluginCommandClientWrapper, Guid lprDeviceId, LicenseHandler licenseHandler)
        {
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _lprDeviceId = lprDeviceId;
            _licenseHandler = licenseHandler;

            this.InitializeComponent();

            // All navigation is blocked while the steps run; only the failure paths re-enable back
            // and cancel, and success leaves through RequestNavigation instead of the forward
            // flag.
            EnableBackwardNavigation = false;
            EnableForwardNavigation = false;
            EnableWizardCancellation = false;
        }

        /// <summary>
        /// Must be set before PageShown; it feeds both the settings calculation and the upload.
        /// </summary>
        public Collection<Snapshot> Snapshots { get; set; }

        /// <summary>
        /// Must be set before PageShown; CreateLprDeviceAsync writes the calculated settings into
        /// its Config and saves it.
        /// </summary>
        public VideoSourceItem VideoSourceItem { get; set; }

        /// <summary>
        /// Always approves, so whether the user can move is controlled only by the Enable flags.
        /// </summary>
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // Queued on the dispatcher so every await resumes on the UI thread, letting the
            // progress controls be updated directly.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(async () =>
            {
                // Resets the visuals, including clearing a red foreground left by an earlier
                // failed attempt if the user went back and returned.
                _progressTextBlock.Text = string.Empty;
                _progressBar.IsIndeterminate = true;
                _progressBar.ClearValue(ForegroundProperty);

                var startTime = DateTime.Now;

                var result = await OptimizeConfigurationAsync(Snapshots);

                var duration = DateTime.Now - startTime;
                // Pads each step to a minimum of two seconds: an optimization taking 1.3 s waits
                // 0.7 s more, while one taking 2.5 s waits nothing.
                if (duration < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - duration);
                }
                // A null result means the calculation threw and the exception was logged.
                if (result == null)
                {
                    _progressTextBlock.Text = Strings.WizardPageCreateLprDevice_ProgressTextOptimizeConfigurationFailed;
                    _progressBar.IsIndeterminate = false;
                    _progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
                    EnableBackwardNavigation = true;
                    EnableWizardCancellation = true;
                    return;
                }

                startTime = DateTime.Now;

                // Snapshots are uploaded before any configuration change, so a failed upload
                // leaves the video source item untouched.
                var dataSaved = await SaveSnapshotsAsync(_pluginCommandClientWrapper, Snapshots, _lprDeviceId);

                duration = DateTime.Now - startTime;
                if (duration < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - duration);
                }
                if (!dataSaved)
                {
                    _progressTextBlock.Text = Strings.WizardPageCreateLprDevice_ProgressTextSaveSnapshotsFailed;
                    _progressBar.IsIndeterminate = false;
                    _progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
                    EnableBackwardNavigation = true;
                    EnableWizardCancellation = true;
                    return;
                }

                startTime = DateTime.Now;

                // Uses the settings calculated in the first step.
                var deviceCreated = await CreateLprDeviceAsync(result.RecognitionSettings, result.StoppingCriterion);
                
                duration = DateTime.Now - startTime;
                if (duration < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - duration);
                }

                if (!deviceCreated)
                {
                    _progressTextBlock.Text = Strings.WizardPageCreateLprDevice_ProgressTextCreateDeviceFailed;
                    _progressBar.IsIndeterminate = false;
                    _progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
                    EnableBackwardNavigation = true;
                    EnableWizardCancellation = true;
                    return;
                }

                // Reached only after all three steps succeeded.
                RequestNavigation(NavigationType.ForwardExit);
            }));
        }

        public override void PageHided(NavigationType navigationType)
        {
        }

        private async Task<bool> CreateLprDeviceAsync(RecognitionSettingsItemConfig recognitionSettingsItemConfig, StoppingCriterionItemConfig stoppingCriterionItemConfig)
        {
            // Copies the calculated values into the item's existing config before it is saved.
            VideoSourceItem.Config.RecognitionSettings.ApplyAll(recognitionSettingsItemConfig);
            VideoSourceItem.Config.StoppingCriterion.ApplyAll(stoppingCriterionItemConfig);

            VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(Constants.LPRPluginDefId, VideoSourceItem);

            // Asks the application to refresh its tree view for the LPR video source kind, so the
            // saved item is reflected there.
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Constants.LPRVideoSourceKind));

            VideoOS.Platform.Configuration.Instance.EndMassUpdate();                

            // Registers the new source with the license handler and persists the license state.
            _licenseHandler.RegisterVideoSource(VideoSourceItem);
            _licenseHandler.Save();

            // Returns true on every path that completes; an exception from the save or license
            // calls propagates to the caller instead of producing false.
            await Task.Delay(TimeSpan.Zero);

            return true;
        }

        public static async Task<LprSettingsCalculator.CalculationResult> OptimizeConfigurationAsync(Collection<Snapshot> snapshots)
        {
            try
            {
                // Waits one second first; the calculation then runs synchronously on the caller's
                // context.
                await Task.Delay(TimeSpan.FromSeconds(1));

                var calculator = new LprSettingsCalculator();
                var result = calculator.CalculateSettings(snapshots);
                return result;
            }
            catch (Exception ex)
            {
                // Logged as an error; returning null tells PageShown that this step failed.
                EnvironmentManager.Instance.Log(typeof(CreateLprDeviceWizardPage).FullName, true, "OptimizeConfigurationAsync", ex.ToString());
            }
            return null;
        }

        public static async Task<bool> SaveSnapshotsAsync(PluginCommandClientWrapper pluginCommandClientWrapper, Collection<Snapshot> snapshots, Guid lprDeviceId)
        {
            var data = snapshots.Select(snapshot => new SnapshotData
            {
                JpegBytes = snapshot.JpegImageData.Bytes.ToArray(),
                RecognitionResult = snapshot.RecognitionResult
            }).ToArray();

            foreach(var snapshotData in data)
            {
                // Snapshots without a recognition result are uploaded unchanged.
                if(snapshotData.RecognitionResult != null)
                {
                    // Don't store not validated plates and areas
                    if(snapshotData.RecognitionResult.Plates != null && snapshotData.RecognitionResult.Plates.Length > 1)
                    {
                        // Uses the first plate's confidence as the threshold: confidences 0.9,
                        // 0.7, 0.95 keep 0.9 and 0.95. A single plate is left as is.
                        var validatedPlateConfidence = snapshotData.RecognitionResult.Plates[0].Confidence;
                        snapshotData.RecognitionResult.Plates = snapshotData.RecognitionResult.Plates.Where(p => p.Confidence >= validatedPlateConfidence).ToArray();
                    }
                    // Areas are cleared for every snapshot that has a result.
                    snapshotData.RecognitionResult.Areas = new VideoOS.LPR.Common.WCF.DataContracts.RecognitionDetails.AreaRecognitionDetails[]{};
                }
            }

            try
            {
                // Uploads in batches of five, each tagged with its start index: 12 snapshots give
                // calls at 0, 5 and 10 with 5, 5 and 2 items. With no snapshots, no call is made
                // and the method returns true.
                for (int startIndex = 0; startIndex < data.Length; startIndex += 5)
                {
                    var setSnapshotsParams = new SetSnapshotsParams
                    {
                        ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id,
                        LprDeviceId = lprDeviceId,
                        Snapshots = data.Skip(startIndex).Take(5).ToArray(),
                        StartIndex = startIndex
                    };

                    // An exception escaping any batch ends the loop, so later batches are not sent
                    // and the method returns false.
                    await pluginCommandClientWrapper.CallWithRetryAsync((wcfClient, token) => wcfClient.SetSnapshotsAsync(token, setSnapshotsParams));
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logged as an error; returning false makes PageShown show the upload failure.
                EnvironmentManager.Instance.Log(typeof(CreateLprDeviceWizardPage).FullName, true, "SaveSnapshotsAsync", ex.ToString());
            }
            return false;
        }
    }
}
