using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.BookmarkController;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Events;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.LogData;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.ToolsOption;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.UI.Export.Formats.resources;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.VideoText;
using VideoOS.Shared.ServerAPI;
using Recorder = VideoOS.RemoteClient.OpticalMediaRecorder.Recorder;
using ExportStrings = VideoOS.RemoteClient.Application.Data.Export.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// Checks run in a fixed order and the first failure is returned, so the user sees one message
    /// at a time. A null result means every check passed.
    /// </summary>
    internal class Validator
    {
        /// <summary>
        /// Used to validate export data
        /// </summary>
        internal static ValidationResultData ValidateExportData(OptionManager optionManager, ExportViewModel exportData, RecorderManager recorderManager)
        {
            // check export name
            if (string.IsNullOrWhiteSpace(exportData.ExportName))
            {
                return new ValidationResultData(ExportStrings.Validation_ExportNameRequired);
            }

            // The list of characters shown to the user is only message text. What is actually
            // accepted is decided by FilePathValidator.
            if (!FilePathValidator.IsRelativeFilePathValid(exportData.ExportName))
            {
                return
                    new ValidationResultData(
                        string.Format(CultureInfo.CurrentUICulture,
                            ExportStrings.Validation_InvalidCharactersInExportName, @" / : * ? "" < > |"));
            }

            // export destination
            if (!exportData.ExportToPath && !exportData.ExportToOptics)
            {
                return new ValidationResultData(ExportStrings.Validation_DestinationRequired);
            }

            // view items
            if (!exportData.IncludedViewItemsSettings.Any())
            {
                return new ValidationResultData(ExportStrings.Validation_ViewItemRequired);
            }

            // export path
            if (exportData.ExportToPath)
            {
                //check export path

                try
                {
                    // IsFilePathValid can throw ArgumentException on malformed input. That is
                    // treated the same as a false result.
                    if (!FilePathValidator.IsFilePathValid(exportData.SelectedExportPath))
                    {
                        return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                    }
                }
                catch (ArgumentException)
                {
                    return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                }


                try
                {
                    // The DirectoryInfo constructor and its Root property can throw on bad paths.
                    // The catch blocks below turn each of those into a validation message instead
                    // of a crash.
                    var dirInfo = new DirectoryInfo(exportData.SelectedExportPath);

                    // A path whose drive does not exist is rejected here, before any attempt to
                    // create a folder on it.
                    if (dirInfo == null || dirInfo.Root == null || !dirInfo.Root.Exists)
                    {
                        return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                    }

                    // The system and startup checks use ExportPath, while the root and length
                    // checks use SelectedExportPath.
                    if (IsKnownSystemFolder(exportData.ExportPath))
                    {
                        return new ValidationResultData(ExportStrings.Validation_ExportFolderIsIllegal);
                    }

                    // This call creates the export folder if it is missing and writes a test file.
                    // Validation therefore has a side effect on disk even when a later check
                    // fails.
                    if (!CheckDirectoryAccess(exportData.ExportPath))
                    {
                        return new ValidationResultData(ExportStrings.Validation_ExportFolderIsIllegal);
                    }

                    // Check max path length for the files to be created
                    // we can only create folder paths to 248 characters and file paths to 260 characters
                    // we know that the export folder was created successfully so we can start with creating the file paths for clip export and check against 260 character limit
                    int MAX_LENGTH = 260;

                    // Smart Client Player will add an extra folder 'SCP' to the export filepath so add an extra 4 chars to the export filepath length
                    // i.e. 'C:\my_export_path\SCP'
                    // 14 chars for MainWindow.exe + 23 chars ("\SmartClientPlayerData\") + 5 chars (prefix) + 14 viewitem name max length + 50 exportname max length = 106 + 36 for possible "(XX)" and "_Clip.mp4" extra names
                    // = 142 chars to be safe
                    if (exportData.SmartClientPlayerFormatData.IncludeFormat)
                    {
                        const int loadItselfBufferLength = 142;
                        // With the 142-character buffer, the selected path can be at most 118
                        // characters. For example, 118 + 142 = 260 passes, but 119 + 142 = 261
                        // fails.
                        if (exportData.SelectedExportPath.Length + loadItselfBufferLength > MAX_LENGTH)
                        {
                            return new ValidationResultData(ExportStrings.Validation_ExportPathIsTooLong);
                        }
                    }

                    // Clip and still-image exports create one subfolder per view item. The longest
                    // view-item name therefore sets the worst-case path length.
                    if (exportData.VideoClipFormatData.IncludeFormat || exportData.StillImageFormatData.IncludeFormat)
                    {
                        // get the max lenght of the view item names. The ViewItems are put as folders at path: 'C:\mypath\AVI'
                        // so the base filepath and name must be less than 50 chars: SelectedFilePath + 3 + filename + 4
                        // so when we add view item to it the path length shouldn't be above 260 chars: base filepath length + 50.
                        int maxLengthOfViewItems = 0;
                        foreach (var viewItem in exportData.IncludedViewItemsSettings)
                        {
                            // only viewitem folder is made so no need to include filename here
                            if (viewItem.DeviceExportSettings != null)
                            {
                                if (viewItem.DisplayName.Length > maxLengthOfViewItems)
                                    maxLengthOfViewItems = viewItem.DisplayName.Length;
                            }
                        }

                        if (exportData.VideoClipFormatData.IncludeFormat)
                        {
                            // need to make folders as well as subfolders so next, in the avi folder one more folder is made for each view item
                            // also a file is created inside of the view item folder
                            // 3 + AVI length (use AVI length from strings) + viewitem length + file extra = 50
                            int folder2Lenth = Formats.resources.Strings.AVITitle.Length;
                            // The file name is built from the start of the whole export interval,
                            // so its length matches the name the exporter will actually produce.
                            string fileNameEnd = Exporter.GetFileName(exportData.GetEntireTimeInterval().StartTime);
                            // Worst case is the path, the AVI folder title, the longest view item
                            // name, the file name and 4 more characters, which must fit in 260.
                            // For example, with a 200-character path, a 3-character title, a
                            // 20-character name and a 25-character file name, 200 + 3 + 20 + 25 +
                            // 4 = 252 passes.
                            if (exportData.SelectedExportPath.Length + folder2Lenth + maxLengthOfViewItems + fileNameEnd.Length + 4 > MAX_LENGTH)
                            {
                                return new ValidationResultData(ExportStrings.Validation_ExportPathIsTooLong);
                            }
                        }

                        if (exportData.StillImageFormatData.IncludeFormat)
                        {
                            // need to make folders as well as subfolders so next, in the jpeg folder one more folder is made for each view item
                            // also images are put inside the viewitem folder
                            // we need two extra charches in a filename e.g.c:\mypath\myviewitem\1_12_2015+02_15_09_559.jpg
                            int folder2Length = Formats.resources.Strings.JPEGTitle.Length;
                            // This is a fixed allowance for the still-image file name, which is
                            // built from a timestamp plus its extension.
                            int extraChars = 30;
                            if (exportData.SelectedExportPath.Length + folder2Length + maxLengthOfViewItems + extraChars > MAX_LENGTH)
                            {
                                return new ValidationResultData(ExportStrings.Validation_ExportPathIsTooLong);
                            }

                        }

                    }
                }
                catch (System.Security.SecurityException)
                {
                    return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                }
                catch (ArgumentException)
                {
                    return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                }
                catch (NotSupportedException)
                {
                    return new ValidationResultData(ExportStrings.Validation_ExportPathIsInvalid);
                }
                catch (PathTooLongException)
                {
                    // PathTooLongException derives from IOException, not ArgumentException, so it
                    // is caught on its own and reported as too long rather than invalid.
                    return new ValidationResultData(ExportStrings.Validation_ExportPathIsTooLong);
                }

                // find a new name if the export name already exists
                string exportBaseName = exportData.ExportName;
                // Numbering starts at 2, so a clash turns "Name" into "Name (2)", then "Name (3)",
                // and so on, always built from the original base name.
                int exportNameAppender = 2;
                // The loop ends only when SelectedExportPath no longer names an existing directory
                // after ExportName is changed.
                while (Directory.Exists(exportData.SelectedExportPath))
                {
                    exportData.ExportName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", exportBaseName, exportNameAppender++);
                }
            }

            // optics export
            if (exportData.ExportToOptics)
            {
                //Check media availability on optical recorder to avoid write failure
                string opticalMediaStatus = "";
                // If no recorder is found for the drive letter, the media checks are skipped and
                // validation continues.
                Recorder opticalRecorder = recorderManager.FindRecorderByDriveLetter(exportData.OpticalRecorderDriveLetter);

                if (opticalRecorder != null)
                {
                    MediaInfo mediaInfo = opticalRecorder.GetMediaInfo();
                    // A busy recorder cannot report its media reliably, so the media checks are
                    // skipped rather than failed.
                    if (mediaInfo.RecorderIsBusy == false)
                    {
                        if (mediaInfo.MediaIsPresent == false)
                        {
                            return new ValidationResultData(ExportStrings.Validation_NoMediaInOpticalRecorder); 
                        }
                        if (mediaInfo.MediaIsSupported == false)
                        {
                            return new ValidationResultData(ExportStrings.Validation_OpticalMediaIsInvalid); 
                        }
                        // Only blank media is accepted. Present and supported but already written
                        // media is rejected.
                        if(mediaInfo.MediaIsBlank == false)
                        {
                            return new ValidationResultData(ExportStrings.Validation_OpticalMediaIsNotBlank); 
                        }
                    }
                }


                if (string.IsNullOrWhiteSpace(opticalMediaStatus) == false)
                {
                    return new ValidationResultData(opticalMediaStatus); 
                }
            }

            // export formats should be included
            if (!(exportData.SmartClientPlayerFormatData.IncludeFormat || exportData.VideoClipFormatData.IncludeFormat || exportData.StillImageFormatData.IncludeFormat))
            {
                return new ValidationResultData(ExportStrings.Validation_ExportFormatRequired);
            }

            // SmartClientPlayer player format settings
            if (exportData.SmartClientPlayerFormatData.IncludeFormat)
            {
                // check if the project comment is required
                var projectCommentRequiredOption = optionManager.GetOption(OptionId.SaveAsProjectComment) as EnumOption;
                // The option is cast straight to EnumOption and read. A missing option or one of a
                // different type throws here instead of returning a message.
                var projectCommentRequired = (OptionRequired)projectCommentRequiredOption.Value;
                if (projectCommentRequired == OptionRequired.Required)
                {
                    // check if project comment available
                    var projectComment = exportData.SmartClientPlayerFormatData.FindFirstComment(CommentDataType.ProjectComment);
                    if (projectComment == null || string.IsNullOrWhiteSpace(projectComment.Text))
                    {
                        return new ValidationResultData(
                            string.Format(CultureInfo.CurrentUICulture, ExportStrings.Validation_ProjectCommentRequired, Controllers.OemResourceController.Instance.ProductNameOfflineString));
                    }
                }

                // check if the view item comment is required
                var viewItemCommentRequiredOption = optionManager.GetOption(OptionId.ClipExportRecorderComment) as EnumOption;
                var viewItemCommentRequired = (OptionRequired)viewItemCommentRequiredOption.Value;
                if (viewItemCommentRequired == OptionRequired.Required)
                {
                    // check if view item comments available
                    foreach (var viewItemSetting in exportData.IncludedViewItemsSettings)
                    {
                        var viewItemComment = exportData.SmartClientPlayerFormatData.FindCommentById(viewItemSetting.Id);
                        if (viewItemComment == null || string.IsNullOrWhiteSpace(viewItemComment.Text))
                        {
                            return new ValidationResultData(
                                string.Format(CultureInfo.CurrentUICulture, ExportStrings.Validation_ViewItemCommentRequired, Controllers.OemResourceController.Instance.ProductNameOfflineString));
                        }
                    }
                }
            }

            // AVI video format settings
            if (exportData.VideoClipFormatData.IncludeFormat)
            {
                // audio only AVI export without Smart Client Player or still image formats
                if (!exportData.SmartClientPlayerFormatData.IncludeFormat && !exportData.StillImageFormatData.IncludeFormat && exportData.VideoClipFormatData.SelectedFormat == VideoClipFormatData.Format.AudioOnly)
                {
                    // check if some audio devices are selected for audio only export
                    bool audioDevicesFound = false;
                    foreach (var viewItemSetting in exportData.IncludedViewItemsSettings)
                    {
                        if (viewItemSetting.DeviceExportSettings != null)
                        {
                            var idItem = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(viewItemSetting.DeviceExportSettings.DeviceId);
                            audioDevicesFound = IsAudioDevice(idItem);
                            if (!audioDevicesFound)
                                audioDevicesFound = idItem.RelatedDevices.Any(IsAudioDevice);
                            // One audio device anywhere is enough, so the search stops at the
                            // first match.
                            if (audioDevicesFound)
                                break;
                        }
                    }

                    if (!audioDevicesFound)
                        return new ValidationResultData(VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportJobNoDataAvailable);
                }
                var preSlidesRequiredOption = optionManager.GetOption(OptionId.VideoClipSlidedShow) as EnumOption;
                var preSlidesRequired = (OptionRequired)preSlidesRequiredOption.Value;
                // When slides are required, one non-blank text in either the pre or the post
                // slides satisfies the rule. Both lists need not have text.
                if (preSlidesRequired == OptionRequired.Required)
                {
                    // must have one pre or post slide text in an AVI export
                    bool preOrPostSlidesRequired = false;
                    foreach (SlideData item in exportData.VideoClipFormatData.PreSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Text))
                        {
                            preOrPostSlidesRequired = true;
                            break;
                        }
                    }
                    foreach (SlideData item in exportData.VideoClipFormatData.PostSlides)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Text))
                        {
                            preOrPostSlidesRequired = true;
                            break;
                        }
                    }

                    if (!preOrPostSlidesRequired)
                    {
                        return new ValidationResultData(ExportStrings.Validation_PrePostTextsRequired);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A device counts as audio only if it is a Speaker or a Microphone. Null gives false.
        /// </summary>
        private static bool IsAudioDevice(Device device)
        {
            var speaker = device as Speaker;
            var microphone = device as Microphone;
            if (speaker != null || microphone != null)
                return true;
            return false;
        }

        /// <summary>
        /// Verifies whether the folder is a known System32 or Startup folder
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>true if it's a known system folder</returns>
        private static bool IsKnownSystemFolder(string folder)
        {
            string systemFolder = "";
            string startupFolder = "";
            string commonStartupFolder = "";
            string folderFullName = "";

            try
            {
                // If GetFullPath or a folder lookup throws, folderFullName stays empty. The empty
                // check at the end then reports the folder as a system folder, so unresolvable
                // paths are refused.
                string fullFolder = Path.GetFullPath(folder);
                folderFullName = fullFolder.Trim();

                //remove trailing slash
                folderFullName = folderFullName.TrimEnd(new char[] { '\\' });

                //change to upper
                folderFullName = folderFullName.ToUpperInvariant();

                systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System).ToUpperInvariant();

                startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup).ToUpperInvariant();

                StringBuilder path = new StringBuilder(256);
                // The common startup folder is read through the shell API because a zero return is
                // the only success case. On failure it stays empty and cannot match a resolved
                // folder.
                if (NativeMethods.ShellObj.SHGetFolderPath(IntPtr.Zero, NativeMethods.CSIDL.CSIDL_COMMON_STARTUP, IntPtr.Zero,
                                         NativeMethods.SHGFP_TYPE.CURRENT, path) == 0)
                    commonStartupFolder = path.ToString().ToUpperInvariant();
            }
            catch (ArgumentException)
            {
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (PathTooLongException)
            {
            }

            if (folderFullName.Equals(systemFolder))
                return true;

            if (folderFullName.Equals(startupFolder))
                return true;

            if (folderFullName.Equals(commonStartupFolder))
                return true;

            // An empty name is treated as illegal, which also covers the failure paths above.
            if (string.IsNullOrEmpty(folderFullName))
                return true;

            return false;
        }

        /// <summary>
        /// Validate if we can write to a directory
        /// </summary>
        /// <param name="directory"></param>
        /// <returns>true if we can write to the directory</returns>
        private static bool CheckDirectoryAccess(string directory)
        {
            bool hasWriteAccess = false;

            //Create the directory if it does not exist
            try
            {
                // Any failure to create the folder is reported as no access.
                System.IO.Directory.CreateDirectory(directory);
            }
            catch
            {
                return false;
            }

            const string testFilename = "CheckWriteAccess.txt";
            string filename = directory + "\\" + testFilename;
            if (System.IO.Directory.Exists(directory))
            {
                try
                {
                    // CreateNew fails if a file with this name already exists, and that case is
                    // also reported as no write access.
                    using (System.IO.FileStream f = new System.IO.FileStream(filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write))
                    {
                        f.WriteByte((Byte)0xff);
                    }

                    // Access is granted only after the test file has been both written and
                    // deleted. A failed delete throws and is reported as no access.
                    if (System.IO.File.Exists(filename))
                    {
                        System.IO.File.Delete(filename);
                        hasWriteAccess = true;
                    }
                }
                catch (Exception)
                {
                    hasWriteAccess = false;
                }
            }

            return hasWriteAccess;
        }
    }
}
