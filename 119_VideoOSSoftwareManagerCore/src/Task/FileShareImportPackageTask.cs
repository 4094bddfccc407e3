/*
 * Imports a package file into a local repository directory. It tries the file first as a zip
 * archive, and otherwise as an installer whose embedded cabinet contents are extracted. DoRun
 * decides from the file name whether recorder rules apply. ImportZipArchivePackage then either
 * imports the zip and returns true, or returns false when the file is not a valid archive, in
 * which case the installer path runs. Both paths require a package.xml and validate it with
 * PackageParser before the import counts as done. Low-level file, security and argument exceptions
 * are rethrown as the tool's own unauthorized-access or invalid-package exceptions.
 */
using System;
using System.IO;
using VideoOS.SoftwareManager.Core.Cab;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Utils.Logger.Messages;
using VideoOS.SoftwareManager.Core.Zip;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class FileShareImportPackageTask : ImportPackageTask
    {
        /// <summary>
        /// This name is searched for anywhere inside a zip, but must sit at the top of the
        /// installer's extraction directory.
        /// </summary>
        private const string _packageXmlFileName = "package.xml";

        /// <summary>
        /// Zip contents are extracted straight into this root, while each installer package gets
        /// its own subdirectory under it.
        /// </summary>
        private readonly string _localRepositoryPath;
        private readonly string _packagePath;
        private readonly IZipArchiveFactory _zipArchiveFactory;
        private readonly IVerifyTool _verifyTool;

        /// <summary>
        /// The arguments are stored as given, and all work happens later in DoRun, since PreRun and
        /// PostRun are empty.
        /// </summary>
        public FileShareImportPackageTask(string localRepositoryPath, string packagePath, IZipArchiveFactory zipArchiveFactory, IVerifyTool verifyTool)
        {
            _localRepositoryPath = localRepositoryPath;
            _packagePath = packagePath;
            _zipArchiveFactory = zipArchiveFactory;
            _verifyTool = verifyTool;
        }

        protected override void DoRun()
        {
            // Delegate to subclasses
            try
            {
                bool zipImported = false;
                // Check exe or zip media package to determine which import method to use
                if(Path.GetFileNameWithoutExtension(_packagePath).Contains("Recording"))
                {
                    zipImported = ImportZipArchivePackage(true);
                }
                else
                {
                    zipImported = ImportZipArchivePackage(false);
                }
                // False means the file was not a valid zip, so it is handled as an installer, and
                // its trust check runs before any extraction.
                if (!zipImported)
                {
                    // Verify that the file is trusted, or give warning when already imported or extracting for source distribution
                    _verifyTool.IsTrusted(_packagePath);
                    ImportInstallerPackage();
                }
                // Success is set only when neither import path threw.
                _result = TaskResult.Success;
            }
            catch (Exception ex)
            {
                if (Constants.AUDITLOG_ENABLED)
                {
                    Utils.Utils.TaskLog.ParsePackageFailed("TOKEN", _id.ToString(), GetType().ToString(), string.Empty, string.Empty, DateTime.Now, _packagePath, ex.GetType().ToString() + ": " + ex.Message);
                }

                // The rethrow keeps the exception type raised by the import methods after the
                // audit entry is written.
                throw;
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }

        /// <summary>
        /// Import package delivered as a .zip file (Compression method=Deflate)
        /// </summary>
        /// <param name="checkRS">if true, check RecorderSetup filename</param>
        /// <returns>True if successful</returns>
        private bool ImportZipArchivePackage(bool checkRS)
        {
            // The using block disposes the handler whichever way the method leaves, including
            // through the rethrows below.
            using (ZipArchiveHandler archiveHandler = new ZipArchiveHandler(_packagePath, _zipArchiveFactory))
            {
                try
                {
                    // An invalid archive skips this block and falls through to return false.
                    if (archiveHandler.IsValid)
                    {
                        // Only verify non-recorder packages
                        if (!checkRS)
                        {
                            _verifyTool.IsTrusted(_packagePath);
                        }

                        // The returned path is relative to the archive, so once extracted, the
                        // same path joined to the repository root locates package.xml.
                        string filePath = archiveHandler.FindFile(_packageXmlFileName);
                        if (filePath == null)
                        {
                            throw new SoftwareManagerMissingFileException(_packageXmlFileName, _packagePath);
                        }

                        // The whole archive is extracted into the repository root, not only the
                        // folder that holds package.xml.
                        archiveHandler.ExtractToDirectory(_localRepositoryPath);

                        try
                        {
                            PackageParser parser = new PackageParser(Path.Combine(_localRepositoryPath, filePath));
                            parser.Validate();

                            if (checkRS)
                            {
                                // Verify that the recorder setup executable is trusted after the zip file is extracted
                                _verifyTool.IsTrusted(Path.Combine(_localRepositoryPath, archiveHandler.FindFileWithPartialName(".exe")));
                            }
                        }
                        catch (Exception)
                        {
                            // Undo extraction because package xml didn't pass validation
                            archiveHandler.UndoExtract(_localRepositoryPath);
                            // Only failures after extraction undo it, so an exception from the
                            // search or the extraction itself reaches the outer catches with
                            // nothing removed.
                            throw;
                        }

                        // Zip file is successfully imported
                        return true;
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // These catches also see exceptions rethrown from the inner block, so a
                    // validation failure of one of these types leaves in its mapped form.
                    throw new SoftwareManagerUnauthorizedAccessException(ex.Message);
                }
                catch (System.Security.SecurityException ex)
                {
                    throw new SoftwareManagerUnauthorizedAccessException(ex.Message);
                }
                catch (IOException ex)
                {
                    throw new SoftwareManagerInvalidPackageException(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    throw new SoftwareManagerInvalidPackageException(ex.Message);
                }
            }

            // Non-zipped packages will be imported from the installer file
            return false;
        }

        /// <summary>
        /// Import package delivered as an installer file (Compression method=Lzx)
        /// </summary>
        private void ImportInstallerPackage()
        {
            using (TempDirectoryHandler dirhandler = new TempDirectoryHandler())
            {
                // The path starts empty, so the cleanup in the catches finds no directory until
                // the target is known, because Directory.Exists reports false for an empty path.
                string targetDir = "";
                try
                {
                    string extractDir = dirhandler.Create();
                    CabHandler cabFile = new CabHandler();
                    // Extraction goes to a temp directory that is removed when the using ends, so
                    // only the two copied files stay behind.
                    cabFile.ExtractInstallerFiles(_packagePath, extractDir);
                    string packageXmlPath = Path.Combine(extractDir, _packageXmlFileName);
                    if (!File.Exists(packageXmlPath))
                    {
                        throw new SoftwareManagerMissingFileException(_packageXmlFileName, _packagePath);
                    }

                    // we are already using the tempdirhandler, so use PackageParser instead of PackageValidator
                    PackageParser parser = new PackageParser(Path.Combine(extractDir, _packageXmlFileName));
                    parser.Validate();
                    string primaryFileName = parser.RetrievePrimaryFileFromPackageXml();
                    // For example, a primary file "Setup.exe" yields the subdirectory "Setup"
                    // under the repository root.
                    string locationId = Path.GetFileNameWithoutExtension(primaryFileName);

                    targetDir = Path.Combine(_localRepositoryPath, locationId);
                    Directory.CreateDirectory(targetDir);

                    // Copy-overwrite from temp-dir to final repository
                    CopyFileIgnoreReadOnly(_packagePath, Path.Combine(targetDir, primaryFileName));
                    // The installer itself is stored under the primary file name taken from
                    // package.xml, whatever its own file name was. The extracted package.xml is
                    // copied beside it.
                    CopyFileIgnoreReadOnly(packageXmlPath, Path.Combine(targetDir, _packageXmlFileName));
                    // tempDir.Dispose() called implicitly
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new SoftwareManagerUnauthorizedAccessException(ex.Message);
                }
                catch (System.Security.SecurityException ex)
                {
                    DeleteIfExists(targetDir);
                    throw new SoftwareManagerUnauthorizedAccessException(ex.Message);
                }
                catch (Cab.CabException ex)
                {
                    DeleteIfExists(targetDir);
                    throw new SoftwareManagerInvalidPackageException(ex.Message);
                }
                catch (IOException ex)
                {
                    DeleteIfExists(targetDir);
                    throw new SoftwareManagerInvalidPackageException(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    DeleteIfExists(targetDir);
                    throw new SoftwareManagerInvalidPackageException(ex.Message);
                }
            }
        }

        private static void DeleteIfExists(string targetDir)
        {
            if (Directory.Exists(targetDir))
            {
                // The recursive delete removes the copied installer and package.xml together with
                // the directory.
                Directory.Delete(targetDir, true);
            }
        }

        private void CopyFileIgnoreReadOnly(string sourceFile, string targetFile)
        {
            // Reset ReadOnly attribute for overwritable files. E.g. Build service should be possible to overwrite
            new FileInfo(targetFile).RemoveReadOnly();
            // File.Copy with overwrite fails on a read-only target, which is why the attribute is
            // cleared first. Overwriting lets a repeated import replace the earlier copies.
            System.IO.File.Copy(sourceFile, targetFile, true);
        }
    }
}
