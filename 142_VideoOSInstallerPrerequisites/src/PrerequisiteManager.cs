/*
 * Drives prerequisite handling as a series of phases, each of which replaces the inherited
 * TaskSuite with a new forward sequence and runs it with Start. Most phases then call
 * EnsureResults, and some also throw the suite's LastError when its Result is Error. The phases
 * share one PrerequisiteInfo created in the constructor: the collect and check tasks receive it,
 * the public properties read from it, and InstallPrerequisites turns its PackagesToInstall into
 * install tasks and then empties it. InstallPrerequisites therefore only installs what an earlier
 * phase left in PackagesToInstall. The Begin/End pairs run PrepareInstallation,
 * InstallPrerequisites and Cancel through delegate BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Core;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.PrepareTasks;
using VideoOS.Installer.Sequencer;
using VideoOS.Installer.Sequencer.InstallerObserver;
using VideoOS.Installer.Sequencer.Prerequisite;

namespace VideoOS.Installer.Prerequisites
{
    /// <summary>
    /// This class takes care of extracting, checking and installing prerequisites in a strict order.
    /// </summary>
    public class PrerequisiteManager : TaskSequencer
    {
        /// <summary>
        /// Holds the package list and installer info read by every phase; it is set once, in the
        /// constructor.
        /// </summary>
        private InstallerConfig _installerConfig;

        /// <summary>
        /// Set to true by InstallPrerequisites only when the first failing task reports
        /// NeedsReboot; no code in this class sets it back to false.
        /// </summary>
        private bool _needReboot;

        /// <summary>
        /// Created once per manager and handed to every collect and check task, so results of one
        /// phase are visible to the next.
        /// </summary>
        private PrerequisiteInfo _prerequisiteInfo;

        /// <summary>
        /// Gets PackagesToInstall.
        /// </summary>
        public Dictionary<string, ProductInstallInfo> PackagesToInstall
        {
            get
            {
                // After a successful InstallPrerequisites this returns a new, empty dictionary
                // rather than the one returned earlier.
                return _prerequisiteInfo.PackagesToInstall;
            }
        }

        /// <summary>
        /// Gets PackagesCannotInstall.
        /// </summary>
        public Dictionary<string, string> PackagesCannotInstall
        {
            get
            {
                return _prerequisiteInfo.PackagesCannotInstall;
            }
        }

        /// <summary>
        /// Gets NotInstalledPrerequisites.
        /// </summary>
        public List<string> NotInstalledPrerequisites
        {
            get
            {
                return _prerequisiteInfo.NotInstalledPrerequisites;
            }
        }

        /// <summary>
        /// Gets WinTargetDir.
        /// </summary>
        public string WinTargetDir
        {
            get
            {
                return _winTargetDir;
            }
        }

        /// <summary>
        /// Root folder for the extraction and install tasks. PrepareInstallation also looks here
        /// for files that are already extracted.
        /// </summary>
        private string _winTargetDir;
        /// <summary>
        /// Passed to every check task; this class does not call it itself.
        /// </summary>
        private IClMsiHandler _clMsiHandler;

        /// <summary>
        /// Gets or sets PackageParameters.
        /// </summary>
        public Dictionary<string, List<IPackageParameter>> PackageParameters { get; set; }

        /// <summary>
        /// Gets NeedReboot.
        /// </summary>
        public bool NeedReboot
        {
            get
            {
                return _needReboot;
            }
        }

        /// <summary>
        /// Constructor of Prerequisite manager.
        /// </summary>
        /// <param name="handler">Handler to handle creation of cl com object.</param>
        /// <param name="installerConfig">The corresponding installer config.</param>
        /// <param name="parameters">List of command line parameters.</param>
        /// <param name="winTargetDir">Target directory for installation.</param> 
        public PrerequisiteManager(IClMsiHandler handler, InstallerConfig installerConfig, Dictionary<string, List<IPackageParameter>> parameters, string winTargetDir)
        {
            _installerConfig = installerConfig;
            _prerequisiteInfo = new PrerequisiteInfo();
            PackageParameters = parameters;
            _winTargetDir = winTargetDir;
            _clMsiHandler = handler;
            // Keeps this assembly's resource culture in step with the shared CultureManager.
            CultureManager.Instance.CultureChanged += Instance_CultureChanged;
        }

        /// <summary>
        /// Prepare the installation.
        /// </summary>
        public void PrepareInstallation()
        {
            try
            {
                /// Collects prerequisites that are required to be installed and determines if it is possible that required prerequisies are already installed.
                InstallerTaskSuiteObserver observer = new InstallerTaskSuiteObserver(this);

                // Replacing TaskSuite means tasks and results from an earlier phase are not rerun
                // or reported.
                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                TaskSuite.ClearAllTasks();

                // Keyed by the product file to extract from, so packages sharing one file get a
                // single extraction task. Example: if packages A and B both name x.msi first in
                // SecondaryFiles, one helper holds the primary files and prerequisite paths of
                // both and carries A's display name.
                Dictionary<string, ExtractMsiHelper> msiToUnpack = new Dictionary<string, ExtractMsiHelper>();
                foreach (InstallerPackageType packageJob in _installerConfig.InstallerPackages)
                {
                    var data = packageJob.ProductManifest.PackageData;
                    // Only the first primary file is tested. If it already exists under
                    // WinTargetDir, the whole package is skipped, including its prerequisites.
                    if (data.PrimaryFile != null && data.PrimaryFile.Length > 0)
                    {
                        var file = Path.Combine(WinTargetDir, data.PrimaryFile.First());
                        if (File.Exists(file))
                        {
                            // Already extracted
                            continue;
                        }
                    }

                    if (!packageJob.ProductManifest.MainPackage)
                    {
                        // We never need to extract the main package, as that has already been installed at this point.
                        if (data.SecondaryFiles != null && data.SecondaryFiles.Length > 0)
                        {
                            // files needs to be extracted
                            var fileToExtract = data.SecondaryFiles[0][0];
                            ExtractMsiHelper helper;
                            if (!msiToUnpack.TryGetValue(fileToExtract, out helper))
                            {
                                helper = new ExtractMsiHelper(fileToExtract, data.DisplayName);
                                msiToUnpack.Add(fileToExtract, helper);
                            }

                            if (data.PrimaryFile != null)
                            {
                                foreach (var file in data.PrimaryFile)
                                {
                                    helper.FilesToExtract.Add(file);
                                }
                            }

                            // All prerequisities in the package must be extracted
                            if (data.Prerequisites != null)
                            {
                                foreach (PackageCollectionType prerequisite in data.Prerequisites)
                                {
                                    if (prerequisite.ProductInfo.ProductManifest != null)
                                    {
                                        // Each prerequisite is extracted to its installation
                                        // folder combined with its manifest filename; entries
                                        // without a manifest are skipped.
                                        var file = Path.Combine(prerequisite.ProductInfo.InstallationFolder, prerequisite.ProductInfo.ProductManifest.Filename);
                                        helper.FilesToExtract.Add(file);
                                    }
                                }
                            }
                        }
                    }
                }

                // Extraction tasks are queued ahead of the collect and check tasks in the forward
                // suite.
                foreach (var value in msiToUnpack.Values)
                {
                    TaskSuite.AddTask(value.GetInstallerTask(WinTargetDir));
                }

                // Collect is queued before check, and both receive the same _prerequisiteInfo,
                // which carries the collected entries over to the check.
                TaskSuite.AddTask(new CollectPrerequisitesTask(WinTargetDir, PackageParameters, _installerConfig, _prerequisiteInfo));
                TaskSuite.AddTask(new CheckPrerequisistesTask(_clMsiHandler, _installerConfig, _prerequisiteInfo));

                TaskSuite.AttachObserver(observer);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged.
                throw;
            }

            try
            {
                TaskSuite.Start();

                EnsureResults();

                // Turns an Error result into an exception, which the outer catch logs and rethrows
                // to the caller.
                if (TaskSuite.Result == TaskResult.Error)
                {
                    throw TaskSuite.LastError;
                }
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// Unpack file from manifest.
        /// </summary>
        /// <param name="targetDir">Working directory.</param>
        /// <param name="filesToExtract">List with names of files to extract</param>        
        public void Unpack(string targetDir, List<string> filesToExtract)
        {
            try
            {
                InstallerTaskSuiteObserver observer = new InstallerTaskSuiteObserver(this);

                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                TaskSuite.ClearAllTasks();

                // Files are written to targetDir plus the InstallationFolder setting formatted
                // with this installer's ID, not to WinTargetDir.
                TaskSuite.AddTask(new UnpackFilesTask(Path.Combine(targetDir, string.Format(VideoOS.Installer.Common.Properties.Settings.Default.InstallationFolder, _installerConfig.InstallerInfo.ID)), filesToExtract));

                TaskSuite.AttachObserver(observer);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw;
            }

            try
            {
                TaskSuite.Start();

                // Unlike PrepareInstallation, this phase does not check the suite's Result
                // afterwards.
                EnsureResults();
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// Start of preparing the installation of prerequirements.
        /// </summary>
        /// <returns>True is packages needed</returns>
        public bool PrepareInstallationPrerequisites()
        {
            try
            {
                // No observer is attached and EnsureResults is not called, so this suite reports
                // no progress through InstallerTaskSuiteObserver.
                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                
                // This overload of the collect task receives WinTargetDir and PackageParameters,
                // unlike the overload used in CheckInstallerPrerequisites.
                TaskSuite.AddTask(new CollectInstallerPrerequisitesTask(WinTargetDir, PackageParameters, _installerConfig, _prerequisiteInfo));
                TaskSuite.AddTask(new CheckInstallerPrerequisitesTask(_clMsiHandler, _installerConfig, _prerequisiteInfo));
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw;
            }

            try
            {
                TaskSuite.Start();
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }

            // True when the check phase left at least one package in PackagesToInstall.
            return _prerequisiteInfo.PackagesToInstall.Count != 0;
        }

        /// <summary>
        /// Tasks are queued in the dictionary's enumeration order, and null entries are skipped.
        /// </summary>
        private void CreateTasksForPrerequisites(int webSitePort)
        {
            if (_prerequisiteInfo.PackagesToInstall != null)
            {
                foreach (var productInstallInfo in _prerequisiteInfo.PackagesToInstall)
                {
                    ProductInstallInfo installInfo = productInstallInfo.Value;
                    if (null != installInfo)
                    {
                        LogManager.Write(string.Format("Prerequisite '{0}' was added.", installInfo.DisplayName));                                                                        
                            
                        // The product code iis is matched regardless of case and gets the task
                        // that also takes the website port; every other code gets the generic
                        // installer task.
                        if (installInfo.ProductCode.ToLower() == "iis")
                        {
                            TaskSuite.AddTask(new IisPrerequisiteInstallerTask(WinTargetDir, productInstallInfo.Value, webSitePort));                            
                        }
                        else
                        {
                            TaskSuite.AddTask(new PrerequisiteInstallerTask(WinTargetDir, productInstallInfo.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Start installing prerequisites.
        /// </summary>
        public void InstallPrerequisites(int websitePort)
        {
            InstallerTaskSuiteObserver observer = new InstallerTaskSuiteObserver(this);

            try
            {
                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                
                // Adds one task for each non-null entry in PackagesToInstall; when there are none,
                // the suite runs empty.
                CreateTasksForPrerequisites(websitePort);

                TaskSuite.AttachObserver(observer);
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw;
            }

            try
            {
                LogManager.Write(@"Start installing prerequisites...");
                TaskSuite.Start();

                EnsureResults();
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }

            // Only the first task with an error is examined. Its NeedsReboot decides _needReboot
            // and its error is thrown, so later failing tasks are not reported. The cast throws
            // InvalidCastException for a task that is not an InstallerTask.
            foreach (Task task in TaskSuite.Tasks)
            {
                if (task.LastError != null)
                {
                    if (((InstallerTask)task).NeedsReboot)
                    {
                        _needReboot = true;
                    }

                    throw task.LastError;
                }
            }

            // Reached only when no task failed, so after a failed run the list stays in place for
            // a repeat call.
            _prerequisiteInfo.PackagesToInstall = new Dictionary<string, ProductInstallInfo>();
        }
       
        /// <summary>
        /// Prepare for modification of installation.
        /// This is the same as CheckPrerequisites, but uses the list of the packages to install to find the
        /// matching prerequisites.
        /// </summary>
        public void PrepareModifyInstallation(List<string> packagesToInstall)
        {
            try
            {
                InstallerTaskSuiteObserver observer = new InstallerTaskSuiteObserver(this);
                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                TaskSuite.ClearAllTasks();

                // Works like PrepareInstallation but without extraction, and the collect task is
                // limited to the packages named in packagesToInstall.
                TaskSuite.AddTask(new CollectPrerequisitesTask(WinTargetDir, _installerConfig, packagesToInstall, PackageParameters, _prerequisiteInfo));
                TaskSuite.AddTask(new CheckPrerequisistesTask(_clMsiHandler, _installerConfig, _prerequisiteInfo));

                TaskSuite.AttachObserver(observer);
            }
            catch (Exception ex)
            {
                LogManager.Write("Unpacking... " + ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
                throw;
            }

            try
            {
                TaskSuite.Start();

                EnsureResults();

                if (TaskSuite.Result == TaskResult.Error)
                {
                    throw TaskSuite.LastError;
                }
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public void Cancel()
        {
            throw new NotImplementedException();
        }

        public IAsyncResult BeginPrepareInstallation(AsyncCallback callback, object asyncState)
        {
            // The delegate itself is passed as AsyncState, so EndPrepareInstallation can cast it
            // back and call EndInvoke, which rethrows any exception raised on the worker thread.
            BeginPrepareInstallationDelegate del = new BeginPrepareInstallationDelegate(PrepareInstallation);
            IAsyncResult res = del.BeginInvoke(callback, del);
            return res;
        }

        public IAsyncResult BeginPrerequisiteInstallation(AsyncCallback callback, object asyncState, int websitePort)
        {
            BeginInstallPrereqDelegate del = new BeginInstallPrereqDelegate(InstallPrerequisites);
            // Runs InstallPrerequisites with websitePort on a worker thread and uses the same
            // AsyncState convention.
            IAsyncResult res = del.BeginInvoke(websitePort, callback, del);
            return res;
        }

        /// <summary>
        /// Needs the IAsyncResult returned by BeginPrerequisiteInstallation; a result from another
        /// Begin method fails the cast.
        /// </summary>
        public void EndPrerequisiteInstallation(IAsyncResult asyncResult)
        {
            ((BeginInstallPrereqDelegate)asyncResult.AsyncState).EndInvoke(asyncResult);
        }

        /// <summary>
        /// Needs the IAsyncResult returned by BeginPrepareInstallation, whose AsyncState is the
        /// matching delegate.
        /// </summary>
        public void EndPrepareInstallation(IAsyncResult asyncResult)
        {
            ((BeginPrepareInstallationDelegate)asyncResult.AsyncState).EndInvoke(asyncResult);
        }

        public IAsyncResult BeginCancel(AsyncCallback callback, object asyncState)
        {
            BeginCancelDelegate del = new BeginCancelDelegate(Cancel);
            IAsyncResult res = del.BeginInvoke(callback, del);
            return res;
        }

        public void EndCancel(IAsyncResult asyncResult)
        {
            ((BeginCancelDelegate)asyncResult.AsyncState).EndInvoke(asyncResult);
        }

        private void Instance_CultureChanged(object sender, CultureChangedEventArgs e)
        {
             // Switches the culture used by this assembly's generated resource lookups.
             Properties.Resources.Culture = e.Culture;
        }

        /// <summary>
        /// Gathers every file to pull from one product file and turns them into a single extraction
        /// task.
        /// </summary>
        class ExtractMsiHelper
        {
            public ExtractMsiHelper(string productFileName, string displayName)
            {
                ProductFileName = productFileName;
                DisplayName = displayName;
                FilesToExtract = new List<string>();
            }

            public string ProductFileName { get; }
            public string DisplayName { get; }
            public List<string> FilesToExtract { get;  }

            public InstallerTask GetInstallerTask(string targetDir)
            {
                // ProductFileName is resolved against the folder of the running assembly.
                var currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var productFile = Path.Combine(currentPath, ProductFileName);

                var extractTask = new ExtractProductInstallerFiles(targetDir, DisplayName, productFile, FilesToExtract);
                // Falls back to the legacy extractor when the new one does not support this
                // product file; the legacy task receives ProductFileName as given rather than the
                // resolved path.
                if (extractTask.IsSupportedInstaller)
                    return extractTask;
                else
                    return new ExtractProductInstallerFilesLegacy(targetDir, ProductFileName, FilesToExtract, DisplayName);
            }
        }

        #region InstallerCheck

        /// <summary>
        /// Collects and checks the prerequisites of the installer itself.
        /// </summary>
        public void CheckInstallerPrerequisites()
        {
            try
            {
                InstallerTaskSuiteObserver observer = new InstallerTaskSuiteObserver(this);
                TaskSuite = new TaskSequencerSuite(TaskSeqencerDirection.Forward);
                TaskSuite.ClearAllTasks();

                TaskSuite.AddTask(new CollectInstallerPrerequisitesTask(_installerConfig, _prerequisiteInfo));
                // Follows the same run-and-throw pattern as PrepareInstallation, using the collect
                // and check tasks for the installer's own prerequisites and no extraction.
                TaskSuite.AddTask(new CheckInstallerPrerequisitesTask(_clMsiHandler, _installerConfig, _prerequisiteInfo));

                TaskSuite.AttachObserver(observer);
            }
            catch (Exception ex)
            {
                LogManager.Write("Unpacking... " + ex.TypeAndMessage(), ex.StackTrace, System.Diagnostics.TraceEventType.Error);
                throw;
            }

            try
            {
                TaskSuite.Start();

                EnsureResults();

                if (TaskSuite.Result == TaskResult.Error)
                {
                    throw TaskSuite.LastError;
                }
            }
            catch (Exception exc)
            {
                LogManager.Write(string.Format("Preparation phase failed {0}.", exc.TypeAndMessage()), System.Diagnostics.TraceEventType.Error);
                throw;
            }
        }

        #endregion InstallerCheck

        #region Delegates

        /// <summary>
        /// These signatures match the methods started by the Begin methods, so each End method can
        /// recover its delegate from AsyncState.
        /// </summary>
        private delegate void BeginPrepareInstallationDelegate();

        private delegate void BeginCancelDelegate();

        private delegate void BeginInstallPrereqDelegate(int websitePort);

        #endregion Delegates
    }
}
