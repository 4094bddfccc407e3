/*
 * Copies a directory tree into a destination folder as an installer task and reports progress from
 * 0 to 100. DoRun first adds up the size of every file under the source with GetDirectorySize.
 * CopyDirectory then walks the tree, recreates each folder and copies each file through
 * CopyFileExW with CopyProgressCallback attached. The callback turns per-file byte counts into a
 * running total for all files, so _totalBytes must be set before copying starts and
 * _transferredBytes must be reset before each file. A file that fails to copy is logged and
 * skipped, and the task always finishes with a successful result.
 */
using System;
using System.IO;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Sequencer.Properties;
using System.Runtime.InteropServices;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Core.Observer;


namespace VideoOS.Installer.Sequencer
{
    public class CopyDirectoryTask : InstallerTask
    {      
        private string _sourceDIR;
        private string _destinationDIR;
        private bool _overwrite;
        /// <summary>
        /// Sum of all file sizes under the source. DoRun sets it before copying, and the callback
        /// divides by it to get the overall percentage.
        /// </summary>
        private long _totalBytes;
        private long _transferredBytes; //Use to calculate progress for one file.
        private long _totalTransferredBytes; //Use to calculate  progress for all Files.
        /// <summary>
        /// Guards the byte counters and the progress value that the copy callback updates.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The task starts ready to run. The overwrite flag decides whether existing destination
        /// files are replaced or whether the copy fails for them.
        /// </summary>
        public CopyDirectoryTask(string source, string destination, bool overwrite)
        {
            Id = "CopyTask";
            _sourceDIR = source;
            _destinationDIR = destination;
            _overwrite = overwrite;
            Status = TaskStatus.ReadyForExecution;          
        }
        /// <summary>
        /// Recursively adds the file lengths in this folder and in every subfolder. For example,
        /// files of 100 and 50 bytes plus a subfolder holding 25 bytes give 175; folders themselves
        /// add nothing.
        /// </summary>
        private static long GetDirectorySize(DirectoryInfo searchDirectory)
        {
            FileInfo[] fs = searchDirectory.GetFiles();
            long totalBytes=0;
            foreach (FileInfo f in fs)
            {
                totalBytes += f.Length;
            }
            DirectoryInfo[] dir = searchDirectory.GetDirectories();
            long subDirectoriesSize = 0;
            foreach (DirectoryInfo d in dir)
            {
                subDirectoriesSize += GetDirectorySize(d);
            }
            return totalBytes + subDirectoriesSize;
        }

        /// <summary>
        /// Works depth first, creating each destination folder before filling it and recursing into
        /// subfolders in the order they are listed.
        /// </summary>
        private void CopyDirectory(string source, string destination)
        {
            // The trailing separator is needed because subfolder targets below are built by plain
            // concatenation: C:\Dest plus Sub would otherwise become C:\DestSub.
            if (destination[destination.Length - 1] != Path.DirectorySeparatorChar)
            {
                destination += Path.DirectorySeparatorChar;
            }

            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }                
                        
