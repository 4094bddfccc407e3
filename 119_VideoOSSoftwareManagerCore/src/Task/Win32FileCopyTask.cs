/*
 * Copies one file with the Win32 CopyFileExW call. A progress callback updates byte counters and
 * notifies observers, and the inherited Paused and Terminate flags can hold or cancel the copy
 * partway through a file. Without overwrite, the copy fails if the destination exists. With
 * overwrite, read-only, system and hidden attributes are first cleared on an existing destination.
 * A copy cancelled by Terminate ends without an error, any other failure throws a Win32Exception,
 * and a successful copy gets a full-control allow rule for a configured security identifier.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class Win32FileCopyTask : Task
    {
        protected string _destFileName;
        protected Credentials _credentials;
        protected bool _overwrite;
        protected string _sourceFileName;
        /// <summary>
        /// Written from the progress callback during the copy. Other threads read it through
        /// Interlocked.Read, so the 64-bit value is not read torn in a 32-bit process.
        /// </summary>
        protected Int64 _totalBytesTransferred;
        protected Int64 _totalFileSize;

        /// <summary>
        /// Follows the shape of the Win32 copy progress routine; the method returns one of the
        /// PROGRESS_ values below.
        /// </summary>
        protected delegate UInt64 CopyProgressCallbackDelegate(
            Int64 TotalFileSize,
            Int64 TotalBytesTransferred,
            Int64 StreamSize,
            Int64 StreamBytesTransferred,
            UInt32 dwStreamNumber,
            UInt32 dwCallbackReason,
            IntPtr hSourceFile,
            IntPtr hDestinationFile,
            IntPtr lpData);

        /// <summary>
        /// Win32 ERROR_REQUEST_ABORTED, which CopyFileEx reports after the progress routine returns
        /// PROGRESS_CANCEL.
        /// </summary>
        private const uint ERROR_CODE_REQUEST_ABORTED = 1235;
        private const UInt32 CALLBACK_CHUNK_FINISHED = 0x00000000;
        private const UInt32 CALLBACK_STREAM_SWITCH = 0x00000001;
        private const UInt32 COPY_FILE_FAIL_IF_EXISTS = 0x00000001;
        private const UInt32 PROGRESS_CONTINUE = 0;
        private const UInt32 PROGRESS_CANCEL = 1;
        private const UInt32 PROGRESS_STOP = 2;
        private const UInt32 PROGRESS_QUIET = 3;

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        protected static extern bool CopyFileExW(
          string lpExistingFileName,
          string lpNewFileName,
          CopyProgressCallbackDelegate lpProgressRoutine,
          IntPtr lpData,
          ref Int32 pbCancel,
          UInt32 dwCopyFlags);

        [DllImport("kernel32.dll")]
        protected static extern uint GetLastError();

        public Win32FileCopyTask(Credentials credentials, string sourceFileName, string destFileName)
            : base()
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileCopyTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, credentials.ToString(), sourceFileName, destFileName);
            _credentials = credentials;
            _sourceFileName = sourceFileName;
            _destFileName = destFileName;
            // Defaults to no overwrite. The four-argument constructor chains here and then
            // replaces this value.
            _overwrite = false;
            System.Threading.Interlocked.Exchange(ref _totalBytesTransferred, 0);
            System.Threading.Interlocked.Exchange(ref _totalFileSize, 0);
        }


        public Win32FileCopyTask(Credentials credentials, string sourceFileName, string destFileName, bool overwrite)
            : this(credentials, sourceFileName, destFileName)
        {
            _overwrite = overwrite;
        }

        public Credentials Credentials
        {
            get { return _credentials; }
        }

        public string DestFileName
        {
            get { return _destFileName; }
        }

        public string SourceFileName
        {
            get { return _sourceFileName; }
        }

        public Int64 TotalBytesTransferred
        {
            get { return System.Threading.Interlocked.Read(ref _totalBytesTransferred); }
        }

        public Int64 TotalFileSize
        {
            get { return System.Threading.Interlocked.Read(ref _totalFileSize); }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
        }

        /// <summary>
        /// Called by the OS on the copying thread while CopyFileExW runs. A stream switch comes at
        /// the start of a stream and carries the total file size; each finished chunk carries the
        /// cumulative byte count. For a 10485760-byte file copied in 1 MB chunks, TotalFileSize is
        /// set first, then TotalBytesTransferred climbs 1048576, 2097152, and so on.
        /// </summary>
        protected UInt64 CopyProgressCallback(
               Int64 TotalFileSize,
               Int64 TotalBytesTransferred,
               Int64 StreamSize,
               Int64 StreamBytesTransferred,
               UInt32 dwStreamNumber,
               UInt32 dwCallbackReason,
               IntPtr hSourceFile,
               IntPtr hDestinationFile,
               IntPtr lpData)
        {
            switch (dwCallbackReason)
            {
                case CALLBACK_CHUNK_FINISHED:
                    _totalBytesTransferred = TotalBytesTransferred;
                    NotifyObservers();
                    break;
                case CALLBACK_STREAM_SWITCH:
                    _totalFileSize = TotalFileSize;
                    NotifyObservers();
                    break;
            }

            // Sleeping here blocks CopyFileExW itself, so a pause holds the file partway through
            // rather than between files.
            while (Paused && !Terminate)
                System.Threading.Thread.Sleep(100);

            // Cancelling makes CopyFileExW fail with 1235, which DoRun treats as a normal end. The
            // OS deletes the partial destination.
            if (Terminate) return PROGRESS_CANCEL;
            return PROGRESS_CONTINUE;
        }

        protected override void DoRun()
        {
            UInt32 copyFlags = 0;

            // CopyFileEx refuses to replace an existing destination that is read-only or hidden,
            // so those attributes are cleared first when overwriting.
            if (!_overwrite)
                copyFlags += COPY_FILE_FAIL_IF_EXISTS;

            if (_overwrite)
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(_destFileName);
                if (fileInfo.Exists)
                {
                    if ((fileInfo.Attributes & System.IO.FileAttributes.ReadOnly) ==
                        System.IO.FileAttributes.ReadOnly)
                    {
                        // The subtraction runs only when the bit is set, so it removes exactly
                        // that flag and leaves the others intact.
                        fileInfo.Attributes =
                            (System.IO.FileAttributes)(fileInfo.Attributes - System.IO.FileAttributes.ReadOnly);
                    }
                    if ((fileInfo.Attributes & System.IO.FileAttributes.System) ==
                        System.IO.FileAttributes.System)
                    {
                        fileInfo.Attributes =
                            (System.IO.FileAttributes)(fileInfo.Attributes - System.IO.FileAttributes.System);
                    }
                    if ((fileInfo.Attributes & System.IO.FileAttributes.Hidden) ==
                        System.IO.FileAttributes.Hidden)
                    {
                        fileInfo.Attributes =
                            (System.IO.FileAttributes)(fileInfo.Attributes - System.IO.FileAttributes.Hidden);
                    }
                }
            }

            // Stays 0; cancellation is signalled through the callback's return value instead.
            int pbCancel = 0;

            // The delegate is an argument of this synchronous call, so it stays alive while the OS
            // is still calling it back.
            if (!CopyFileExW(_sourceFileName, _destFileName, new CopyProgressCallbackDelegate(CopyProgressCallback), IntPtr.Zero, ref pbCancel, copyFlags))
            {
                // The error is read through Marshal.GetLastWin32Error; SetLastError on the import
                // keeps the value usable.
                int errorCode = Marshal.GetLastWin32Error();
                // A terminated copy returns without an exception; every other error code is raised
                // with its system message.
                if (errorCode != ERROR_CODE_REQUEST_ABORTED)
                {
                    throw new Win32Exception(errorCode);
                }
            }
            else
            {
                //Setting All modifiers to the file
                System.Security.AccessControl.FileSecurity security = System.IO.File.GetAccessControl(_destFileName);
                // The SID string comes from Constants. The rule is added to the existing access
                // rules, not swapped in for them.
                System.Security.Principal.SecurityIdentifier oSystemSID = new System.Security.Principal.SecurityIdentifier(Constants.DEFAULT_FILE_SECURITY_IDENTIFIER, null);
                security.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(oSystemSID, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
                System.IO.File.SetAccessControl(_destFileName, security);
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
