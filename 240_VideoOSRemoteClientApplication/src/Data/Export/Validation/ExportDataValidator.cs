/*
 * Checks the export settings a user entered and reports each problem as a ValidationResult, which
 * can then be turned into a full or a short localized message. ValidateExportDataFull runs the
 * name, view item, location and format checks in that order and stops at the first result that
 * isn't OK, so the user sees one problem at a time. Questions that depend on the operating system
 * go through the injected IExportDataValidatorOsHelpers. The allowed path length depends on which
 * formats are chosen and on whether the helpers report long-path support.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.RemoteClient.Application.UI.Export.DataValidation;

namespace VideoOS.RemoteClient.Application.Data.Export.Validation
{
    /// <summary>
    /// Collection of methods that allow validation of the export data that has been entered
    /// by the user.
    /// </summary>
    public class ExportDataValidator : IExportDataValidator
    {
        /// <summary>
        /// Provides the system-folder, write-access, long-path and optical-media answers used by
        /// the checks below.
        /// </summary>
        private readonly IExportDataValidatorOsHelpers _exportDataValidatorOsHelpers;

        public ExportDataValidator(IExportDataValidatorOsHelpers exportDataValidatorOsHelpers)
        {
            _exportDataValidatorOsHelpers = exportDataValidatorOsHelpers;
        }

        /// <summary>
        /// Retrieves an error message for the given validation result
        /// </summary>
        /// <param name="validationResult">Identifies the error message to be retrieved.</param>
        /// <returns>The error message.</returns>
        #region GetErrorMessage

        public string GetErrorMessage(ValidationResult validationResult)
        {
            // Any result without an entry here, OK included, maps to an empty string.
            switch (validationResult)
            {
                case ValidationResult.DestinationRequired:
                    return Strings.Validation_DestinationRequired;

                case ValidationResult.ExportFolderIsIllegal:
                    return Strings.Validation_ExportFolderIsIllegal;

                case ValidationResult.ExportFormatRequired:
                    return Strings.Validation_ExportFormatRequired;

                case ValidationResult.ExportNameRequired:
                    return Strings.Validation_ExportNameRequired;
                case ValidationResult.ExportPathIsInvalid:
                    return Strings.Validation_ExportPathIsInvalid;
                case ValidationResult.ExportPathIsTooLong:
                    return Strings.Validation_ExportPathIsTooLong;
                case ValidationResult.InvalidCharactersInExportName:
                    // The rejected characters are passed as the format argument so the localized
                    // text can list them for the user.
                    return string.Format(CultureInfo.CurrentCulture, Strings.Validation_InvalidCharactersInExportName, @" / : * ? "" < > |");
                case ValidationResult.NoAudioToExport:
                    return Strings.Validation_NoAudioToExport;
                case ValidationResult.NoMediaInOpticalRecorder:
                    return Strings.Validation_NoMediaInOpticalRecorder;
                case ValidationResult.OpticalMediaIsInvalid:
                    return Strings.Validation_OpticalMediaIsInvalid;
                case ValidationResult.OpticalMediaIsNotBlank:
                    return Strings.Validation_OpticalMediaIsNotBlank;
                case ValidationResult.PrePostTextsRequired:
                    return Strings.Validation_PrePostTextsRequired;
                case ValidationResult.ProjectCommentRequired:
                    // The offline product name from the OEM resource controller is inserted into
                    // the localized text.
                    return string.Format(CultureInfo.CurrentCulture, Strings.Validation_ProjectCommentRequired, OemResourceController.Instance.ProductNameOfflineString);
                case ValidationResult.ViewItemCommentRequired:
                    return string.Format(CultureInfo.CurrentCulture, Strings.Validation_ViewItemCommentRequired, OemResourceController.Instance.ProductNameOfflineString);

                case ValidationResult.ViewItemRequired:
                    return Strings.Validation_ViewItemRequired;

                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// Return a simpler error message to be displayed in the StepsTextBlock panel
        /// </summary>
        /// <param name="validationResult">Identifies the error message to be retrieved.</param>
        /// <returns>The error message.</returns>
        public string GetSimpleErrorMessage(ValidationResult validationResult)
        {
            // Only the six name, destination and path results have short forms. Any other result,
            // such as a format or comment error, returns an empty string, so callers must handle
            // empty text.
            switch (validationResult)
            {
                case ValidationResult.DestinationRequired:
                    return Strings.SimpleValidation_DestinationRequired;
                case ValidationResult.ExportNameRequired:
                    return Strings.SimpleValidation_ExportNameRequired;
                case ValidationResult.InvalidCharactersInExportName:
                    return Strings.SimpleValidation_InvalidCharactersInExportName;
                case ValidationResult.ExportFolderIsIllegal:
                    return Strings.SimpleValidation_ExportFolderIsIllegal;
                case ValidationResult.ExportPathIsInvalid:
                    return Strings.SimpleValidation_ExportPathIsInvalid;
                case ValidationResult.ExportPathIsTooLong:
                    return Strings.SimpleValidation_ExportPathIsTooLong;
                default:
                    return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Performs a complete validation of the given export data.
        /// </summary>
        /// <param name="exportData">Export data object with all of the export definitions.</param>
        /// <param name="optionManager"> The option manager.</param>
        /// <returns>A validation result indicating whether all of the given export data is valid with respect to the current user's options.</returns>
        #region ValidateExportDataFull

        public ValidationResult ValidateExportDataFull(IExportData exportData, IOptionManager optionManager)
        {
            // Each step returns on the first non-OK result, so the order decides which error is
            // shown. For example, a blank name with no view items reports ExportNameRequired, not
            // ViewItemRequired.
            ValidationResult result;

            result = ValidateExportName(exportData);
            if (result != ValidationResult.OK) return result;

            result = ValidateExportItems(exportData);
            if (result != ValidationResult.OK) return result;

            result = ValidateExportLocation(exportData);
            if (result != ValidationResult.OK) return result;

            // Passing true also enforces the project comment when the option requires it. The
            // format check's result is returned unchanged.
            result = ValidateExportFormats(exportData, optionManager, true);

            return result;
        }

        private ValidationResult ValidateExportName(IExportData exportData)
        {
            // A null, empty or whitespace-only name counts as missing, and the character check
            // does not run.
            if (string.IsNullOrWhiteSpace(exportData.ExportName)) return ValidationResult.ExportNameRequired;
            // The name must pass as a relative file path. Any name the validator rejects is
            // reported as InvalidCharactersInExportName.
            if (!FilePathValidator.IsRelativeFilePathValid(exportData.ExportName)) return ValidationResult.InvalidCharactersInExportName;

            return ValidationResult.OK;
        }

        public ValidationResult ValidateExportItems(IExportData exportData)
        {
            // At least one included view item is required, and an empty collection fails.
            if (!exportData.IncludedViewItemsSettings.Any()) return ValidationResult.ViewItemRequired;

            return ValidationResult.OK;
        }

        private ValidationResult ValidateExportLocation(IExportData exportData)
        {
            // At least one destination, a folder path or an optical drive, must be chosen.
            if (!exportData.ExportToPath && !exportData.ExportToOptics) return ValidationResult.DestinationRequired;

            // When both destinations are chosen, the path is checked first, so a bad path is
            // reported even if the optical media is also not ready.
            if (exportData.ExportToPath)
            {
                ValidationResult result = ValidateExportPath(exportData);
                if (result != ValidationResult.OK) return result;
            }

            if (exportData.ExportToOptics)
            {
                // The helper reports a missing, unsupported or non-blank disc for this drive
                // letter.
                ValidationResult result = _exportDataValidatorOsHelpers.VerifyOpticalMediaReady(exportData.OpticalRecorderDriveLetter);
                if (result != ValidationResult.OK) return result;
            }

            return ValidationResult.OK;
        }

        public ValidationResult ValidateExportFormats(IExportData exportData, IOptionManager optionManager, bool validateProjectComment)
        {
            // The merged format counts through its IncludeFormat flag, while the other three count
            // through their included-and-available flags. If none of the four is set, no format
            // was chosen.
            if (!exportData.SmartClientPlayerFormatIncludedAndAvailable
                && !exportData.VideoClipFormatIncludedAndAvailable
                && !exportData.VideoClipMergedFormatData.IncludeFormat
                && !exportData.StillImageFormatIncludedAndAvailable)
            {
                return ValidationResult.ExportFormatRequired;
            }

            if (exportData.SmartClientPlayerFormatIncludedAndAvailable)
            {
                // When false, only the project comment is skipped. The per-item comment check
                // below still runs.
                if (validateProjectComment)
                {
                    // The option value is cast to OptionRequired. Only Required makes the comment
                    // mandatory, and any other value lets a missing comment pass.
                    var opt = optionManager.GetOption(OptionId.SaveAsProjectComment) as EnumOption;
                    var required = ((OptionRequired)opt.Value) == OptionRequired.Required;
                    if (required == true)
                    {
                        //The Comment data is not complete. Verify that a  Project Comment is given
                        var commData = exportData.SmartClientPlayerFormatData.FindFirstComment(CommentDataType.ProjectComment);
                        // A comment that exists but holds only whitespace counts as missing.
                        if (commData == null || string.IsNullOrWhiteSpace(commData.Text))
                        {
                            return ValidationResult.ProjectCommentRequired;
                        }
                    }
                }

                //Verify that action comments are given when requried
                var opt2 = optionManager.GetOption(OptionId.ClipExportRecorderComment) as EnumOption;
                // This check runs whenever the player format is included, whatever
                // validateProjectComment is. Every included view item needs a non-blank comment
                // found by its Id, and the first item without one fails the check.
                var required2 = ((OptionRequired)opt2.Value) == OptionRequired.Required;
                if (required2 == true)
                {
                    foreach (var setting in exportData.IncludedViewItemsSettings)
                    {
                        var commData = exportData.SmartClientPlayerFormatData.FindCommentById(setting.Id);
                        if (commData == null || string.IsNullOrWhiteSpace(commData.Text))
                        {
                            return ValidationResult.ViewItemCommentRequired;
                        }
                    }
                }
            }

            if (exportData.VideoClipFormatIncludedAndAvailable)
            {
                // Verify that there is any audio to export, if the Audio Only option is selected and no other export format is selected
                if (!exportData.SmartClientPlayerFormatIncludedAndAvailable
                    && !exportData.StillImageFormatIncludedAndAvailable
                    && exportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
                {
                    // Audio is required only for an audio-only clip when neither the player nor
                    // the still-image format is chosen. The loop stops at the first item whose
                    // device is a speaker or microphone, or has one among its related devices.
                    bool hasAudioToExport = false;
                    foreach (var setting in exportData.IncludedViewItemsSettings)
                    {
                        // Items without a device setting are skipped, so a list made only of such
                        // items yields NoAudioToExport.
                        if (setting.ExportDeviceSetting != null)
                        {
                            // If the lookup returns null, the item counts as having no audio and
                            // no related devices are checked.
                            Device device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(setting.ExportDeviceSetting.DeviceId);
                            hasAudioToExport = IsAudioDevice(device);
                            if (!hasAudioToExport && device != null)
                            {
                                hasAudioToExport = device.RelatedDevices.Any(IsAudioDevice);
                            }

                            // hasAudioToExport is overwritten for each item, so this break is what
                            // keeps a true result from being replaced by a later item.
                            if (hasAudioToExport) break;
                        }
                    }

                    if (!hasAudioToExport)
                    {
                        return ValidationResult.NoAudioToExport;
                    }
                }

                // Pre and post slide text is enforced only when the option is Required and the
                // output type isn't MKV.
                var opt = optionManager.GetOption(OptionId.VideoClipSlidedShow) as EnumOption;
                var required = ((OptionRequired)opt.Value) == OptionRequired.Required;
                if (required == true && exportData.VideoClipFormatData.SelectedOutputType != VideoClipFormatData.OutputTypes.MKV)
                {
                    // One non-blank text on any slide is enough. For example, all pre slides blank
                    // and one post slide with text passes.
                    bool textsPresent = false;

                    foreach (var pre in exportData.VideoClipFormatData.PreSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(pre.Text))
                        {
                            textsPresent = true;
                            break;
                        }
                    }
                    // This loop runs even after a pre slide has matched. It can only set
                    // textsPresent to true, so the outcome is unchanged.
                    foreach (var post in exportData.VideoClipFormatData.PostSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(post.Text))
                        {
                            textsPresent = true;
                            break;
                        }
                    }
                    if (!textsPresent)
                    {
                        return ValidationResult.PrePostTextsRequired;
                    }
                }
            }

            // An export with only the merged or the still-image format reaches this point with no
            // format-specific checks.
            return ValidationResult.OK;
        }

        public ValidationResult ValidateExportPath(IExportData exportData)
        {
            // Name and root-drive checks come first and the write test comes last. The write test
            // can create folders on disk, so it runs only after every other check has passed.
            ValidationResult result = ValidateExportPathName(exportData);
            if (result != ValidationResult.OK) return result;

            // System and startup folders are refused even when they are writable.
            if (_exportDataValidatorOsHelpers.IsKnownSystemFolder(exportData.ExportPath)) return ValidationResult.ExportFolderIsIllegal;

            int maximumAllowedExportPathLength = GetMaximumAllowedExportPathLength(exportData);
            result = ValidateExportPathLength(exportData, maximumAllowedExportPathLength);
            if (result != ValidationResult.OK) return result;

            // CheckDirectoryAccess creates the target directory if it is missing, so a path that
            // passes leaves that folder on disk.
            if (!_exportDataValidatorOsHelpers.CheckDirectoryAccess(exportData.ExportPath)) return ValidationResult.ExportFolderIsIllegal;

            return ValidationResult.OK;
        }


        #endregion
        /// <summary>
        /// Only Speaker and Microphone count as audio. A null device matches neither, so it yields
        /// false.
        /// </summary>
        private static bool IsAudioDevice(Device device)
        {
            if (device is Speaker || device is Microphone)
            {
                return true;
            }
            return false;
        }

        #region Validation of export path length

        /// <summary>
        /// Validates the base export name.
        /// </summary>
        /// <param name="exportData">The export data.</param>
        /// <returns></returns>
        public ValidationResult ValidateBaseExportName(IExportData exportData)
        {
            // Applies the same rules as ValidateExportName, but to BaseExportName.
            if (string.IsNullOrWhiteSpace(exportData.BaseExportName)) return ValidationResult.ExportNameRequired;
            if (!FilePathValidator.IsRelativeFilePathValid(exportData.BaseExportName)) return ValidationResult.InvalidCharactersInExportName;

            return ValidationResult.OK;
        }

        /// <summary>
        /// Returns the smallest limit that applies. Each limit is what remains of 260 characters
        /// for the folder after the file names the chosen formats add.
        /// </summary>
        public int GetMaximumAllowedExportPathLength(IExportData exportData)
        {
            // When long paths are enabled, int.MaxValue is returned, so any path passes the length
            // check.
            if (_exportDataValidatorOsHelpers.GetLongPathsSupported())
            {
                return int.MaxValue;
            }

            // 260 always stays in the list, so it is the upper bound, and it also keeps Min() from
            // running on an empty list.
            var lengths = new System.Collections.Generic.List<int> {260};

            if (exportData.SmartClientPlayerFormatIncludedAndAvailable)
            {
                // Including the player format caps the folder at 82 characters.
                lengths.Add(82);
            }

            if (exportData.VideoClipFormatIncludedAndAvailable || exportData.StillImageFormatIncludedAndAvailable)
            {
                // The longest device name among included items sets the worst case. Items without
                // a device setting are ignored.
                int maxCameraNameLength = 0;

                foreach (var setting in exportData.IncludedViewItemsSettings)
                {
                    if (setting.ExportDeviceSetting != null)
                    {
                        if (setting.ExportDeviceSetting.DeviceName.Length > maxCameraNameLength)
                        {
                            maxCameraNameLength = setting.ExportDeviceSetting.DeviceName.Length;
                        }
                    }
                }

                if (exportData.VideoClipFormatIncludedAndAvailable)
                {
                    int aviTitleLength = Strings.AVITitle.Length;
                    string timestampNameLength = VideoClipExporter.GetFileName(exportData.GetEntireTimeInterval().StartTime);

                    // Example: a 10-character title, a 20-character camera name and a 19-character
                    // timestamp name plus 4 give 53. That leaves 207 characters for the folder.
                    int totalLength = aviTitleLength + maxCameraNameLength + timestampNameLength.Length + 4 /*4 delimiters*/;

                    lengths.Add(260 - totalLength);
                }

                if (exportData.StillImageFormatIncludedAndAvailable)
                {
                    int jPGTitleLength = Strings.JPEGTitle.Length;

                    // A fixed 30 characters is allowed for the timestamp, with no delimiter count.
                    // For example, a 5-character title and a 20-character camera name give 55,
                    // leaving 205.
                    int totalLength = jPGTitleLength + maxCameraNameLength + 30/*max timestamp length*/;

                    lengths.Add(260 - totalLength);
                }
            }

            // Example: the player format plus a 207 video clip limit gives min(260, 82, 207) = 82.
            // Names longer than 260 characters make a limit negative, so every path is then too
            // long.
            return lengths.Min();
        }

        public ValidationResult ValidateExportPathLength(IExportData exportData, int maximumAllowedLength)
        {
            // A path exactly at the limit passes, and one character more fails.
            if (exportData.SelectedExportPath.Length > maximumAllowedLength) return ValidationResult.ExportPathIsTooLong;

            return ValidationResult.OK;
        }

        public ValidationResult ValidateExportPathName(IExportData exportData)
        {
            try
            {
                // An ArgumentException from the syntax check is reported as an invalid path
                // instead of propagating.
                if (!FilePathValidator.IsFilePathValid(exportData.SelectedExportPath)) return ValidationResult.ExportPathIsInvalid;
            }
            catch (ArgumentException)
            {
                return ValidationResult.ExportPathIsInvalid;
            }

            try
            {
                // Building the DirectoryInfo can throw for malformed paths. Each such exception
                // maps to ExportPathIsInvalid, except PathTooLongException, which maps to
                // ExportPathIsTooLong.
                var dir = new DirectoryInfo(exportData.SelectedExportPath);

                // Only the root drive must exist. The folder itself may be missing, because the
                // later access check creates it.
                if (!dir.Root.Exists) return ValidationResult.ExportPathIsInvalid;
            }
            catch (System.Security.SecurityException)
            {
                return ValidationResult.ExportPathIsInvalid;
            }
            catch (ArgumentException)
            {
                return ValidationResult.ExportPathIsInvalid;
            }
            catch (NotSupportedException)
            {
                return ValidationResult.ExportPathIsInvalid;
            }
            catch (PathTooLongException)
            {
                return ValidationResult.ExportPathIsTooLong;
            }

            return ValidationResult.OK;
        }

        #endregion
    }
}
