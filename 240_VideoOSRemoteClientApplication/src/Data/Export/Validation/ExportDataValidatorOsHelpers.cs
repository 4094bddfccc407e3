/*
 * Answers the operating-system questions the export validator asks: whether a folder is a system
 * or startup folder, whether a directory can be created and written to, whether long paths are
 * enabled in the registry, and whether an optical recorder holds usable media. Recorders are
 * looked up through the RecorderManager given at construction. The access check writes to disk by
 * creating the target folder and a short-lived probe folder inside it.
 */
using System;
using System.IO;
using System.Text;

using Microsoft.Win32;

using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.OpticalMedia;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

using Annotations = VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.Export.Validation
{
    public class ExportDataValidatorOsHelpers : IExportDataValidatorOsHelpers
    {
        /// <summary>
        /// Used to find the recorder for a drive letter. The constructor passes it through
        /// NullCheck before storing it.
        /// </summary>
        private readonly RecorderManager _recorderManager;

        public ExportDataValidatorOsHelpers([NotNull] RecorderManager recorderManager)
        {
            recorderManager.NullCheck();
            _recorderManager = recorderManager;
        }

        #region Validation of export path

        public bool IsKnownSystemFolder(string folder)
        {
            // These empty defaults matter. If a step below throws, the values not yet read stay
            // empty, and an empty normalized folder makes the method return true.
            string normalizedFolder = "";
            string clientSystemFolder = "";
            string clientStartupFolder = "";
            string commonStartupFolder = "";

            try
            {
                // GetFullPath resolves relative parts, then trailing backslashes are trimmed and
                // the text is upper-cased. For example, c:\windows\system32\ becomes
                // C:\WINDOWS\SYSTEM32 before it is compared.
                normalizedFolder = Path.GetFullPath(folder).Trim();     //Name normalized to remove irregularities in format
                normalizedFolder = normalizedFolder.TrimEnd(new char[] { '\\' });
                normalizedFolder = normalizedFolder.ToUpperInvariant();

                clientSystemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                clientSystemFolder = clientSystemFolder.ToUpperInvariant();

                clientStartupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                clientStartupFolder = clientStartupFolder.ToUpperInvariant();

                // If SHGetFolderPath doesn't return S_OK, the common startup folder stays empty
                // and cannot match.
                StringBuilder sbCommStartupPath = new StringBuilder(256);   //MaxLength for Win32 Path
                int success = NativeMethods.SHGetFolderPath(IntPtr.Zero, NativeMethods.CSIDL.CSIDL_COMMON_STARTUP, IntPtr.Zero, NativeMethods.SHGFP_TYPE.CURRENT, sbCommStartupPath);
                if (success == NativeMethods.S_OK)
                {
                    commonStartupFolder = sbCommStartupPath.ToString();
                    commonStartupFolder = commonStartupFolder.ToUpperInvariant();
                }
            }
            catch (ArgumentException) { }
            catch (System.Security.SecurityException) { }
            catch (NotSupportedException) { }
            catch (PathTooLongException) { }

            // string.Equals is ordinal and case-sensitive, which is why each side was upper-cased
            // first. A folder that failed to resolve is empty and is treated as a system folder.
            if (normalizedFolder.Equals(clientSystemFolder) || normalizedFolder.Equals(clientStartupFolder) ||
                normalizedFolder.Equals(commonStartupFolder) ||
                string.IsNullOrEmpty(normalizedFolder))                 // Case: Unknown folder or evaluation of startup/system failed
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public bool CheckDirectoryAccess(string directory)
        {
            // check stays false unless a probe folder is both created and deleted.
            bool check = false;

            try
            {
                // A missing export folder is created here. An exception of any type means no
                // access.
                Directory.CreateDirectory(directory);
            }
            catch
            {
                return false;
            }

            if (Directory.Exists(directory))
            {
                // A subfolder probes write access. If one with this name already exists, a GUID
                // name is used instead, so the existing folder is not deleted.
                string tempPath = Path.Combine(directory, "CheckWriteAccess");

                if (Directory.Exists(tempPath))
                {
                    tempPath = Path.Combine(directory, Guid.NewGuid().ToString());
                }

                try
                {
                    Directory.CreateDirectory(tempPath);

                    if (Directory.Exists(tempPath))
                    {
                        // A non-recursive delete removes only the empty probe just created. If the
                        // create or delete throws, the result is false.
                        Directory.Delete(tempPath);
                        check = true;
                    }
                }
                catch (Exception)
                {
                    check = false;
                }
            }

            return check;
        }

		public bool GetLongPathsSupported()
		{
			// Reads LongPathsEnabled with 0 as the default. Only an integer value of exactly 1
			// counts as enabled, and a missing key or any other type yields false.
			object o = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\FileSystem", "LongPathsEnabled", 0);

			if (o is int i)
			{
				return i == 1;
			}
			return false;
		}

        #endregion

        public ValidationResult VerifyOpticalMediaReady(string recorderDriveLetter)
        {
            // If no recorder matches the drive letter, the method returns OK.
            Recorder recorder = _recorderManager.FindRecorderByDriveLetter(recorderDriveLetter);

            if (recorder != null)
            {
                // A busy recorder skips all media checks and yields OK. Otherwise presence,
                // support and blankness are checked in that order, and the first failure is
                // returned.
                MediaInfo mediaInfo = recorder.GetMediaInfo();

                //========================================================================
                // Make sure that the recorder is not busy
                //========================================================================
                if (mediaInfo.RecorderIsBusy == false)
                {
                    //------------------------------------------------------------------------
                    // Validate that media is present
                    //------------------------------------------------------------------------
                    if (mediaInfo.MediaIsPresent == false)
                    {
                        return ValidationResult.NoMediaInOpticalRecorder;
                    }

                    //------------------------------------------------------------------------
                    // Validate that the media is of a known type
                    //------------------------------------------------------------------------
                    if (mediaInfo.MediaIsSupported == false)
                    {
                        return ValidationResult.OpticalMediaIsInvalid;
                    }

                    //------------------------------------------------------------------------
                    // Check if the Blank media option is ticked
                    //------------------------------------------------------------------------
                    if (mediaInfo.MediaIsBlank == false)
                    {
                        return ValidationResult.OpticalMediaIsNotBlank;
                    }
                }
            }
            // Reached when there is no recorder, the recorder is busy, or the media passed all
            // three checks.
            return ValidationResult.OK;
        }
    }
}
