/*
 * Checks export settings before an export starts, and turns each ValidationResult into text for
 * the user. ValidateExportData runs its checks in a fixed order and returns the first failure, or
 * OK. The order is: export name, destination, view items, the folder (through ValidateExportPath),
 * the optical drive's media, the chosen formats, and then the comment and slide text that the
 * options demand. ValidateExportPath relies on IsKnownSystemFolder and CheckDirectoryAccess, and
 * IsAudioDevice serves the audio-only check. Validation also writes: it may change
 * exportData.ExportName to avoid an existing folder, and the access check creates the export
 * folder on disk.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// Validator used to check that the export data are valid.
    /// </summary>
    public class ExportDataValidator : IExportDataValidator
    {
        /// <summary>
        /// Gets the corresponding error message.
        /// </summary>
        /// <param name="validationResult">Validation result.</param>
        /// <returns>A readable error message.</returns>
        public string GetErrorMessage(ValidationResult validationResult)
        {
            // Maps each result to a localized message. OK, and any result not listed, falls to the
            // default and gives an empty string.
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
                    // The format string receives the characters that the name may not contain,
                    // listed with spaces between them.
                    return string.Format(CultureInfo.CurrentCulture, Strings.Validation_InvalidCharactersInExportName, " / : * ? \" < > |");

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
                    // Both comment messages insert the offline product name from the OEM resources
                    // into the localized text.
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
        /// Gets the corresponding compact error message containing essential error information only.
        /// </summary>
        /// <param name="validationResult">Validation result.</param>
        /// <returns>A compact error message if applicable, an empty string otherwise.</returns>
        public string GetSimpleErrorMessage(ValidationResult validationResult)
        {
            // Only the three folder and path results have a compact form. Every other result, OK
            // included, gives an empty string.
            switch (validationResult)
            {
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

        /// <summary>
        /// Validate the data for an export.
        /// </summary>
        /// <param name="optionManager">OptionManager.</param>
        /// <param name="exportData">The data that should be validated.</param>
        /// <param name="recorderManager">The recorder manager instance.</param>
        /// <returns>Validation result.</returns>
        public ValidationResult ValidateExportData(IOptionManager optionManager, IExportData exportData, OpticalMediaRecorder.RecorderManager recorderManager)
        {
            // Checks stop at the first failure, so a later problem is reported only once the
            // earlier ones are resolved. A name made only of spaces counts as missing.
            if (string.IsNullOrWhiteSpace(exportData.ExportName))
            {
                return ValidationResult.ExportNameRequired;
            }

            // The name is tested as a relative file path. Any failure of that test is reported as
            // invalid characters, whatever the cause.
            if (!FilePathValidator.IsRelativeFilePathValid(exportData.ExportName))
            {
                return ValidationResult.InvalidCharactersInExportName;
            }

            // At least one destination, a folder or an optical drive, has to be chosen.
            if (!exportData.ExportToPath && !exportData.ExportToOptics)
            {
                return ValidationResult.DestinationRequired;
            }

            // An export with no included view items fails before any folder or drive is checked.
            if (!exportData.IncludedViewItemsSettings.Any())
            {
                return ValidationResult.ViewItemRequired;
            }

            if (exportData.ExportToPath)
            {
                // Path problems are returned before the name is adjusted, so the renaming loop
                // below runs only for a folder that passed every path check.
                var localCallResult = ValidateExportPath(exportData);
                if (localCallResult != ValidationResult.OK)
                {
                    return localCallResult;
                }

                // Check if we should use another export name and append a "(x)"-number
                string exportName = exportData.ExportName;
                // Numbering starts at 2 and is always appended to the original name. If the
                // selected path exists for both 'Case' and 'Case (2)', the name becomes 'Case
                // (3)'. The loop ends only when SelectedExportPath reflects the changed ExportName
                // and no longer points at an existing folder.
                int numberCounter = 2;
                while (Directory.Exists(exportData.SelectedExportPath))
                {
                    exportData.ExportName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", exportName, numberCounter++);
                }
            }

            if (exportData.ExportToOptics)
            {
                // If no recorder matches the drive letter, or the recorder reports itself busy,
                // the media checks are skipped and validation goes on.
                Recorder recorder = recorderManager.FindRecorderByDriveLetter(exportData.OpticalRecorderDriveLetter);
                if (recorder != null)
                {
                    MediaInfo mediaInfo = recorder.GetMediaInfo();
                    if (!mediaInfo.RecorderIsBusy)
                    {
                        // The media must be present, of a supported type and blank, tested in that
                        // order.
                        if (!mediaInfo.MediaIsPresent)
                        {
                            return ValidationResult.NoMediaInOpticalRecorder;
                        }

                        if (!mediaInfo.MediaIsSupported)
                        {
                            return ValidationResult.OpticalMediaIsInvalid;
                        }

                        if (!mediaInfo.MediaIsBlank)
                        {
                            return ValidationResult.OpticalMediaIsNotBlank;
                        }
                    }
                }
            }

            // At least one of the three formats must be included.
            if (!exportData.SmartClientPlayerFormatData.IncludeFormat && !exportData.VideoClipFormatData.IncludeFormat && !exportData.StillImageFormatData.IncludeFormat)
            {
                return ValidationResult.ExportFormatRequired;
            }

            if (exportData.SmartClientPlayerFormatData.IncludeFormat)
            {
                // Comment rules apply only to the SmartClientPlayerFormatData format, and only
                // when the matching option's value, cast to OptionRequired, is Yes.
                EnumOption enumProjectOption = optionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.RemoteClientProjectCommentRequired) as EnumOption;
                if ((VideoOS.Common.SharedComponent.Options.OptionRequired)enumProjectOption.Value == VideoOS.Common.SharedComponent.Options.OptionRequired.Yes)
                {
                    // A project comment must exist and hold non-blank text.
                    var projectCommentData = exportData.SmartClientPlayerFormatData.FindFirstComment(CommentDataType.ProjectComment);
                    if (projectCommentData == null || string.IsNullOrWhiteSpace(projectCommentData.Text))
                    {
                        return ValidationResult.ProjectCommentRequired;
                    }
                }

                EnumOption enumViewItemOption = optionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.RemoteClientViewItemCommentRequired) as EnumOption;
                if ((VideoOS.Common.SharedComponent.Options.OptionRequired)enumViewItemOption.Value == VideoOS.Common.SharedComponent.Options.OptionRequired.Yes)
                {
                    // Every included view item needs its own comment, looked up by the item's Id.
                    // The first item without text ends the check.
                    foreach (IExportSettings exportSettings in exportData.IncludedViewItemsSettings)
                    {
                        var viewItemCommentData = exportData.SmartClientPlayerFormatData.FindCommentById(exportSettings.Id);
                        if (viewItemCommentData == null || string.IsNullOrWhiteSpace(viewItemCommentData.Text))
                        {
                            return ValidationResult.ViewItemCommentRequired;
                        }
                    }
                }
            }

            if (exportData.VideoClipFormatData.IncludeFormat)
            {
                // The audio check runs only when the video clip is the sole included format and
                // AudioOnly is selected.
                if (!exportData.SmartClientPlayerFormatData.IncludeFormat && !exportData.StillImageFormatData.IncludeFormat &&
                    exportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
                {
                    bool audioFound = false;
                    foreach (IExportSettings exportSettings in exportData.IncludedViewItemsSettings)
                    {
                        // View items without a device setting are skipped. If none has one,
                        // audioFound stays false and NoAudioToExport is returned.
                        if (exportSettings.ExportDeviceSetting != null)
                        {
                            // The device is looked up in the server configuration. It passes if it
                            // is itself a Speaker or Microphone, or if any of its related devices
                            // is one, for example a camera with a related microphone.
                            Device device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(exportSettings.ExportDeviceSetting.DeviceId);
                            
                            // Check if equal device found is audio type
                            audioFound = IsAudioDevice(device);

                            if (!audioFound)
                            {
                                // The found device was not equaly of audio type.
                                // Check for related devices of found device to be audio only type.
                                audioFound = device.RelatedDevices.Any(IsAudioDevice);
                            }

                            // If audio device is found then exit foreach loop
                            if (audioFound)
                            {
                                break;
                            }
                        }
                    }

                    if (!audioFound)
                    {
                        return ValidationResult.NoAudioToExport;
                    }
                }

                // When pre and post text is required, one non-blank slide among either the
                // pre-slides or the post-slides is enough. If both lists are empty, the check
                // fails.
                EnumOption enumPreSlidesOption = optionManager.GetOption(VideoOS.Common.SharedComponent.Options.OptionId.RemoteClientPrePostTextRequired) as EnumOption;
                if ((VideoOS.Common.SharedComponent.Options.OptionRequired)enumPreSlidesOption.Value == VideoOS.Common.SharedComponent.Options.OptionRequired.Yes)
                {
                    bool textFound = false;
                    foreach (SlideData preSlide in exportData.VideoClipFormatData.PreSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(preSlide.Text))
                        {
                            textFound = true;
                            break;
                        }
                    }

                    foreach (SlideData postSlide in exportData.VideoClipFormatData.PostSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(postSlide.Text))
                        {
                            textFound = true;
                            break;
                        }
                    }

                    if (!textFound)
                    {
                        return ValidationResult.PrePostTextsRequired;
                    }
                }
            }

            // Reached when every applicable check passed, including an optical export whose
            // recorder was busy or not found.
            return ValidationResult.OK;
        }

        /// <summary>
        /// Validate the export path.
        /// </summary>
        /// <param name="exportData">The data that should be validated.</param>
        /// <returns>Validation result.</returns>
        public ValidationResult ValidateExportPath(IExportData exportData)
        {
            // FilePathValidator may either return false or throw ArgumentException. Both count as
            // an invalid path.
            try
            {
                if (!FilePathValidator.IsFilePathValid(exportData.SelectedExportPath))
                {
                    return ValidationResult.ExportPathIsInvalid;
                }
            }
            catch (ArgumentException)
            {
                return ValidationResult.ExportPathIsInvalid;
            }

            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(exportData.SelectedExportPath);
                // The root of the path must exist before anything is created. For example,
                // 'X:\Export' fails when there is no X: drive.
                if (dirInfo == null || dirInfo.Root == null || !dirInfo.Root.Exists)
                {
                    return ValidationResult.ExportPathIsInvalid;
                }

                // This check and the write test use ExportPath, while the length checks use
                // SelectedExportPath.
                if (IsKnownSystemFolder(exportData.ExportPath))
                {
                    return ValidationResult.ExportFolderIsIllegal;
                }

                // 260 is the classic Windows MAX_PATH. Each included format adds its own file-name
                // length to the selected path, and the total must stay within this limit.
                int maxPathLength = 260;

                if (exportData.SmartClientPlayerFormatData.IncludeFormat)
                {
                    // The player format reserves 178 characters. A selected path of 90 characters
                    // gives 268, which is over 260 and so too long. The longest path allowed is 82
                    // characters.
                    int extraCharacterLength = 178;
                    if (exportData.SelectedExportPath.Length + extraCharacterLength > maxPathLength)
                    {
                        return ValidationResult.ExportPathIsTooLong;
                    }
                }

                if (exportData.VideoClipFormatData.IncludeFormat || exportData.StillImageFormatData.IncludeFormat)
                {
                    // Get length of longest device name
                    int maxDeviceNameLength = 0;
                    // The longest device name is used as the worst case for every device. Items
                    // with no device setting add nothing.
                    foreach (IExportSettings exportSettings in exportData.IncludedViewItemsSettings)
                    {
                        if ((exportSettings.ExportDeviceSetting != null) && (exportSettings.ExportDeviceSetting.DeviceName.Length > maxDeviceNameLength))
                        {
                            maxDeviceNameLength = exportSettings.ExportDeviceSetting.DeviceName.Length;
                        }
                    }

                    if (exportData.VideoClipFormatData.IncludeFormat)
                    {
                        int aviTitleLength = Formats.resources.Strings.AVITitle.Length;
                        string videoFileName = VideoClipExporter.GetFileName(exportData.GetEntireTimeInterval().StartTime);
                        // Adds the selected path, the AVI title, the longest device name, the clip
                        // file name built from the interval's start time, and 4 more characters.
                        // For example, 100 + 10 + 20 + 30 + 4 = 164, which fits.
                        if ((exportData.SelectedExportPath.Length + aviTitleLength + maxDeviceNameLength + videoFileName.Length + 4) > maxPathLength)
                        {
                            return ValidationResult.ExportPathIsTooLong;
                        }
                    }

                    if (exportData.StillImageFormatData.IncludeFormat)
                    {
                        int jpegTitleLength = Formats.resources.Strings.JPEGTitle.Length;
                        // Still images count a fixed 30 characters for the file name and add no
                        // extra 4. So a path of 150, a title of 10, a device name of 70 and 30
                        // gives exactly 260, which still passes.
                        int stillImageFileName = 30;
                        if ((exportData.SelectedExportPath.Length + jpegTitleLength + maxDeviceNameLength + stillImageFileName) > maxPathLength)
                        {
                            return ValidationResult.ExportPathIsTooLong;
                        }
                    }
                }

                // check that we have write access
                if (!CheckDirectoryAccess(exportData.ExportPath))
                {
                    // A failed write test is reported as an illegal folder, the same as a system
                    // folder, rather than as an invalid path.
                    return ValidationResult.ExportFolderIsIllegal;
                }

            }
            catch (SecurityException)
            {
                // The path and directory calls above can throw these exceptions for malformed or
                // forbidden paths. All of them map to an invalid path, except
                // PathTooLongException, which maps to a path that is too long.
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

        private static bool IsAudioDevice(Device device)
        {
            // A device counts as audio only if it is a Speaker or a Microphone. Other device
            // types, and null, give false.
            var speaker = device as Speaker;
            var microphone = device as Microphone;
            if (speaker != null || microphone != null)
            {
                // The device is audio
                return true;
            }

            // The device is not audio
            return false;
        }

        private static bool IsKnownSystemFolder(string folder)
        {
            // The strings start empty. If normalising throws, checkFolder stays empty and the
            // folder is treated as a system folder.
            string checkFolder = "";
            string systemFolder = "";
            string startupFolder = "";
            string commonStartupFolder = "";
            try
            {
                // The folder is made absolute, trimmed and stripped of trailing backslashes, then
                // upper-cased. This way 'c:\windows\system32\' compares equal to the upper-cased
                // system folder path.
                checkFolder = Path.GetFullPath(folder).Trim();
                checkFolder = checkFolder.TrimEnd(new char[] { '\\' });
                checkFolder = checkFolder.ToUpperInvariant();

                systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System).ToUpperInvariant();
                startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup).ToUpperInvariant();

                // system startup
                StringBuilder path = new StringBuilder(256);
                // The all-users Startup folder is read through SHGetFolderPath. A result of 0
                // (S_OK) means the buffer holds the path; otherwise commonStartupFolder stays
                // empty.
                if (NativeMethods.ShellObj.SHGetFolderPath(IntPtr.Zero, NativeMethods.CSIDL.CSIDL_COMMON_STARTUP, IntPtr.Zero, NativeMethods.SHGFP_TYPE.CURRENT, path) == 0)
                {
                    commonStartupFolder = path.ToString().ToUpperInvariant();
                }
            }
            catch (ArgumentException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (PathTooLongException)
            {
            }

            // Only exact matches count, so a subfolder such as System32\Export is not flagged. An
            // empty checkFolder is rejected as well.
            if (checkFolder.Equals(systemFolder) || checkFolder.Equals(startupFolder) || checkFolder.Equals(commonStartupFolder) || string.IsNullOrEmpty(checkFolder))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests write access by creating folders. The export folder itself is created first, so a
        /// passing validation leaves it on disk. Any exception during that creation returns false.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Using existing code standard.")]
        private static bool CheckDirectoryAccess(string directory)
        {
            bool success = false;
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch
            {
                // No exception handling as this is checked in FileExportSelector...
                return false;
            }

            if ((Directory.Exists(directory)))
            {
                // The probe folder is named CheckWriteAccess, or gets a new GUID name if that
                // folder already exists. This way the test never deletes a folder it did not
                // create.
                string checkDirectory = Path.Combine(directory, "CheckWriteAccess");

                if ((Directory.Exists(checkDirectory)))
                {
                    // Choose another which doesn't exists...
                    checkDirectory = Path.Combine(directory, Guid.NewGuid().ToString());
                }

                try
                {
                    // Success needs the probe folder to be created, seen on disk and deleted
                    // again. An exception at any of these steps gives false.
                    Directory.CreateDirectory(checkDirectory);
                    if ((Directory.Exists(checkDirectory)))
                    {
                        Directory.Delete(checkDirectory);
                        success = true;
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            return success;
        }

    }
}
