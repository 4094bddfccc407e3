/*
 * Lets a user tune a licence-plate device's recognition settings and stopping criterion against
 * sample snapshots fetched from the server. Show binds the settings objects and either restores
 * snapshots from a StateInfo that an earlier Hide returned, or queues an async start. That start
 * first brings stored values into line with the StoppingCriterionSettingValues helpers and then
 * pages snapshots in batches of five. UpdateRecognitionSettingsUi pushes settings into the image
 * control, sliders and stopping-criterion control, and HandleSettingsChanged reads them back and
 * raises SettingsChanged. A counter keeps those two directions apart. The add, analyse and
 * auto-configure wizards replace the shared snapshot list or the settings objects when they
 * complete. Init must run before Show because loading and the wizards use the client wrapper it
 * stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Interaction logic for RecognitionSettingsUserControl.xaml
    /// </summary>
    public partial class RecognitionSettingsUserControl
    {
        /// <summary>
        /// Raised when user edits are written into the settings objects, when the auto-configure
        /// wizard completes, and after the startup pass changed stored values. It starts as an
        /// empty delegate, so it can be invoked without a null check.
        /// </summary>
        public event EventHandler SettingsChanged = delegate { };

        /// <summary>
        /// Created in Show only when snapshots must be loaded. CloseCancellationToken, called from
        /// Hide, cancels it, disposes it and sets it to null. The queued load checks it before
        /// starting and checks its token after each page.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Both ids stay Guid.Empty outside a Show/Hide pair, because Hide resets them.
        /// </summary>
        private Guid _lprDeviceId = Guid.Empty;
        private Guid _lprServerId = Guid.Empty;

        /// <summary>
        /// Stored by Init and used for the paged snapshot fetch. It is also handed to the
        /// add-snapshots and validate-configuration wizards.
        /// </summary>
        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        /// <summary>
        /// Camera for the add-snapshots wizard. When it is null, that wizard is not opened and a
        /// message box is shown instead.
        /// </summary>
        private Item _cameraItem;

        // _countryModules is set at Show(...) and not changed until Hide(...) 
        private Collection<String> _countryModules = new Collection<String>();

        /// <summary>
        /// _snapshots will both be used when calling AnalyseRequest and is the results from that service.
        /// Ie. it is send to the recognition engine service, but at the same time it is also the result...
        /// </summary>
        private List<Snapshot> _snapshots;
        /// <summary>
        /// Position in _snapshots of the displayed snapshot. It is reset to 0 whenever the list is
        /// reloaded or replaced, and it stays in range because previous/next are enabled only while
        /// a neighbour exists.
        /// </summary>
        private int _selectedSnapShotIndex;
        /// <summary>
        /// Grid captured when settings are shown or auto-configured. The undo button restores the
        /// image control to exactly this grid.
        /// </summary>
        private Mask _initialMask;

        /// <summary>
        /// _uiUpdateFromCodeInProgressCount will be 0 if a change in user input is from UI and > 0 if
        /// code is changing the input and triggering ui changes to handle this.
        /// </summary>
        private int _uiUpdateFromCodeInProgressCount;

        public RecognitionSettingsUserControl()
        {
            InitializeComponent();

            // _minTextHeightSettingsSlider needs to be initiated in code since it is not supported in XAML (button content is also crappy ...)
            _minTextHeightSettingsSlider.Values = StoppingCriterionSettingValues.MinTextHeightSettingsSliderValues;
            _maxTextHeightSettingsSlider.Values = StoppingCriterionSettingValues.MaxTextHeightSettingsSliderValues;

            // For some weird reason the SelectedValue in SettingSlider.cs does not bind correctly so we have to catch the events from
            // the slider instead
            _minTextHeightSettingsSlider.SelectedValueChanged += _minTextHeightSettingsSlider_OnSelectedValueChanged;
            _maxTextHeightSettingsSlider.SelectedValueChanged += _maxTextHeightSettingsSlider_OnSelectedValueChanged;

            _snapshotNavigatorFillerTextBlock.Text = String.Format(CultureInfo.InvariantCulture, Strings.ControlRecognitionSettings_SnapshotNavigatorText, 999, 999);
        }

        /// <summary>
        /// Either the object passed to Show or the one produced by the auto-configure wizard.
        /// HandleSettingsChanged and the CheckAndHandle methods edit it in place.
        /// </summary>
        public IRecognitionSettings RecognitionSettings { get; private set; }

        /// <summary>
        /// Same ownership as RecognitionSettings: it comes from Show or the auto-configure wizard
        /// and is edited in place.
        /// </summary>
        public IStoppingCriterion StoppingCriterion { get; private set; }

        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper)
        {
            _pluginCommandClientWrapper = pluginCommandClientWrapper;
        }

        /// <summary>
        /// The state argument is whatever an earlier Hide returned. Anything that is not a
        /// StateInfo, including null, clears the snapshots and hides the test recommendation text,
        /// which forces a fresh load.
        /// </summary>
        public void Show(Guid lprServerId, Guid lprDeviceId, Item cameraItem, Collection<String> countryModules, IRecognitionSettings recognitionSettings, IStoppingCriterion stoppingCriterion, Object state)
        {
            _lprServerId = lprServerId;
            _lprDeviceId = lprDeviceId;
            _cameraItem = cameraItem;
            _countryModules = countryModules;
            RecognitionSettings = recognitionSettings;
            StoppingCriterion = stoppingCriterion;

            // Restoring brings back the tab, the expander, the selected snapshot and the
            // recommendation visibility. A StateInfo whose Snapshots is null still leads to a
            // fresh load below.
            if (state is StateInfo stateInfo)
            {
                _snapshots = stateInfo.Snapshots;
                _testConfigurationRecommendedTextBlock.Visibility = stateInfo.TestConfigurationRecommendedTextBlockVisibility;
                _selectedSnapShotIndex = stateInfo.SelectedSnapshotIndex;
                _tabControl.SelectedIndex = stateInfo.SelectedTabIndex;
                _otherSettingsExpander.IsExpanded = stateInfo.OtherSettingsExpanded;
            }
            else
            {
                _snapshots = null;
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
            }

            if (_snapshots == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();

                // Queued at Normal priority, so Show returns before any loading starts. The lambda
                // re-checks the token source because Hide may have cancelled it and set it to null
                // before the dispatcher runs this.
                _ = Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(async () =>
                {
                    if (!(_cancellationTokenSource is null) && !_cancellationTokenSource.IsCancellationRequested)
                    {
                        // Normalisation runs before the initial mask is captured, so undo returns
                        // to the normalised grid rather than the stored one.
                        var countryModuleOrLayoutChanged = ChangeInvalidConfigurationValues();
                        _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                        await LoadSnapshotsAsync(_cancellationTokenSource.Token);

                        // Listeners learn about the normalised values only after loading ends, and
                        // the user then gets an information box.
                        if (countryModuleOrLayoutChanged)
                        {
                            SettingsChanged(this, EventArgs.Empty);
                            ShowWarningForChangedConfiguration();
                        }
                    }
                }));
            }
            else
            {
                // The restore path reuses the existing list and does not repeat the normalisation
                // pass.
                UpdateRecognitionSettingsUi();
            }
            
            // On the load path the queued lambda replaces this capture later, after values have
            // been normalised.
            _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
            // Undo starts disabled and is enabled only by a user change to the grid in
            // _lprImageControl_OnMaskChanged.
            _undoDetectionAreaButton.IsEnabled = false;
        }

        private static void ShowWarningForChangedConfiguration()
        {
            var message = Strings.RecognitionSettingsTab_RecognitionSettingsIncompatible;
            var caption = Strings.RecognitionSettingsTab_ConfigurationUpdatedMessageBoxTitle;

            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Cancels any snapshot load in progress and packs the view state into a StateInfo for the
        /// next Show. Snapshots holds the same List reference as _snapshots, so the list is not
        /// copied.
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
                OtherSettingsExpanded = _otherSettingsExpander.IsExpanded,
            };
        }

        /// <summary>
        /// Returns true without checking when either settings object is null or there are no
        /// snapshots. Otherwise it builds the current mask and tests it against the first
        /// snapshot's image size, showing an error box and returning false when that test fails.
        /// AnalyseButton_OnClick calls it before opening its wizard.
        /// </summary>
        public bool ValidateConfiguration()
        {
            if (RecognitionSettings == null || StoppingCriterion == null
                || _snapshots == null || _snapshots.Count == 0)
            {
                // This can be the case f.ex. if the device is not available
                return true;
            }

            var mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);

            // Only first snapshot need to be validated against mask since the mask at this point is the same for all snapshots
            if (!mask.IsValidForImageSize(_snapshots[0].JpegImageData.Size))
            {
                MessageBox.Show(Strings.RecognitionSettingsTab_NoDetectionAreaMessageBoxMessage,
                    Strings.RecognitionSettingsTab_ValidationMessageBoxTitle, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the grid with 32 × 32 = 1024 cells, all false. The undo button is left as it
        /// was, so the initial mask can still be restored.
        /// </summary>
        private void _clearDetectionAreaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // NumberOfColumns and NumberOfRows are currently hardcoded
            _lprImageControl.MaskSettings = new ComplexMaskSettings(32, 32, Enumerable.Repeat(false, 32 * 32));
        }

        /// <summary>
        /// Rebuilds the grid from the size and cells of _initialMask, then disables undo until the
        /// next user change.
        /// </summary>
        private void _undoDetectionAreaButton_OnClick(object sender, RoutedEventArgs e)
        {
            _lprImageControl.MaskSettings = new ComplexMaskSettings(_initialMask.Size.Width, _initialMask.Size.Height, _initialMask.GetCells());
            _undoDetectionAreaButton.IsEnabled = false;
        }

        /// <summary>
        /// The counter is above zero only while UpdateRecognitionSettingsUi is pushing values. In
        /// that case undo stays as it is and HandleSettingsChanged returns early, so only user
        /// edits are recorded.
        /// </summary>
        private void _lprImageControl_OnMaskChanged(object sender, EventArgs e)
        {
            // Enable undo for any change not done from code
            if (_uiUpdateFromCodeInProgressCount == 0)
            {
                _undoDetectionAreaButton.IsEnabled = true;
            }

            HandleSettingsChanged();
        }

        /// <summary>
        /// User initiated change is handled
        /// </summary>
        private void _minTextHeightSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            // Writes the new value back first, then refreshes so the max slider's MinAllowedValue
            // is recomputed from it.
            HandleSettingsChanged();
            UpdateRecognitionSettingsUi();
        }

        /// <summary>
        /// User initiated change is handled
        /// </summary>
        private void _maxTextHeightSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            // Writes the new value back first, then refreshes so the min slider's MaxAllowedValue
            // is recomputed from it.
            HandleSettingsChanged();
            UpdateRecognitionSettingsUi();
        }

        private void _stoppingCriterionSettingsUserControl_OnSettingChanged(object sender, EventArgs e)
        {
            // Every stopping-criterion field is read back, not only the one that changed.
            HandleSettingsChanged();
        }

        /// <summary>
        /// User initiated change is handled
        /// </summary>
        private void _tabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The refresh shows the mask overlay only on the detection-area tab and the character
            // overlay only on the character-height tab.
            UpdateRecognitionSettingsUi();
        }

        private void _nextSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // There is no bounds check here because UpdateRecognitionSettingsUi enables this
            // button only while a later snapshot exists.
            _selectedSnapShotIndex++;
            UpdateRecognitionSettingsUi();
        }

        private void _previousSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The previous button is enabled only while the index is above 0, so this cannot go
            // negative from the UI.
            _selectedSnapShotIndex--;
            UpdateRecognitionSettingsUi();
        }

        private void NoShapshotsSelectSnapshotsButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens the same wizard as SelectSnapshotsButton_OnClick.
            ShowSelectSnapshotsWizard();
        }

        private void SelectSnapshotsButton_OnClick(object sender, RoutedEventArgs e)
        {
            ShowSelectSnapshotsWizard();
        }

        private void AnalyseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The error box has already been shown when validation fails, so this just stops.
            if (!ValidateConfiguration())
            {
                return;
            }

            // The wizard works on a copy, so its deletions reach _snapshots only through the
            // replacement below.
            var snapshots = new Collection<Snapshot>(_snapshots.ToList());
            var validateConfigurationWizard = new ValidateConfigurationWizard(_pluginCommandClientWrapper, _lprServerId, _countryModules, RecognitionSettings, StoppingCriterion, snapshots);
            validateConfigurationWizard.ShowWizard();

            if (validateConfigurationWizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                // The list is replaced only when the wizard returns fewer snapshots. Clear and
                // AddRange keep the same List instance rather than assigning a new one, and the
                // index is reset so it cannot point past the shorter list.
                if (validateConfigurationWizard.Snapshots.Count < _snapshots.Count)
                {
                    // Remove any reference to deleted snapshots
                    _selectedSnapShotIndex = 0;
                    _snapshots.Clear();
                    _snapshots.AddRange(validateConfigurationWizard.Snapshots); 
                }

                // A completed analysis hides the test recommendation that HandleSettingsChanged
                // and the add-snapshots wizard make visible.
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
                UpdateRecognitionSettingsUi();
            }
        }

        private void OptimizeConfigurationButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The wizard gets its own collection wrapped around a copy of the list and supplies
            // whole new settings objects when it completes.
            var autoConfigureWizard = new AutoConfigureWizard(new Collection<Snapshot>(_snapshots));
            autoConfigureWizard.ShowWizard();

            if (autoConfigureWizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                // The settings objects are replaced, not edited, so anyone reading these
                // properties after SettingsChanged gets the new instances.
                RecognitionSettings = autoConfigureWizard.RecognitionSettings;
                StoppingCriterion = autoConfigureWizard.StoppingCriterion;
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Hidden;
                UpdateRecognitionSettingsUi();
                // This must come after RecognitionSettings is replaced, so that undo returns to
                // the auto-configured grid.
                _initialMask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                _undoDetectionAreaButton.IsEnabled = false;

                // Raised here directly because the refresh above holds the counter, which stops
                // HandleSettingsChanged from raising it.
                SettingsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the progress panel, fetches snapshot data page by page, keeps the progress visible
        /// for at least two seconds, then converts the data and refreshes the UI. On a null
        /// response or an exception it shows red failure text and leaves _snapshots null. On
        /// cancellation after a fetch it returns without touching the UI.
        /// </summary>
        private async Task LoadSnapshotsAsync(CancellationToken cancellationToken)
        {
            _progressBarStackPanel.Visibility = Visibility.Visible;
            _progressTextBlock.Text = Strings.ControlRecognitionSettings_ProgressTextLoadingSnapshots;
            _progressBar.IsIndeterminate = true;
            _progressBar.ClearValue(Control.ForegroundProperty);
            _noSnapshotsStackPanel.Visibility = Visibility.Collapsed;
            _recognitionSettingsGrid.Visibility = Visibility.Collapsed;
            _otherSettingsExpander.IsExpanded = false;
            // Null means the snapshots are not loaded yet. UpdateRecognitionSettingsUi ignores
            // calls while it is null, and ValidateConfiguration returns true.
            _snapshots = null;

            try
            {
                // This a rather stupid way of making sure that we not show the progress bar for less that 2s (thinking it should look better)
                var watch = DateTime.Now;

                // Snapshot data will come in bits so we have add the bits and create the _snapshots from this byte array
                var completeSnapshots = new List<SnapshotData>();
                // Paging with snapshotsPerCycle 5 requests start indexes 0, 5, 10 and so on, until
                // a response reports More as false.
                var startIndex = 0;
                var snapshotsPerCycle = 5;

                while (true)
                {
                    var getSnapshotsParams = new GetSnapshotsParams
                    {
                        ManagementServerId = VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id,
                        LprDeviceId = _lprDeviceId,
                        StartIndex = startIndex,
                        Count = snapshotsPerCycle
                    };

                    var getSnapshotsResp =
                        await _pluginCommandClientWrapper.CallWithRetryAsync((wcfClient, token) =>
                            wcfClient.GetSnapshotsAsync(token, getSnapshotsParams));
                    
                    // A null response or list abandons the whole load and drops any pages already
                    // gathered.
                    if (getSnapshotsResp == null || getSnapshotsResp.Snapshots == null)
                    {
                        _progressTextBlock.Text = Strings.ControlRecognitionSettings_ProgressTextLoadSnapshotsFailed;
                        _progressBar.SetValue(Control.ForegroundProperty, new SolidColorBrush(Colors.Red));
                        return;
                    }

                    // Checked before appending, so a Hide during a fetch discards that page and
                    // leaves the UI as it is.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    completeSnapshots.AddRange(getSnapshotsResp.Snapshots);

                    startIndex = startIndex + snapshotsPerCycle;
                    
                    if (!getSnapshotsResp.More)
                        break;
                }

                // For example, a fetch taking 0.5 s waits a further 1.5 s. The delay uses the
                // token, so cancelling during it throws and the catch below shows the failure
                // text.
                var elapsedTime = DateTime.Now - watch;

                if (elapsedTime < TimeSpan.FromSeconds(2))
                {
                    // We want the progress bar to be visible at least for 2 s to make it look ok
                    await Task.Delay(TimeSpan.FromSeconds(2) - elapsedTime, cancellationToken);
                }

                _progressBar.IsIndeterminate = false;

                // We need to convert _snapshots into VideoSource.Snapshot since that is what this use control will work with
                _snapshots = new List<Snapshot>();

                // Each SnapshotData becomes a Snapshot built from its JPEG bytes and recognition
                // result, in the order fetched.
                foreach (var snapshotData in completeSnapshots)
                {
                    _snapshots.Add(new Snapshot(new JpegImageData(snapshotData.JpegBytes), snapshotData.RecognitionResult));
                }

                // With an empty list, the refresh shows the no-snapshots panel instead of the
                // grid.
                _selectedSnapShotIndex = 0;
                UpdateRecognitionSettingsUi();
            }
            catch (Exception)
            {
                // Any exception lands here, whether from the service call, the delay or the JPEG
                // conversion.
                _progressTextBlock.Text = Strings.ControlRecognitionSettings_ProgressTextLoadSnapshotsFailed;
                _progressBar.IsIndeterminate = false;
                _progressBar.SetValue(Control.ForegroundProperty, new SolidColorBrush(Colors.Red));
            }
        }

        /// <summary>
        /// Copies the settings into the controls under the counter, so change events raised by
        /// those controls do not write back or enable undo. It needs _selectedSnapShotIndex to be
        /// within range whenever the list is not empty.
        /// </summary>
        private void UpdateRecognitionSettingsUi()
        {
            if (_snapshots == null)
            {
                return;
            }

            _uiUpdateFromCodeInProgressCount++;

            // An empty list shows only the no-snapshots panel.
            if (!_snapshots.Any())
            {
                _progressBarStackPanel.Visibility = Visibility.Collapsed;
                _noSnapshotsStackPanel.Visibility = Visibility.Visible;
                _recognitionSettingsGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                _progressBarStackPanel.Visibility = Visibility.Collapsed;
                _noSnapshotsStackPanel.Visibility = Visibility.Collapsed;
                _recognitionSettingsGrid.Visibility = Visibility.Visible;

                // Update image control
                _lprImageControl.Image = _snapshots[_selectedSnapShotIndex].JpegImageData.ImageSource;
                _lprImageControl.IsMaskVisible = _detectionAreaTab.IsSelected;
                _lprImageControl.IsCharacterVisible = _characterHeightTab.IsSelected;
                // An empty MaskSize gives the default 32 × 32 all-false grid. Any other size
                // rebuilds the grid from the stored bytes and size.
                if (RecognitionSettings.MaskSize == System.Drawing.Size.Empty)
                {
                    // NumberOfColumns and NumberOfRows are currently hardcoded
                    _lprImageControl.MaskSettings = new ComplexMaskSettings(32, 32, Enumerable.Repeat(false, 32 * 32));
                }
                else
                {
                    var mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                    _lprImageControl.MaskSettings = new ComplexMaskSettings(mask.Size.Width, mask.Size.Height, mask.GetCells());
                }

                // The height range is passed together with the Plate of the displayed snapshot.
                _lprImageControl.CharacterSettings = new CharacterSettings(
                    RecognitionSettings.MinHeight,
                    RecognitionSettings.MaxHeight,
                    _snapshots[_selectedSnapShotIndex].Plate);

                // Update min and max text height sliders
                _minTextHeightSettingsSlider.MaxAllowedValue = null;
                _maxTextHeightSettingsSlider.MinAllowedValue = null;

                // The stored heights go through the same GetBestPossible lookups as at startup
                // before being selected.
                _minTextHeightSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleMinTextHeightValue(RecognitionSettings.MinHeight);
                _maxTextHeightSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleMaxTextHeightValue(RecognitionSettings.MaxHeight);

                // Do not allow setting a min value higher than max value and same other way around
                _minTextHeightSettingsSlider.MaxAllowedValue = StoppingCriterionSettingValues.GetBestPossibleMinTextHeightValue((Single)_maxTextHeightSettingsSlider.SelectedValue.Value);
                _maxTextHeightSettingsSlider.MinAllowedValue = StoppingCriterionSettingValues.GetBestPossibleMaxTextHeightValue((Single)_minTextHeightSettingsSlider.SelectedValue.Value);
                
                // Update stopping criteria
                _stoppingCriterionSettingsUserControl.FrameRate = StoppingCriterion.FrameRate;
                _stoppingCriterionSettingsUserControl.Interlaced = StoppingCriterion.Interlaced;
                _stoppingCriterionSettingsUserControl.MaxPlates = StoppingCriterion.MaxPlates;
                _stoppingCriterionSettingsUserControl.MinConfidence = StoppingCriterion.MinConfidence;
                _stoppingCriterionSettingsUserControl.RejectConfidence = StoppingCriterion.RejectConfidence;
                _stoppingCriterionSettingsUserControl.TimeLimit = StoppingCriterion.TimeLimit;

                // Update snapshots navigator
                _snapshotNavigatorTextBlock.Text = String.Format(CultureInfo.InvariantCulture, Strings.ControlRecognitionSettings_SnapshotNavigatorText, _selectedSnapShotIndex + 1, _snapshots.Count);
                _previousSnapshotButton.IsEnabled = _selectedSnapShotIndex > 0;
                _nextSnapshotButton.IsEnabled = _selectedSnapShotIndex < _snapshots.Count - 1;
            }

            // Only after this decrement does HandleSettingsChanged act on control events again.
            _uiUpdateFromCodeInProgressCount--;
        }

        // Make sure that that incoming values are valid..only used when test client is starting (to support backward compatibility)
        // If any values are not correct we fix them add return true. If we don't need to change anything we return false
        private bool ChangeInvalidConfigurationValues()
        {
            // Uses |= rather than ||, so every check runs and adjusts its value even after an
            // earlier one has returned true.
            var configurationUpdated = false;

            configurationUpdated |= CheckAndHandleInvertedColours();
            configurationUpdated |= CheckAndHandleFlippedImage();
            configurationUpdated |= CheckAndHandleRotatedImage();
            configurationUpdated |= CheckAndHandleMinHeight();
            configurationUpdated |= CheckAndHandleMaxHeight();
            configurationUpdated |= CheckAndHandleFrameRate();
            configurationUpdated |= CheckAndHandleTimeLimit();
            configurationUpdated |= CheckAndHandleMaxPlates();
            configurationUpdated |= CheckAndHandleConfidenceLevels();
            configurationUpdated |= CheckAndHandleRecognitionAreas();

            return configurationUpdated;
        }

        /// <summary>
        /// Replaces MaxPlates with the value GetBestPossibleMaxPlatesValue returns for it. It logs
        /// the old and new values and returns true only when they differed.
        /// </summary>
        private bool CheckAndHandleMaxPlates()
        {
            var maxPlatesSettingValue = StoppingCriterionSettingValues.GetBestPossibleMaxPlatesValue(StoppingCriterion.MaxPlates);

            if (!StoppingCriterion.MaxPlates.Equals(maxPlatesSettingValue.Value))
            {
                var oldValue = StoppingCriterion.MaxPlates;
                var newValue = (Int32)maxPlatesSettingValue.Value;
                StoppingCriterion.MaxPlates = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed max plates from {0} to {1}", oldValue, newValue));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as CheckAndHandleMaxPlates, applied to TimeLimit.
        /// </summary>
        private bool CheckAndHandleTimeLimit()
        {
            var timeLimitSettingValue = StoppingCriterionSettingValues.GetBestPossibleTimeLimitValue(StoppingCriterion.TimeLimit);

            if (!StoppingCriterion.TimeLimit.Equals(timeLimitSettingValue.Value))
            {
                var oldValue = StoppingCriterion.TimeLimit;
                var newValue = (Int32)timeLimitSettingValue.Value;
                StoppingCriterion.TimeLimit = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed time limit from {0} to {1}", oldValue, newValue));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern, applied to FrameRate, which is a Single.
        /// </summary>
        private bool CheckAndHandleFrameRate()
        {
            var frameRateSettingValue = StoppingCriterionSettingValues.GetBestPossibleFrameRateValue(StoppingCriterion.FrameRate);

            if (!StoppingCriterion.FrameRate.Equals(frameRateSettingValue.Value))
            {
                var oldValue = StoppingCriterion.FrameRate;
                var newValue = (Single)frameRateSettingValue.Value;
                StoppingCriterion.FrameRate = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed frame rate from {0} to {1}", oldValue, newValue));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adjusts each confidence on its own, then forces the rule that reject confidence must not
        /// exceed minimum confidence. For example, min 60 and reject 70 end with min raised to 70.
        /// </summary>
        private bool CheckAndHandleConfidenceLevels()
        {
            var wasAnyValueUpdated = false;

            var minConfidenceSettingValue = StoppingCriterionSettingValues.GetBestPossibleMinConfidenceValue(StoppingCriterion.MinConfidence);

            if (!StoppingCriterion.MinConfidence.Equals(minConfidenceSettingValue.Value))
            {
                var oldValue = StoppingCriterion.MinConfidence;
                var newValue = (Single)minConfidenceSettingValue.Value;
                StoppingCriterion.MinConfidence = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed minimum confidence from {0} to {1}", oldValue, newValue));
                wasAnyValueUpdated = true;
            }

            var rejectConfidenceSettingValue = StoppingCriterionSettingValues.GetBestPossibleRejectConfidenceValue(StoppingCriterion.RejectConfidence);

            if (!StoppingCriterion.RejectConfidence.Equals(rejectConfidenceSettingValue.Value))
            {
                var oldValue = StoppingCriterion.RejectConfidence;
                var newValue = (Single)rejectConfidenceSettingValue.Value;
                StoppingCriterion.RejectConfidence = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed reject confidence from {0} to {1}", oldValue, newValue));
                wasAnyValueUpdated = true;
            }

            if (StoppingCriterion.RejectConfidence > StoppingCriterion.MinConfidence)
            {
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Reject confidence is higher than minimum confidence. Setting minimum confidence (currently {0}) to same as reject confidence ({1}).", StoppingCriterion.MinConfidence, StoppingCriterion.RejectConfidence));
                StoppingCriterion.MinConfidence = StoppingCriterion.RejectConfidence;
                wasAnyValueUpdated = true;
            }

            return wasAnyValueUpdated;
        }

        /// <summary>
        /// Handles three cases, and only the first that applies runs. First, an empty Area with no
        /// mask bytes gets a new FixedMaskSize mask created with the flag true. Second, a non-empty
        /// Area is drawn as a rectangle into a fixed-size grid that starts false, and the Area is
        /// cleared. Third, a mask of a different size is resized to FixedMaskSize.
        /// </summary>
        private bool CheckAndHandleRecognitionAreas()
        {
            var recognitionSettingsAreaIsEmpty = RecognitionSettings.Area.IsEmpty;

            if (recognitionSettingsAreaIsEmpty)
            {
                if (RecognitionSettings.Mask == null || RecognitionSettings.Mask.Length == 0)
                {
                    var mask = new Mask(RecognitionSettings.FixedMaskSize, true);
                    RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                    RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
                    return true;
                }
            }

            // Area is unchanged after the first block, so this runs only when the settings still
            // carry a simple area.
            if (!RecognitionSettings.Area.IsEmpty)
            {
                var mask = new Mask(RecognitionSettings.FixedMaskSize, false);
                mask.SetRectangle(RecognitionSettings.Area, true);
                RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
                RecognitionSettings.Area = RectangleF.Empty;
                EnvironmentManager.Instance.Log(false, GetType().FullName, "Converted simple area to grid mask");
                return true;
            }

            // Reached when there is no area and a mask already exists. It rewrites that mask only
            // when its size differs from FixedMaskSize.
            if (RecognitionSettings.MaskSize != RecognitionSettings.FixedMaskSize)
            {
                var mask = new Mask(RecognitionSettings.Mask, RecognitionSettings.MaskSize);
                mask.Size = RecognitionSettings.FixedMaskSize;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.InvariantCulture, "Converted are size {0} to {1}", RecognitionSettings.MaskSize, RecognitionSettings.FixedMaskSize));
                RecognitionSettings.MaskSize = RecognitionSettings.FixedMaskSize;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Any non-default angle is reset to DefaultAngle. Unlike the height and criterion checks,
        /// this is not logged.
        /// </summary>
        private bool CheckAndHandleRotatedImage()
        {
            if (!RecognitionSettings.Angle.Equals(RecognitionSettings.DefaultAngle))
            {
                RecognitionSettings.Angle = RecognitionSettings.DefaultAngle;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any flip other than DefaultFlipped is reset, without logging.
        /// </summary>
        private bool CheckAndHandleFlippedImage()
        {
            if (RecognitionSettings.Flipped != RecognitionSettings.DefaultFlipped)
            {
                RecognitionSettings.Flipped = RecognitionSettings.DefaultFlipped;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any inversion other than DefaultInverted is reset, without logging.
        /// </summary>
        private bool CheckAndHandleInvertedColours()
        {
            if (RecognitionSettings.Inverted != RecognitionSettings.DefaultInverted)
            {
                RecognitionSettings.Inverted = RecognitionSettings.DefaultInverted;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern as the criterion checks, applied to MaxHeight through the text-height
        /// lookup that the max slider also uses.
        /// </summary>
        private bool CheckAndHandleMaxHeight()
        {
            var maxTextHeightSettingValue = StoppingCriterionSettingValues.GetBestPossibleMaxTextHeightValue(RecognitionSettings.MaxHeight);

            if (!RecognitionSettings.MaxHeight.Equals(maxTextHeightSettingValue.Value))
            {
                var oldValue = RecognitionSettings.MaxHeight;
                var newValue = (Single)maxTextHeightSettingValue.Value;
                RecognitionSettings.MaxHeight = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed maximum character height from {0} to {1}", oldValue, newValue));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern, applied to MinHeight through the lookup that the min slider uses.
        /// </summary>
        private bool CheckAndHandleMinHeight()
        {
            var minTextHeightSettingValue = StoppingCriterionSettingValues.GetBestPossibleMinTextHeightValue(RecognitionSettings.MinHeight);
            
            if (!RecognitionSettings.MinHeight.Equals(minTextHeightSettingValue.Value))
            {
                var oldValue = RecognitionSettings.MinHeight;
                var newValue = (Single)minTextHeightSettingValue.Value;
                RecognitionSettings.MinHeight = newValue;
                EnvironmentManager.Instance.Log(false, GetType().FullName, String.Format(CultureInfo.CurrentCulture, "Changed minimum character height from {0} to {1}", oldValue, newValue));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Repeated calls do nothing after the first, because the field is set to null.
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
        /// Returns at once while a code-driven refresh is in progress. Otherwise it reads every
        /// control back into the settings objects, overwriting all fields and not only the one
        /// edited. It then shows the test recommendation and raises SettingsChanged.
        /// </summary>
        private void HandleSettingsChanged()
        {
            if (_uiUpdateFromCodeInProgressCount > 0)
            {
                return;
            }

            // Area is always cleared because the grid mask is the form these settings keep from
            // here on.
            RecognitionSettings.Area = RectangleF.Empty;
            // When the image control holds a ComplexMaskSettings, its column and row counts and
            // cells are copied into a new Mask. Otherwise the settings get Size.Empty and no
            // bytes, which the next refresh shows as the default all-false grid.
            if (_lprImageControl.MaskSettings is ComplexMaskSettings complexMaskSettings)
            {
                var mask = new Mask(new System.Drawing.Size(complexMaskSettings.ColumnCount, complexMaskSettings.RowCount), true);
                mask.SetCells(complexMaskSettings.Mask.ToArray());
                RecognitionSettings.MaskSize = mask.Size;
                RecognitionSettings.Mask = mask.MaskBuffer.ToArray();
            }
            else
            {
                RecognitionSettings.MaskSize = System.Drawing.Size.Empty;
                RecognitionSettings.Mask = new Byte[0];
            }

            RecognitionSettings.MinHeight = (Single)_minTextHeightSettingsSlider.SelectedValue.Value;
            RecognitionSettings.MaxHeight = (Single)_maxTextHeightSettingsSlider.SelectedValue.Value;

            StoppingCriterion.TimeLimit = _stoppingCriterionSettingsUserControl.TimeLimit;
            StoppingCriterion.FrameRate = _stoppingCriterionSettingsUserControl.FrameRate;
            StoppingCriterion.Interlaced = _stoppingCriterionSettingsUserControl.Interlaced;
            StoppingCriterion.MaxPlates = _stoppingCriterionSettingsUserControl.MaxPlates;
            StoppingCriterion.MinConfidence = _stoppingCriterionSettingsUserControl.MinConfidence;
            StoppingCriterion.RejectConfidence = _stoppingCriterionSettingsUserControl.RejectConfidence;

            _testConfigurationRecommendedTextBlock.Visibility = Visibility.Visible;
            SettingsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Needs a camera. The wizard works on a copy of the list, and when it completes its
        /// snapshots fully replace the current ones.
        /// </summary>
        private void ShowSelectSnapshotsWizard()
        {
            if (_cameraItem == null)
            {
                MessageBox.Show(Strings.RecognitionSettingsTab_CameraNotAvailableMessageBoxMessage, Strings.RecognitionSettingsTab_SelectSnapshotsMessageBoxTitle);
                return;
            }

            var addSnapshotsWizard = new AddSnapshotsWizard(_pluginCommandClientWrapper, _lprServerId, _lprDeviceId, _cameraItem, _countryModules, new Collection<Snapshot>(_snapshots));
            addSnapshotsWizard.ShowWizard();

            if (addSnapshotsWizard.WizardResult == Common.UI.Wizard.WizardResult.Completed)
            {
                // Remove any reference to deleted snapshots and add all snapshots from the wizard
                _selectedSnapShotIndex = 0;
                // Clear and AddRange keep the same List instance, and the index was reset so it
                // stays in range for the new contents.
                _snapshots.Clear();
                _snapshots.AddRange(addSnapshotsWizard.Snapshots);
                // New snapshots make the test recommendation visible again until an analysis
                // completes.
                _testConfigurationRecommendedTextBlock.Visibility = Visibility.Visible;
                UpdateRecognitionSettingsUi();
            }
        }

        /// <summary>
        /// View state carried from Hide to the next Show. Show uses it only when it is passed back
        /// as the state argument.
        /// </summary>
        private class StateInfo
        {
            public List<Snapshot> Snapshots { get; set; }

            public Visibility TestConfigurationRecommendedTextBlockVisibility { get; set; }

            public int SelectedSnapshotIndex { get; set; }

            public int SelectedTabIndex { get; set; }

            public Boolean OtherSettingsExpanded { get; set; }
        }
    }
}
