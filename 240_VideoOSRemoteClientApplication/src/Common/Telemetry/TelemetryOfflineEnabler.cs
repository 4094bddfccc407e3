/*
 * Decides whether offline telemetry may be collected by asking the user and remembering the answer
 * in a JSON file in the temp folder. The constructor only resolves the dialog controller and
 * stores the OEM flag; nothing is decided until Initialize runs. Until then, and always for OEM
 * builds, IsTelemetryEnabled stays false. Initialize builds the file path and reuses a stored
 * answer younger than six months; otherwise it shows a Yes/No dialog and saves the answer with the
 * current time. Any exception in Initialize turns telemetry off.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.Telemetry;
using VideoOS.Telemetry;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using ITelemetryEnabler = VideoOS.Telemetry.ITelemetryEnabler;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// TelemetryOfflineEnabler - enables smart client telemetry to save offline on a local file and after some amount of time to be send to the server.
    /// </summary>
    public class TelemetryOfflineEnabler : ITelemetryEnabler
    {
        /// <summary>
        /// The age limit for a stored answer, checked against the saved DateOfAnswering in
        /// Initialize.
        /// </summary>
        private const int DurationForPermissionInMonths = 6;
        private readonly string _tempFolderPath = Path.GetTempPath();
        private string _filename = "UsageDataSharing";
        private readonly string _fileExtension = ".json";
        private string _filePath;
        private bool _offlineTelemetryEnabled;
        /// <summary>
        /// Resolved once at construction and used for both the opt-in dialog and the read-only
        /// warning.
        /// </summary>
        private readonly IDialogController _dialogController;
        private readonly bool _isOem;
        /// <summary>
        /// Limits the whole path, not only the file name; SetFilePath trims the name to fit it.
        /// </summary>
        private const int MaxFileLength = 255;

        /// <inheritdoc />
        public bool IsTelemetryEnabled { get; private set; }

        /// <summary>
        /// <see cref= "TelemetryOfflineEnabler(bool)"/>
        /// </summary>
        public TelemetryOfflineEnabler(bool isOem)
        {
            _dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
            _isOem = isOem;
        }

        /// <summary>
        /// Initializes the TelemetryOfflineEnabler.
        /// </summary>
        public void Initialize()
        {
            if (_isOem)
            {
                return;
            }

            try
            {
                SetFilePath();

                // An empty file is treated like a missing one, and the user is asked.
                if (File.Exists(_filePath) && new FileInfo(_filePath).Length != 0)
                {
                    var telemetryOfflinePermission = TelemetryJsonHelper.ReadFromJsonFile<TelemetryOfflinePermission>(_filePath);
                    _offlineTelemetryEnabled = telemetryOfflinePermission.OfflineTelemetryEnabled;
                    var periodFromLastAnswer = DateTime.Now.AddMonths(-DurationForPermissionInMonths);

                    // The cutoff is now minus six months. An answer given seven months ago falls
                    // before it and brings the dialog back, while one given five months ago is
                    // kept.
                    if (telemetryOfflinePermission.DateOfAnswering < periodFromLastAnswer)
                    {
                        AskForNewPermission();
                    }
                }
                else
                {
                    AskForNewPermission();
                }

                // Set from the stored or new answer. If the dialog throws, the catch below
                // disables telemetry instead.
                IsTelemetryEnabled = _offlineTelemetryEnabled;
            }
            catch (Exception e)
            {
                Application.Logger.LogError("OfflineTelemetryEnabler.Initialize: Error has occurred: {Exception}.", e);
                IsTelemetryEnabled = false;
            }
        }

        /// <summary>
        /// Prefixes the name with the company and offline product strings, so different brandings
        /// keep separate files. _filename is rebuilt from its current value, and Initialize calls
        /// this once per instance.
        /// </summary>
        private void SetFilePath()
        {
            try
            {
                _filename = OemResourceController.Instance.CompanyNameString +
                            OemResourceController.Instance.ProductNameOfflineString +
                            " " + _filename + _fileExtension;

                _filePath = Path.Combine(_tempFolderPath, _filename);

                // Example: with a 40-character temp path ending in a separator, the name is cut to
                // 255 - 5 - 40 = 210 characters and ".json" is appended, giving a 255-character
                // path.
                if (_filePath.Length > MaxFileLength)
                {
                    _filename = _filename.Substring(0, MaxFileLength - _fileExtension.Length - _tempFolderPath.Length);
                    _filename += _fileExtension;
                    _filePath = Path.Combine(_tempFolderPath, _filename);
                }
            }
            catch (Exception e)
            {
                // Errors here are only logged, so Initialize continues, and any later failure
                // using the path ends in its own catch.
                Application.Logger.LogError("OfflineTelemetryEnabler.SetFilePath: Error has occurred: {Exception}.", e);
            }
        }

        /// <summary>
        /// The default button is No, and only an explicit Yes enables collection. The answer is
        /// stored with DateTime.Now, which restarts the six-month period.
        /// </summary>
        private void AskForNewPermission()
        {
            var messageForUser = string.Format(CultureInfo.CurrentCulture,
                resources.Strings.TelemetryOptIn, OemResourceController.Instance.ProductNameOfflineString);

            var result = VideoOSMessageBox.Show(_dialogController.GetWindowFromWindowContext(_dialogController.GetWindowContextFromActiveWindow()),
                OemResourceController.Instance.ProductNameOfflineString,
                resources.Strings.TelemetryDialogTitle,
                messageForUser, VideoOSMessageBox.Buttons.YesNo,
                VideoOSMessageBox.ResultButtons.No, null, false,
                new VideoOSMessageBox.Options
                {
                    YesButtonText = Controllers.resources.Strings.MessageBoxAcceptButton,
                    NoButtonText = Controllers.resources.Strings.MessageBoxDeclineButton,
                });

            _offlineTelemetryEnabled = result.Button == VideoOSMessageBox.ResultButtons.Yes;

            var telemetryOfflinePermission = new TelemetryOfflinePermission
            {
                OfflineTelemetryEnabled = _offlineTelemetryEnabled,
                DateOfAnswering = DateTime.Now
            };
            SaveTelemetryOfflinePermission(telemetryOfflinePermission);
        }

        private void SaveTelemetryOfflinePermission(TelemetryOfflinePermission telemetryOfflineSettings)
        {
            try
            {
                if (File.Exists(_filePath))
                {
                    var attributes = File.GetAttributes(_filePath);

                    // A read-only file is not overwritten. The user is told the file name and
                    // folder, and the new answer still applies for this session. Because the old
                    // stored answer remains, the check runs again at the next start.
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        var messageForUser = string.Format(CultureInfo.CurrentCulture,
                            resources.Strings.TelemetryDataPermissionsSavingFailed, _filename, _tempFolderPath);

                        VideoOSMessageBox.Show(_dialogController.GetWindowFromWindowContext(_dialogController.GetWindowContextFromActiveWindow()),
                            OemResourceController.Instance.ProductNameOfflineString,
                            resources.Strings.TelemetryWarningTitle,
                            messageForUser, VideoOSMessageBox.Buttons.Ok, VideoOSMessageBox.ResultButtons.OK);

                        return;
                    }

                    TelemetryJsonHelper.WriteToJsonFile(_filePath, telemetryOfflineSettings);
                }
                else
                {
                    TelemetryJsonHelper.WriteToJsonFile(_filePath, telemetryOfflineSettings);
                }
            }
            catch (Exception e)
            {
                // Write failures are only logged; the in-memory answer still decides this session.
                Application.Logger.LogError("OfflineTelemetryEnabler.SaveTelemetryOfflinePermission: Error has occurred: {Exception}.", e);
            }
        }
    }
}
