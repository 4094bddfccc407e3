/*
 * A settings tab for a licence plate recognition device: it loads sample snapshots from the server
 * and shows the current one with a detection-area grid and character-height overlay. Sliders and
 * an advanced-settings control edit the shared RecognitionSettings and StoppingCriterion objects,
 * and each user edit is written back through HandleSettingsChanged, which raises SettingsChanged.
 * Init must be called before Show, because Show and the wizards use the command client it stores.
 * Hide returns a StateInfo that a later Show can take back, so loaded snapshots and view state
 * survive without a reload. On a first Show, out-of-range stored values are repaired before
 * snapshots load, and the user is warned if anything changed.
 */
using System; 
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq; 
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.Controls;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.LPR.Plugin.Resources;
using Strings = VideoOS.LPR.Plugin.Resources.Strings;
using Size = System.Drawing.Size;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.RecognitionSettingsTab
{
    /// <summary>
    /// Interaction logic for RecognitionSettingsUserControl.xaml
    /// </summary>
    internal partial class RecognitionSettingsUserControl
    {
        public RecognitionSettingsUserControl()
        {
            InitializeComponent();

            // The slider value tables come from AdvancedSettingsValues, and the same tables are
            // used later to snap stored heights to selectable values.
            _minTextHeightSettingsSlider.Values = AdvancedSettingsValues.MinTextHeightSliderValues;
            _maxTextHeightSettingsSlider.Values = AdvancedSettingsValues.MaxTextHeightSliderValues;

            _minTextHeightSettingsSlider.SelectedValueChanged += _minTextHeightSettingsSlider_OnSelectedValueChanged;
            _maxTextHeightSettingsSlider.SelectedValueChanged += _maxTextHeightSettingsSlider_OnSelectedValueChanged;

            // The filler block gets the navigator text formatted with 999 and 999 instead of real
            // counts; the real position and count go into _snapshotNavigatorTextBlock in
            // UpdateRecognitionSettingsUi.
            _snapshotNavigatorFillerTextBlock.Text = string.Format(CultureInfo.InvariantCulture, VideoOS.LPR.Plugin.Resources.Strings.ControlRecognitionSettings_SnapshotNavigatorText, 999, 999);
        }

        public IRecognitionSettings RecognitionSettings { get; private set; }
        public IStoppingCriterion StoppingCriterion { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so the control can raise the event without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event EventHandler SettingsChanged = (sender, args) => {};

        /// <summary>
        /// Both ids are set by Show and cleared by Hide; the device id selects which snapshots
        /// LoadSnapshotsAsync requests.
        /// </summary>
        private Guid _lprDeviceId = Guid.Empty;
        private Guid _lprServerId = Guid.Empty;
        
        /// <summary>
        /// Created by Show for the deferred repair-and-load step and cancelled, disposed and set to
        /// null by Hide, so a load still running after Hide stops before touching the UI further.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        private IPlateStyleAliasProvider _plateStyleAliasProvider;
        private Collection<string> _countryModules = new Collection<string>();
        private Item _cameraItem;

        /// <summary>
        /// Null means not loaded yet, still loading, or load failed; UpdateRecognitionSettingsUi
        /// does nothing while it is null. An empty list means loading finished with no snapshots.
        /// </summary>
        private List<Snapshot> _snapshots;
        /// <summary>
        /// Index into _snapshots of the image on screen; every path that replaces the list resets
        /// it to 0, and the navigator buttons keep it between 0 and Count - 1.
        /// </summary>
        private int _selectedSnapShotIndex;
        /// <summary>
        /// Mask the Undo button restores; the Undo button is disabled again whenever this baseline
        /// is retaken.
        /// </summary>
        private Mask _initialMask;

        /// <summary>
        /// Above zero while code is pushing values into the controls; their change events then
        /// neither enable Undo/Clear nor write back into the settings. A counter rather than a flag
        /// stays balanced if the update method is re-entered from a control event.
        /// </summary>
        private int _uiUpdateFromCodeInProgressCount;
        

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper, IPlateStyleAliasProvider plateStyleAliasProvider)
        {
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
            _plateStyleAliasProvider = plateStyleAliasProvider;
        }

        /// <summary>
        /// The state argument is whatever an earlier Hide returned, or anything else, in which case
        /// the tab starts fresh and loads snapshots from the server.
        /// </summary>
        public void Show(Guid lprServerId, Guid lprDeviceId,  Item cameraItem, Collection<string> countryModules, IRecognitionSettings recognitionSettings, IStoppingCriterion stoppingCriterion, object state)
        {
            _lprServerId = lprServerId;
            _lprDeviceId = lprDeviceId;
            _cameraItem = cameraItem;
            _countryModules = countryModules;

            RecognitionSettings = recognitionSettings;
            StoppingCriterion = stoppingCriterion;

            StateInfo stateInfo = state as StateInfo;
            if (stateInfo != null)
            {
                // Restoring the snapshot list from state skips the server round trip; the UI is
                // then refreshed directly further down.
                _snapshots = stateInfo.Snapshots;
                _testConfigurationRecommendedTextBlock.Visibility = stateInfo.TestConfigurationRecommendedTextBlockVisibility;
                _selectedSnapShotIndex = stateInfo.SelectedSnapshotIndex;
                _tabControl.SelectedIndex = stateInfo.SelectedTabIndex;
                _advancedSettingsExpander.IsExpanded = stateInfo.OtherSettingsExpanded;
            }
            else
            {
                _snapshots = null;
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
            }

            if (_snapshots == null)
            {
                // The repair and load run later on the dispatcher, so this method returns first
                // and the baseline mask and Undo state below are set before the deferred work
                // replaces them.
                _cancellationTokenSource = new CancellationTokenSource();
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(
                async () =>
                {
                    // Hide may have run before the dispatcher got here; Hide sets the source to
                    // null after cancelling it, so both cases are checked.
                    if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // Repair runs before the baseline is taken so Undo goes back to the repaired
                    // mask, not the stored one.
                    bool changedImageSettings = ChangeInvalidConfigurationValues();
                    _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);

                    await LoadSnapshotsAsync(_cancellationTokenSource.Token);

                    // The event and warning come after loading, so listeners see the repaired
                    // values and the message box does not block the load.
                    if (changedImageSettings)
                    {
                        SettingsChanged(this, EventArgs.Empty);
                        ShowWarningForChangedConfiguration();
                    }
                }));
            }
            else
            {
                UpdateRecognitionSettingsUi();
            }

            // This is the baseline for Undo. It is taken from the settings as they are now, and it
            // is reset again after the deferred repair and after the optimize wizard.
            _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
            _undoDetectionAreaButton.IsEnabled = false;
        }

        private static void ShowWarningForChangedConfiguration()
        {
            string message = Strings.RecognitionSettingsTab_RecognitionSettingsIncompatible;
            string caption = Strings.RecognitionSettingsTab_ConfigurationUpdatedMessageBoxTitle;

            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Cancels any load in progress and hands back the view state; a load cancelled here may
        /// leave _snapshots null in the returned state, so the next Show reloads.
        /// </summary>
        public object Hide()
        {
            CloseCancellationToken();

            _lprServerId = Guid.Empty;
            _lprDeviceId = Guid.Empty;

            return new StateInfo
            {
                Snapshots = _snapshots,
                TestConfigurationRecommendedTextBlockVisibility = _testConfigurationRecommendedTextBlock.Visibility,
                SelectedSnapshotIndex = _selectedSnapShotIndex,
                SelectedTabIndex = _tabControl.SelectedIndex,
                OtherSettingsExpanded = _advancedSettingsExpander.IsExpanded
            };
        }

        /// <summary>
        /// Returns true when there is nothing to check against, such as before snapshots have
        /// loaded; otherwise the mask must be valid for the first snapshot's image size, and the
        /// user is told if it is not.
        /// </summary>
        public bool ValidateConfiguration()
        {
            if (RecognitionSettings == null || StoppingCriterion == null || _snapshots == null || _snapshots.Count == 0)
            {
                return true;
            }

            Mask mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
            // Only the first snapshot's size is used, so the check assumes every snapshot from the
            // device has the same dimensions.
            Size imageSize = _snapshots[0].JpegImageData.Size;

            if (!mask.IsValidForImageSize(imageSize))
            {
                MessageBox.Show(VideoOS.LPR.Plugin.Resources.Strings.RecognitionSettingsTab_NoDetectionAreaMessageBoxMessage, VideoOS.LPR.Plugin.Resources.Strings.RecognitionSettingsTab_ValidationMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Hand);

                return false;
            }

            return true;
        }

        #region Detection Area

        private void _clearDetectionAreaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // 32 by 32 is 1024 cells, all set to false, which leaves no area selected.
            _lprImageControl.MaskSettings = new ComplexMaskSettings(32, 32, Enumerable.Repeat(false, 1024));
            _clearDetectionAreaButton.IsEnabled = false;
        }

        private void _undoDetectionAreaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Restores the grid from the baseline mask; Clear is re-enabled because there are
            // cells to clear again.
            _lprImageControl.MaskSettings = new ComplexMaskSettings(_initialMask.Size.Width, _initialMask.Size.Height, _initialMask.GetCells());
            _undoDetectionAreaButton.IsEnabled = false;
            _clearDetectionAreaButton.IsEnabled = true;
        }

        private void _lprImageControl_OnMaskChanged(object sender, EventArgs e)
        {
            // Code-driven mask updates must not enable Undo/Clear; HandleSettingsChanged makes the
            // same check and returns early in that case.
            if (_uiUpdateFromCodeInProgressCount == 0)
            {
                _undoDetectionAreaButton.IsEnabled = true;
                _clearDetectionAreaButton.IsEnabled = true;
            }

            HandleSettingsChanged(true);
        }

        #endregion

        #region Text Heights

        /// <summary>
        /// After writing the new value back, the UI refresh recomputes the cross limits, so this
        /// slider's new value constrains the other slider.
        /// </summary>
        private void _minTextHeightSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            HandleSettingsChanged(true);
            UpdateRecognitionSettingsUi();
        }

        private void _maxTextHeightSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            HandleSettingsChanged(true);
            UpdateRecognitionSettingsUi();
        }

        #endregion

        /// <summary>
        /// The advanced control decides whether its change warrants showing the test-recommended
        /// notice.
        /// </summary>
        private void _advancedSettingsUserControl_OnSettingChanged(object sender, SettingsChangedEventArgs e)
        {
            HandleSettingsChanged(e.ValidationNeeded);
        }

        private void _tabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateRecognitionSettingsUi();
        }

        private void _nextSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // No bounds check is needed here because UpdateRecognitionSettingsUi disables Next on
            // the last snapshot and Previous on the first.
            _selectedSnapShotIndex++;
            UpdateRecognitionSettingsUi();
        }

        private void _previousSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            _selectedSnapShotIndex--;
            UpdateRecognitionSettingsUi();
        }

        private void NoShapshotsSelectSnapshotsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ShowSelectSnapshotsWizard();
        }

        private void SelectSnapshotsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ShowSelectSnapshotsWizard();
        }

        private void AnalyseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Stops before opening the wizard if the detection area does not fit the snapshot
            // image.
            if (!ValidateConfiguration())
            {
                return;
            }

            // ToList makes a separate list, so the wizard cannot change _snapshots directly; the
            // results are copied back below.
            Collection<Snapshot> snapshots = new Collection<Snapshot>(_snapshots.ToList());

            ValidateConfigurationWizard wizard = new ValidateConfigurationWizard(_pluginCommandClientWrapper, _lprServerId, _countryModules, RecognitionSettings, StoppingCriterion, snapshots);
            wizard.ShowWizard();

            if (wizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                // Snapshots are replaced only when the wizard returns fewer than it was given; the
                // index is reset so it stays in range for the shorter list.
                if (wizard.Snapshots.Count < _snapshots.Count)
                {
                    _selectedSnapShotIndex = 0;
                    _snapshots.Clear();
                    _snapshots.AddRange(wizard.Snapshots);
                }
                
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
                UpdateRecognitionSettingsUi();
            }
        }

        private void OptimizeConfigurationButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Collection<T> built from a list wraps it rather than copying it, so this wizard sees
            // _snapshots itself.
            Collection<Snapshot> snapshots = new Collection<Snapshot>(_snapshots);

            AutoConfigureWizard autoConfigureWizard = new AutoConfigureWizard(snapshots);

            autoConfigureWizard.ShowWizard();
            if (autoConfigureWizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                // The wizard supplies new settings objects, and they replace the ones given to
                // Show, so callers must read the properties again after SettingsChanged.
                RecognitionSettings = autoConfigureWizard.RecognitionSettings;
                StoppingCriterion = autoConfigureWizard.StoppingCriterion;

                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
                UpdateRecognitionSettingsUi();

                // The optimized mask becomes the new Undo baseline, so Undo cannot go back to the
                // mask from before optimizing.
                _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                _undoDetectionAreaButton.IsEnabled = false;

                SettingsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Requests snapshots in pages of five until the server reports no more. For example,
        /// twelve snapshots take requests at start indexes 0, 5 and 10. The progress panel is shown
        /// for at least two seconds, and the result is turned into Snapshot objects.
        /// </summary>
        private async Task LoadSnapshotsAsync(CancellationToken cancellationToken)
        {
            _progressBarStackPanel.Visibility = Visibility.Visible;
            _progressTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.ControlRecognitionSettings_ProgressTextLoadingSnapshots;
            _progressBar.IsIndeterminate = true;
            _progressBar.ClearValue(ProgressBar.ForegroundProperty);
            _noSnapshotsStackPanel.Visibility = Visibility.Collapsed;
            _recognitionSettingsGrid.Visibility = Visibility.Collapsed;
            // Collapsing the expander while loading keeps the settings hidden together with the
            // grid.
            _advancedSettingsExpander.IsExpanded = false;

            // Cleared so that UI refreshes during the load are no-ops and a Hide during loading
            // stores no half-filled list.
            _snapshots = null;

            try
            {
                DateTime start = DateTime.Now;

                List<SnapshotData> snapshots = new List<SnapshotData>();

                int startIndex = 0;
                int count = 5;
                GetSnapshotsResp resp;
                do
                {
                    GetSnapshotsParams getSnapshotsParams = new GetSnapshotsParams
                    {
                        ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id,
                        LprDeviceId = _lprDeviceId,
                        StartIndex = startIndex,
                        Count = count
                    };

                    resp = await _pluginCommandClientWrapper.CallWithRetryAsync(
                        (wcfClient, token) => wcfClient.GetSnapshotsAsync(token, getSnapshotsParams),
                        nameof(LoadSnapshotsAsync));

                    // A missing response or snapshot list is reported as failure and leaves
                    // _snapshots null, so the settings grid stays hidden.
                    if (resp == null || resp.Snapshots == null)
                    {
                        _progressTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.ControlRecognitionSettings_ProgressTextLoadSnapshotsFailed;
                        _progressBar.SetValue(ProgressBar.ForegroundProperty, new SolidColorBrush(Colors.Red));
                        return;
                    }

                    // Checked after each page returns, so a cancelled load stops before adding
                    // more data or updating the UI.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    
                    snapshots.AddRange(resp.Snapshots);
                    // The index advances by the requested page size, not by how many snapshots
                    // came back.
                    startIndex = startIndex + count;

                } while (resp.More);

                DateTime finish = DateTime.Now;
                // If loading took 0.5 seconds, the delay is 1.5 seconds. A cancellation during the
                // delay throws, and the catch below then shows the failure text.
                if (finish - start < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - (finish - start), cancellationToken);
                }

                _progressBar.IsIndeterminate = false;

                _snapshots = new List<Snapshot>();
                foreach (SnapshotData snapshotData in snapshots)
                {
                    // Each snapshot keeps its JPEG image and the recognition result that came with
                    // it; the result's plate is used for the character-height overlay.
                    _snapshots.Add(new Snapshot(new JpegImageData(snapshotData.JpegBytes), snapshotData.RecognitionResult));
                }

                _selectedSnapShotIndex = 0;

                UpdateRecognitionSettingsUi();
            }
            catch (Exception)
            {
                // Any exception, including cancellation, ends in the failure display with
                // _snapshots still null.
                _progressTextBlock.Text = VideoOS.LPR.Plugin.Resources.Strings.ControlRecognitionSettings_ProgressTextLoadSnapshotsFailed;
                _progressBar.IsIndeterminate = false;
                _progressBar.SetValue(ProgressBar.ForegroundProperty, new SolidColorBrush(Colors.Red));
                // Not interesting, UI will indicate error loading by this
            }
        }

        /// <summary>
        /// Pushes the current snapshot and settings into every control. The counter around the body
        /// makes the change events raised by these assignments skip their write-back.
        /// </summary>
        private void UpdateRecognitionSettingsUi()
        {
            if (_snapshots == null)
            {
                return;
            }

            _uiUpdateFromCodeInProgressCount++;

            if (_snapshots.Any() == false)
            {
                _progressBarStackPanel.Visibility = Visibility.Collapsed;
                _noSnapshotsStackPanel.Visibility = Visibility.Visible; // Show Warning
                _recognitionSettingsGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                _progressBarStackPanel.Visibility = Visibility.Collapsed;
                _noSnapshotsStackPanel.Visibility = Visibility.Collapsed;
                _recognitionSettingsGrid.Visibility = Visibility.Visible; // Show Image

                // Relies on _selectedSnapShotIndex being in range; every path that changes the
                // list resets the index to 0.
                _lprImageControl.Image = _snapshots[_selectedSnapShotIndex].JpegImageData.ImageSource;

                // Only the active tab's overlay is drawn: the mask grid on the detection-area tab,
                // the character box on the character-height tab.
                _lprImageControl.IsMaskVisible = _detectionAreaTab.IsSelected;
                _lprImageControl.IsCharacterVisible = _characterHeightTab.IsSelected;

                // With no mask size stored, an empty 32 by 32 grid of 1024 unset cells is shown.
                if (RecognitionSettings.MaskSize == Size.Empty)
                {
                    _lprImageControl.MaskSettings = new ComplexMaskSettings(32, 32, Enumerable.Repeat(false, 1024));
                }
                else
                {
                    Mask mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                    _lprImageControl.MaskSettings = new ComplexMaskSettings(mask.Size.Width, mask.Size.Height, mask.GetCells());
                }
                
                _lprImageControl.CharacterSettings = new CharacterSettings(RecognitionSettings.MinHeight, RecognitionSettings.MaxHeight, _snapshots[_selectedSnapShotIndex].Plate);

                // Limits are removed first so the new selected values are not clamped by limits
                // left from the previous snapshot or settings.
                _minTextHeightSettingsSlider.MaxAllowedValue = null;
                _maxTextHeightSettingsSlider.MinAllowedValue = null;

                // Stored heights are shown as the nearest values the slider tables can offer, not
                // set raw.
                _minTextHeightSettingsSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleMinTextHeightValue(RecognitionSettings.MinHeight);
                _maxTextHeightSettingsSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleMaxTextHeightValue(RecognitionSettings.MaxHeight);

                // Each slider is then bounded by the other's value: the minimum may not go above
                // the selected maximum and the maximum may not go below the selected minimum.
                _minTextHeightSettingsSlider.MaxAllowedValue = AdvancedSettingsValues.GetBestPossibleMinTextHeightValue((float) _maxTextHeightSettingsSlider.SelectedValue.Value);
                _maxTextHeightSettingsSlider.MinAllowedValue = AdvancedSettingsValues.GetBestPossibleMaxTextHeightValue((float) _minTextHeightSettingsSlider.SelectedValue.Value);

                _advancedSettingsUserControl.FrameRate = StoppingCriterion.FrameRate;
                _advancedSettingsUserControl.Interlaced = StoppingCriterion.Interlaced;
                _advancedSettingsUserControl.MaxPlates = StoppingCriterion.MaxPlates;
                _advancedSettingsUserControl.StopRecognitionAbove = StoppingCriterion.StopRecognitionAbove;
                _advancedSettingsUserControl.DiscardRecognitionsBelow = StoppingCriterion.DiscardRecognitionsBelow;
                _advancedSettingsUserControl.MaxTimePerFrame = StoppingCriterion.MaxTimePerFrame;
                _advancedSettingsUserControl.PartialRecognitionAvoidance = StoppingCriterion.PartialRecognitionAvoidance;

                _snapshotNavigatorTextBlock.Text = string.Format(CultureInfo.InvariantCulture,VideoOS.LPR.Plugin.Resources.Strings.ControlRecognitionSettings_SnapshotNavigatorText, _selectedSnapShotIndex+1, _snapshots.Count);

                // These enabled states are the only bounds on the navigator index in the button
                // handlers above.
                _previousSnapshotButton.IsEnabled = _selectedSnapShotIndex > 0;
                _nextSnapshotButton.IsEnabled = _selectedSnapShotIndex < _snapshots.Count - 1;
            }

            _uiUpdateFromCodeInProgressCount--;
        }

        /// <summary>
        /// The compound OR does not short-circuit, so every check runs and repairs its value even
        /// after an earlier one reported a change.
        /// </summary>
        private bool ChangeInvalidConfigurationValues()
        {
            var changed = false;

            changed |= CheckAndHandleMinHeight();
            changed |= CheckAndHandleMaxHeight();
            changed |= CheckAndHandleFrameRate();
            changed |= CheckAndHandleMaxTimePerFrame();
            changed |= CheckAndHandleMaxPlates();
            changed |= CheckAndHandleConfidenceLevels();
            changed |= CheckAndHandleRecognitionAreas();
            
            return changed;
        }

        private bool CheckAndHandleMaxPlates()
        {
            // A value not equal to what AdvancedSettingsValues returns for it is replaced with
            // that value and logged with old and new values; the other slider-backed checks below
            // follow the same pattern.
            SettingsSliderValue bestPossibleMaxPlatesValue = AdvancedSettingsValues.GetBestPossibleMaxPlatesValue(StoppingCriterion.MaxPlates);
            if (!StoppingCriterion.MaxPlates.Equals(bestPossibleMaxPlatesValue.Value))
            {
                int oldValue = StoppingCriterion.MaxPlates;
                int newValue = (int)bestPossibleMaxPlatesValue.Value;
                StoppingCriterion.MaxPlates = newValue;
                
                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed max plates from {0} to {1}", oldValue , newValue));

                return true;
            }

            return false;
        }

        private bool CheckAndHandleMaxTimePerFrame()
        {
            SettingsSliderValue bestPossibleMaxTimePerFrameValue = AdvancedSettingsValues.GetBestPossibleMaxTimePerFrameValue(StoppingCriterion.MaxTimePerFrame);
            if (!StoppingCriterion.MaxTimePerFrame.Equals(bestPossibleMaxTimePerFrameValue.Value))
            {
                int oldValue = StoppingCriterion.MaxTimePerFrame;
                int newValue = (int)bestPossibleMaxTimePerFrameValue.Value;
                StoppingCriterion.MaxTimePerFrame = newValue;

                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed time limit from {0} to {1}", oldValue, newValue));
                
                return true;
            }

            return false;
        }

        private bool CheckAndHandleFrameRate()
        {
            SettingsSliderValue bestPossibleFrameRateValue = AdvancedSettingsValues.GetBestPossibleFrameRateValue(StoppingCriterion.FrameRate);
            if (!StoppingCriterion.FrameRate.Equals(bestPossibleFrameRateValue.Value))
            {
                float oldValue = StoppingCriterion.FrameRate;
                float newValue = (float)bestPossibleFrameRateValue.Value;
                StoppingCriterion.FrameRate = newValue;
                
                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed frame rate from {0} to {1}", oldValue, newValue));
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both thresholds are first snapped to slider values, then kept in order so the reject
        /// level never exceeds the stop level.
        /// </summary>
        private bool CheckAndHandleConfidenceLevels()
        {
            bool changed = false;

            SettingsSliderValue bestPossibleStopRecognitionAboveValue = AdvancedSettingsValues.GetBestPossibleStopRecognitionAboveValue(StoppingCriterion.StopRecognitionAbove);
            if (!StoppingCriterion.StopRecognitionAbove.Equals(bestPossibleStopRecognitionAboveValue.Value))
            {
                float oldValue = StoppingCriterion.StopRecognitionAbove;
                float newValue = (float) bestPossibleStopRecognitionAboveValue.Value;
                StoppingCriterion.StopRecognitionAbove = newValue;

                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed minimum confidence from {0} to {1}", oldValue, newValue));
                
                changed = true;
            }
            
            SettingsSliderValue bestPossibleDiscardRecognitionsBelowValue = AdvancedSettingsValues.GetBestPossibleDiscardRecognitionsBelowValue(StoppingCriterion.DiscardRecognitionsBelow);
            if (!StoppingCriterion.DiscardRecognitionsBelow.Equals(bestPossibleDiscardRecognitionsBelowValue.Value))
            {
                float oldValue = StoppingCriterion.DiscardRecognitionsBelow;
                float newValue = (float) bestPossibleDiscardRecognitionsBelowValue.Value;
                StoppingCriterion.DiscardRecognitionsBelow = newValue;

                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed reject confidence from {0} to {1}", oldValue, newValue));
                changed = true;
            }

            // For example, with reject at 80 and stop at 70 the stop level is raised to 80; the
            // reject level itself is left alone.
            if (StoppingCriterion.DiscardRecognitionsBelow > StoppingCriterion.StopRecognitionAbove)
            {
                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Reject confidence is higher than minimum confidence. Setting minimum confidence (currently {0}) to same as reject confidence ({1}).", StoppingCriterion.StopRecognitionAbove, StoppingCriterion.DiscardRecognitionsBelow));

                StoppingCriterion.StopRecognitionAbove = StoppingCriterion.DiscardRecognitionsBelow;
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Converts older area forms into a grid of FixedMaskSize. An empty area with no mask
        /// becomes a full grid created with true. A rectangle area becomes a grid with only that
        /// rectangle set, and the area is cleared. A grid of another size is stretched to the fixed
        /// size.
        /// </summary>
        private bool CheckAndHandleRecognitionAreas()
        {
            if (RecognitionSettings.Area.IsEmpty)
            {
                if (RecognitionSettings.Mask == null || RecognitionSettings.Mask.Length == 0)
                {
                    // This branch returns before the size check below, since the new mask already
                    // has the fixed size.
                    Mask mask = new Mask(RecognitionSettings.FixedMaskSize, true);

                    RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                    RecognitionSettings.Mask = mask.MaskBuffer.ToArray();

                    return true;
                }
            }
            else
            {
                Mask mask = new Mask(RecognitionSettings.FixedMaskSize, false);
                mask.SetRectangle(RecognitionSettings.Area, true);

                RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
                // The area is cleared so the mask is the only area description left;
                // HandleSettingsChanged clears it too on each write-back.
                RecognitionSettings.Area = RectangleF.Empty;

                EnvironmentManager.Instance.Log(false, GetType().FullName, "Converted simple area to grid mask");

                return true;
            }

            // Reached only with an empty area and an existing mask, and only when that mask's size
            // differs from FixedMaskSize.
            if (RecognitionSettings.MaskSize != RecognitionSettings.FixedMaskSize)
            {
                Mask mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                mask.Size = RecognitionSettings.FixedMaskSize; // Stretch to correct size

                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.InvariantCulture, "Converted are size {0} to {1}", RecognitionSettings.MaskSize, RecognitionSettings.FixedMaskSize));

                RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();

                return true;
            }

            return false;
        }

        private bool CheckAndHandleMaxHeight()
        {
            SettingsSliderValue bestPossibleMaxTextHeightValue = AdvancedSettingsValues.GetBestPossibleMaxTextHeightValue(RecognitionSettings.MaxHeight);
            if (!RecognitionSettings.MaxHeight.Equals(bestPossibleMaxTextHeightValue.Value))
            {
                float oldValue = RecognitionSettings.MaxHeight;
                float newValue = (float) bestPossibleMaxTextHeightValue.Value;
                RecognitionSettings.MaxHeight = newValue;
                
                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed maximum character height from {0} to {1}", oldValue, newValue));
                
                return true;
            }

            return false;
        }

        private bool CheckAndHandleMinHeight()
        {
            SettingsSliderValue bestPossibleMinTextHeightValue = AdvancedSettingsValues.GetBestPossibleMinTextHeightValue(RecognitionSettings.MinHeight);
            if (!RecognitionSettings.MinHeight.Equals(bestPossibleMinTextHeightValue.Value))
            {
                float oldValue = RecognitionSettings.MinHeight;
                float newValue = (float) bestPossibleMinTextHeightValue.Value;
                RecognitionSettings.MinHeight = newValue;

                EnvironmentManager.Instance.Log(false, GetType().FullName, string.Format(CultureInfo.CurrentCulture, "Changed minimum character height from {0} to {1}", oldValue, newValue));
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel comes before Dispose so waiting work sees the request, and the field is nulled so
        /// the deferred step in Show can tell the source is gone.
        /// </summary>
        private void CloseCancellationToken()
        {
            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Copies every control's value back into RecognitionSettings and StoppingCriterion, then
        /// raises SettingsChanged. It does nothing while code is filling the controls, so
        /// programmatic refreshes never count as user edits.
        /// </summary>
        private void HandleSettingsChanged(bool validationNeeded)
        {
            if (_uiUpdateFromCodeInProgressCount > 0)
            {
                return;
            }

            RecognitionSettings.Area = RectangleF.Empty;
            
            if (_lprImageControl.MaskSettings is ComplexMaskSettings maskSettings)
            {
                // Cells are then overwritten from the grid, so the initial true fill affects
                // nothing.
                Mask mask = new Mask(new Size(maskSettings.ColumnCount, maskSettings.RowCount), true);
                mask.SetCells(maskSettings.Mask.ToArray());

                RecognitionSettings.MaskSize = mask.Size;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
            }
            else
            {
                // Ensure Mask is empty
                RecognitionSettings.MaskSize = Size.Empty;
                RecognitionSettings.Mask = new byte[0];
            }
            
            // The sliders have values at this point because user edits happen only after
            // UpdateRecognitionSettingsUi has set them.
            RecognitionSettings.MinHeight = (float)_minTextHeightSettingsSlider.SelectedValue.Value;
            RecognitionSettings.MaxHeight = (float)_maxTextHeightSettingsSlider.SelectedValue.Value;

            StoppingCriterion.MaxTimePerFrame = _advancedSettingsUserControl.MaxTimePerFrame;
            StoppingCriterion.FrameRate = _advancedSettingsUserControl.FrameRate;
            StoppingCriterion.Interlaced = _advancedSettingsUserControl.Interlaced;
            StoppingCriterion.MaxPlates = _advancedSettingsUserControl.MaxPlates;
            StoppingCriterion.StopRecognitionAbove = _advancedSettingsUserControl.StopRecognitionAbove;
            StoppingCriterion.DiscardRecognitionsBelow = _advancedSettingsUserControl.DiscardRecognitionsBelow;
            StoppingCriterion.PartialRecognitionAvoidance = _advancedSettingsUserControl.PartialRecognitionAvoidance;

            // The notice asks the user to test the configuration; some advanced-setting changes
            // pass false and leave it as it is.
            if (validationNeeded)
            {
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Visible;
            }
            
            SettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Needs the camera item from Show; without one the user gets a message and nothing else
        /// changes.
        /// </summary>
        private void ShowSelectSnapshotsWizard()
        {
            if (_cameraItem == null)
            {
                MessageBox.Show(VideoOS.LPR.Plugin.Resources.Strings.RecognitionSettingsTab_CameraNotAvailableMessageBoxMessage, VideoOS.LPR.Plugin.Resources.Strings.RecognitionSettingsTab_SelectSnapshotsMessageBoxTitle);
                return;
            }

            // The wizard receives a wrapper around the current list, and on completion its result
            // replaces the contents of the same list object.
            AddSnapshotsWizard wizard = new AddSnapshotsWizard(_pluginCommandClientWrapper, _lprServerId, _lprDeviceId,_cameraItem, _countryModules, new Collection<Snapshot>(_snapshots));
            wizard.ShowWizard();
            if (wizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                _selectedSnapShotIndex = 0;
                _snapshots.Clear();
                _snapshots.AddRange(wizard.Snapshots);
                // New snapshots mean earlier test results no longer apply, so testing is
                // recommended again.
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Visible;
                UpdateRecognitionSettingsUi();
            }
        }

        #region Nested type: StateInfo
        /// <summary>
        /// What Hide returns and Show accepts back, so switching away and back keeps the snapshots,
        /// navigator position, selected tab, expander and notice state.
        /// </summary>
        private class StateInfo
        {
            public List<Snapshot> Snapshots { get; set; }
            public Visibility TestConfigurationRecommendedTextBlockVisibility { get; set; }
            public int SelectedSnapshotIndex { get; set; }
            public int SelectedTabIndex { get; set; }
            public bool OtherSettingsExpanded { get; set; }
        }
        #endregion
    }
}
