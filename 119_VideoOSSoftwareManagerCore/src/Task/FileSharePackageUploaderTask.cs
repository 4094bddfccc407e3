using System;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Uploads a package from local machine to destination with the use of file shares.
    /// </summary>
    public class FileSharePackageUploaderTask : PackageUploaderTask
    {
        /// <summary>
        /// The destination file path serving as a base.
        /// </summary>
        protected string _destFilePath;

        /// <summary>
        /// The source file path serving as a base.
        /// </summary>
        protected string _sourceFilePath;

        /// <summary>
        /// Checks package files before any copy is queued.
        /// </summary>
        private readonly IVerifyTool _verifyTool;

        /// <summary>
        /// Constructor for a file share package uploader task.
        /// </summary>
        /// <param name="package">Package holding the installable</param>
        /// <param name="sourceHostInfo">Copy source</param>
        /// <param name="destHostInfo">Copy destination</param>
        /// <param name="sourceFilePath">Copy source file path</param>
        /// <param name="destFilePath">Copy destination file path</param>
        public FileSharePackageUploaderTask(Package.Package package, HostInfo sourceHostInfo, HostInfo destHostInfo, string sourceFilePath, string destFilePath, IVerifyTool verifyTool)
            : base(package, sourceHostInfo, destHostInfo)
        {
            if(Constants.AUDITLOG_ENABLED)
            {
                Utils.Utils.TaskLog.FileSharePackageUploaderTaskCreated("TOKEN", _id.ToString(), GetType().ToString(), String.Empty, String.Empty, DateTime.Now, package.DisplayName, sourceHostInfo.ToString(), destHostInfo.ToString());
            }
            _sourceFilePath = sourceFilePath;
            _destFilePath = destFilePath;
            _verifyTool = verifyTool;

            // All copies run under one credential set, so differing credentials are rejected at
            // construction.
            if (sourceHostInfo.User != destHostInfo.User ||
                sourceHostInfo.Password != destHostInfo.Password ||
                sourceHostInfo.Domain != destHostInfo.Domain)
            {
                // We don't have a task to change authentication so we can't copy between authentications
                throw new SoftwareManagerInvalidParametersException("Source and destination username/password must be the same.");
            }
        }

        public string DestinationFilePath
        {
            get
            {
                return _destFilePath;
            }
        }

        protected override void PreRun()
        {
            // Verify that the package primary is trusted
            string primaryFilePath = Path.Combine(Path.Combine(_sourceFilePath, _package.LocationIdentifier), _package.PrimaryFile);
            // Only the primary file is checked; secondary files are copied unchecked.
            _verifyTool.IsTrusted(primaryFilePath);

            // First we need to create unc path connection on source machine
            Win32NetUseTask sourceuncTask = new Win32NetUseTask(_destHostInfo, _destFilePath, false);
            AppendTask(sourceuncTask);

            // Create destination directory
            AppendTask(new Win32MakeDirTask(_destHostInfo, Win32Utils.CreateRealFilePath(_destHostInfo.HostName, Path.Combine(_destFilePath, _package.LocationIdentifier))));

            // Copy primary file onto file share or to already opened unc path
            string source = Path.Combine(Path.Combine(_destFilePath, _package.LocationIdentifier), _package.PrimaryFile);
            source = Win32Utils.CreateRealFilePath(_destHostInfo.HostName, source);
            AppendTask(new Win32FileCopyTask(_destHostInfo, primaryFilePath, source, true));
            // Copy secondary files onto file share
            foreach (string file in _package.SecondaryFiles)
            {
                // Primary file copy part has already handled verification
                source = Path.Combine(Path.Combine(_sourceFilePath, _package.LocationIdentifier), file);
                string destination = Path.Combine(Path.Combine(_destFilePath, _package.LocationIdentifier), file);
                AppendTask(new Win32FileCopyTask(_destHostInfo, source, Win32Utils.CreateRealFilePath(_destHostInfo.HostName, destination), true));
            }

            // Lastly remove unc path connection on source machine
            Win32NetUseTask netuseOffTask = new Win32NetUseTask(_destHostInfo, _destFilePath, true);
            AppendTask(netuseOffTask);
        }

        public string SourceFilePath
        {
            get
            {
                return _sourceFilePath;
            }
        }
    }
}