            foreach (var file in Directory.GetFileSystemEntries(source))
            {
                // An entry counts as a folder when a directory exists at that path; everything
                // else is treated as a file.
                if (Directory.Exists(file))
                {
                    CopyDirectory(file, destination + Path.GetFileName(file));                   
                }
                else
                {
                    try
                    {                        
                        string destinationFilePath = Path.Combine(destination, Path.GetFileName(file));                        
                        

                        NativeMethods.CopyFileOptions copyFileOptions = NativeMethods.CopyFileOptions.None;
                        // Without overwrite, CopyFileExW refuses an existing target and returns
                        // false, so that file is only logged as not copied.
                        if (!_overwrite)
                        {
                            copyFileOptions |= NativeMethods.CopyFileOptions.COPY_FILE_FAIL_IF_EXISTS;
                        }
                        else
                        {
                            // Check existing destination file attributes
                            FileInfo destInfo = new FileInfo(destinationFilePath);
                            if (destInfo.Exists)
                            {
                                // With overwrite, the ReadOnly, System and Hidden attributes are
                                // removed from an existing target first so that the copy can
                                // replace it.
                                if ((destInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                    destInfo.Attributes -= FileAttributes.ReadOnly;
                                if ((destInfo.Attributes & FileAttributes.System) == FileAttributes.System)
                                    destInfo.Attributes -= FileAttributes.System;
                                if ((destInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                                    destInfo.Attributes -= FileAttributes.Hidden;
                            }
                        }

                        // The \\?\ prefix lets Win32 accept paths longer than the usual limit,
                        // while paths whose root starts with \\ are passed unchanged.
                        var FromPath = @"\\?\" + file;
                        if (Path.GetPathRoot(file).StartsWith(@"\\"))
                            FromPath = file;
                        var ToPath = @"\\?\" + destinationFilePath;
                        if (Path.GetPathRoot(destinationFilePath).StartsWith(@"\\"))
                            ToPath = destinationFilePath;

                        // Copy with progress callback.
                        _transferredBytes = 0; //Reset the bytes transferred value for one file.
                        // bCancel receives CopyFileExW's return value, which is true when the file
                        // was copied.
                        bool bCancel = false;
                        // Passed by reference as the cancel flag. It stays 0, so nothing here ever
                        // cancels the copy.
                        int INT_CANCEL = 0;
                        try
                        {
                            bCancel = NativeMethods.CopyFileExW(FromPath, ToPath,
                                new NativeMethods.CopyProgressCallbackDelegate(CopyProgressCallback),
                                             IntPtr.Zero, ref INT_CANCEL, copyFileOptions);

                        }
                        catch(Exception)
                        {
                            // Passes the last Win32 error to Marshal.ThrowExceptionForHR; anything
                            // thrown reaches the outer catch and is logged.
                            Marshal.ThrowExceptionForHR(Marshal.GetLastWin32Error());
                        }
                        

                        if (!bCancel)
                        {
                            LogManager.Write(String.Format("Could not copy file {0}.", file));
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Logging instead of rethrowing keeps the loop going, so one bad file does
                        // not stop the remaining entries.
                        LogManager.Write(ex2);
                    }

                }
            }            
        }

        /// <summary>
        /// Called by CopyFileExW during a copy with the bytes done so far for the current file. It
        /// always returns 0 so the copy carries on.
        /// </summary>
        internal uint CopyProgressCallback(long TotalFileSize, long TotalBytesTransferred, long StreamSize, long StreamBytesTransferred, uint dwStreamNumber, NativeMethods.CopyCallbackReason dwCallbackReason, IntPtr hSourceFile, IntPtr hDestinationFile, IntPtr lpData)
        {
            lock (_lock)
            {
                // Only callbacks with reason 0 advance progress; all other callbacks are ignored.
                if ((uint)dwCallbackReason == 0)
                {                    
                    // Only the increase since the last call is added. For example, with
                    // _totalBytes 1000, calls reporting 200 and then 400 add 200 each, giving 20
                    // and then 40. The next file starts again from 0.
                    var diff = TotalBytesTransferred - _transferredBytes;
                    _totalTransferredBytes += diff;
                    CurrentProgress = (int)(((double)_totalTransferredBytes / (double)_totalBytes) * MaximumProgress);                    
                    _transferredBytes = TotalBytesTransferred;
                    // Progress that still rounds down to 0 is not announced; for example, 5 of
                    // 1000 bytes gives 0.5, which casts to 0.
                    if (CurrentProgress != 0)
                        NotifyObservers();
                }
            }
            return 0; // Continue
        }

        public override bool RunInHardwareManufacturerMode
        {
            get { return true; }
        }

        public override bool RunInFinalizeMode
        {
            get { return false; }
        }

        #region InstallerTask implementation

        /// <summary>
        /// Progress is reset and announced before sizing starts, so observers see 0 while a large
        /// tree is being measured.
        /// </summary>
        protected override void DoRun()
        {
            try
            {
                Message = Resources.Install_CopingFiles;
                CurrentProgress = 0;
                MaximumProgress = 100;
                NotifyObservers();

                var sourceDir = new DirectoryInfo(_sourceDIR);
                // If the source is missing, nothing is copied, but the completion line below is
                // still logged.
                if (sourceDir.Exists)
                {
                    _totalBytes = GetDirectorySize(sourceDir);
                    CopyDirectory(_sourceDIR, _destinationDIR);
                }
                LogManager.Write(string.Format("Installation files are copied to {0}.", _destinationDIR));
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
            }
            finally
            {
                // Set in finally, so the task reports success even after an exception or failed
                // file copies.
                _result = TaskResult.Successfull;
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }

        #endregion
    }
}
