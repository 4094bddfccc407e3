/*
 * Turns the installer configuration into a task suite and runs it through the injected
 * ITaskSequencer. Install, Modify, Uninstall and ServerSideRegistration each replace
 * TaskSequencer.TaskSuite with a new InstallerTaskSuite, add prerequisite, uninstall, install or
 * registration tasks in configuration order, and then start it. The result properties read the ID
 * lists that suite collects, so they describe only the latest run. ExecutePostCommands uses those
 * lists to choose package commands and service actions afterwards. Package references and
 * parameters of the current installation are shared by all steps, and some steps change reference
 * conditions in memory that later steps read.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Installer.Common;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.MSI;
using VideoOS.Installer.Sequencer.ErrorHandling;
using VideoOS.Installer.Sequencer.InstallerObserver;
using VideoOS.Installer.Sequencer.Prerequisite;
using VideoOS.Installer.Sequencer.Properties;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// This class is responsible for sequencing MSI packages. 
    /// The format used in the package xml file must be kept in synch with this code.
    /// </summary>
    public sealed class SequenceManager : ISequenceManager
    {
        /// <summary>
        /// Parameterless delegate types that the Begin/End pairs below use to run Install, Cancel,
        /// Uninstall, Modify or Rollback through BeginInvoke. BeginModify and BeginRollback reuse
        /// BeginUninstallDelegate, so EndUninstall and EndModify perform the same cast and can end
        /// any of those three.
        /// </summary>
        private delegate void BeginInstallDelegate();
        private delegate void BeginUninstallDelegate();
        private delegate void BeginCancelDelegate();

        private bool _isDebugMode;

        /// <summary>
        /// Prerequisites supplied by SetPrerequisitesToInstall. Each is keyed by a folder name that
        /// CreateTasksForPrerequisites combines with the installer source directory. Until that
        /// call this is null: no prerequisite tasks are created and GetPrerequisiteCode returns
        /// null.
        /// </summary>
        Dictionary<string, ProductInstallInfo> _prerequisiteToInstall;

        /// <summary>
        /// Padding around the banner text that Install and ServerSideRegistration write to the log.
        /// </summary>
        private const string Dashes = "----------------------------------";

        /// <summary>
        /// Platform of the running process. GetPackagesByPlatform keeps a package only if its
        /// target platform matches this, if either side is ANY, or if the package targets Msi.
        /// </summary>
        private readonly PlatformType _platform;
        /// <summary>
        /// The current installation. Its configuration, source directory, installed-package info
        /// and per-package parameters feed every task built here, and the constructor rejects null.
        /// </summary>
        private readonly InstallationParams _currentInstallation;
        /// <summary>
        /// The previous installation, which may be null. Install reads it only to find packages
        /// that were installed before but are absent from the current configuration. It uninstalls
        /// those with this installation's parameters and source directory.
        /// </summary>
        private readonly InstallationParams _oldInstallation;

        /// <summary>
        /// Port passed only to the IIS prerequisite task. The constructor sets it and
        /// SetPrerequisitesToInstall overwrites it.
        /// </summary>
        private int _websitePort = 0;

        /// <summary>
        /// MSI helper shared by the MSI tasks created here. It is also used directly for version
        /// lookups and related-product searches.
        /// </summary>
        private IClMsiHandler _clMsiHandler;

        /// <summary>
        /// Sequencer whose TaskSuite property each run replaces. The result properties and Cancel
        /// work on whatever suite the latest run left there.
        /// </summary>
        private ITaskSequencer TaskSequencer;

        /// <summary>
        /// Exposes the current installation's parameter lists keyed by package ID. AddInstallTask,
        /// AddUninstallTask, CheckOnParameter and PackParamConstains index this dictionary without
        /// checking the key. A package that reaches those methods without an entry raises
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, List<IPackageParameter>> ISequenceManager.PackageParameters
        {
            get
            {
                return _currentInstallation.PackageParameters;
            }

            set
            {
                _currentInstallation.PackageParameters = value;
            }
        }

        /// <summary>
        /// Return all packages not modified/unknown (result from TaskSuite) that were to be installed.
        /// </summary>
        /// <returns>List of strings containing package ids.</returns>
        public List<string> NotExecutedInstallPackages
        {
            get
            {
                // Returns null before any run has created a suite; otherwise the list follows the
                // suite's task order.
                if (TaskSequencer.TaskSuite != null)
                {
                    // IDs the suite left in an unknown state. Matching is by task ID, so every
                    // task sharing such an ID adds an entry, except MSI uninstall tasks.
                    List<string> skipped = ((InstallerTaskSuite)TaskSequencer.TaskSuite).UnknownStatePackages;
                    
                    List<string> list = new List<string>();
                    foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                    {
                        if (skipped.Contains(task.Id.ToString()))
                        {
                            // Uninstall is treated separatly
                            if (task is MSIUninstallerTask)
                                continue;

                            InstallerTask found = task as InstallerTask;
                            list.Add(found.Id);
                        }
                    }
                    return list;
                }

                return null;
            }
        }

        /// <summary>
        /// Package IDs of install tasks that succeeded in the latest run, or null before any run.
        /// Rollback and ExecutePostCommands rely on this list. MSI and InstallShield uninstall
        /// tasks are both left out.
        /// </summary>
        public List<string> InstalledPackages
        {
            get
            {
                if (TaskSequencer.TaskSuite != null)
                {
                    // IDs of tasks the suite recorded as successful. This list also holds
                    // uninstall task IDs: UninstalledPackages picks those out and this property
                    // skips them.
                    List<string> installed = ((InstallerTaskSuite)TaskSequencer.TaskSuite).InstalledPackages;
                    // return the array list
                    List<string> list = new List<string>();
                    // One entry per matching task. A package that got both a normal install task
                    // and a RunOnlyPlugin task, both carrying its ID, can appear twice.
                    foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                    {
                        if (installed.Contains(task.Id.ToString()))
                        {
                            // Uninstall is treated separatly
                            if (task is MSIUninstallerTask )
                                continue;

                            // Uninstall by Uninstall string, is treated separatly
                            if (task is InstallShieldUninstallTask)
                                continue;

                            InstallerTask found = task as InstallerTask;
                            list.Add(found.Id);
                        }
                    }
                    return list;
                }

                return null;
            }
        }

        /// <summary>
        /// Counterpart of NotExecutedInstallPackages: only MSI uninstall tasks whose IDs the suite
        /// left in an unknown state. Returns null before any run.
        /// </summary>
        public List<string> NotExecutedUninstallPackages
        {
            get
            {
                if (TaskSequencer.TaskSuite != null)
                {
                    List<string> skipped = ((InstallerTaskSuite)TaskSequencer.TaskSuite).UnknownStatePackages;
                    
                    List<string> list = new List<string>();
                    foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                    {
                        if (skipped.Contains(task.Id.ToString()))
                        {
                            if (task is MSIUninstallerTask)
                            {
                                InstallerTask found = task as InstallerTask;
                                list.Add(found.Id);
                            }
                        }
                    }
                    return list;
                }

                return null;
            }
        }

        /// <summary>
        /// Package IDs of MSI uninstall tasks that the suite recorded as successful, read from the
        /// same list as InstalledPackages. InstallShield uninstall tasks appear in neither list.
        /// Returns null before any run.
        /// </summary>
        public List<string> UninstalledPackages
        {
            get
            {
                if (TaskSequencer.TaskSuite != null)
                {
                    List<string> installed = ((InstallerTaskSuite)TaskSequencer.TaskSuite).InstalledPackages;
                    // return the array list
                    List<string> list = new List<string>();
                    foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                    {
                        if (installed.Contains(task.Id.ToString()))
                        {
                            if (task is MSIUninstallerTask)
                            {
                                InstallerTask found = task as InstallerTask;
                                list.Add(found.Id);
                            }
                        }
                    }
                    return list;
                }

                return null;
            }
        }

        /// <summary>
        /// Reads the reboot flag of the current suite. The cast relies on the suite being an
        /// InstallerTaskSuite, which every run here creates.
        /// </summary>
        public bool NeedReboot
        {
            get { return ((InstallerTaskSuite)TaskSequencer.TaskSuite).NeedsReboot; }
        }

        /// <summary>
        /// Support for package to uninstall. The id of packages is found in the Xml configuration file.
        /// </summary>
        public List<string> PackagesToUninstall
        {
            get;
            set;
        }

        /// <summary>
        /// Support for packages to install.
        /// </summary>
        public List<string> PackagesToInstall
        {
            get;
            set;
        }

        /// <summary>
        /// Maps each failed install task's package ID to its last error message, using the suite's
        /// failed list. MSI uninstall tasks and the SSREGISTRATION entry are left out, and when
        /// several tasks share an ID the last one's message wins. ExecutePostCommands uses the keys
        /// to pick failure commands.
        /// </summary>
        public Dictionary<string, string> FailedInstallPackages
        {
            get
            {
                List<string> failed = new List<string>();
                Dictionary<string, string> failedToInstall = new Dictionary<string, string>();
                failed = ((InstallerTaskSuite)TaskSequencer.TaskSuite).FailedPackages;
                foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                {
                    if (failed.Contains(task.Id.ToString()))
                    {
                        // Uninstall is treated separatly
                        if (task is MSIUninstallerTask)
                            continue;
                       
                        InstallerTask found = task as InstallerTask;
                        if (found.Id != "SSREGISTRATION")
                            failedToInstall[found.Id] = task.LastError.Message;
                    }
                }
                return failedToInstall;
            }
        }

        /// <summary>
        /// Unlike the install-side properties, this ignores the suite's ID lists. It asks each MSI
        /// uninstall task for its own UninstallFailed flag and maps the task's ID to its last error
        /// message.
        /// </summary>
        public Dictionary<string, string> FailedUninstallationPackages
        {
            get
            {
                Dictionary<string, string> failedToInstall = new Dictionary<string, string>();

                List<string> installed = ((InstallerTaskSuite)TaskSequencer.TaskSuite).InstalledPackages;
                foreach (VideoOS.Installer.Core.Task.Task task in TaskSequencer.TaskSuite.Tasks)
                {
                    if (task is MSIUninstallerTask)
                    {
                        MSIUninstallerTask foundTask = (MSIUninstallerTask)task;
                        if (foundTask.UninstallFailed)
                            failedToInstall[foundTask.Id] = task.LastError.Message;
                    }
                }

                return failedToInstall;
            }
        }

        /// <summary>
        /// Reports the installer source directory, the folder that package file names are combined
        /// with throughout this class.
        /// </summary>
        string ISequenceManager.WinTargetDir
        {
            get
            {
                return _currentInstallation.InstallerSourceDir;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="clMsiHandler"></param>
        /// <param name="currentInstallation"></param>
        /// <param name="oldInstallation"></param>
        /// <param name="log">Log used for logging the sequencing package.</param>
        /// <param name="platform">The platform the current process is running as.</param>
        /// <param name="websitePort"></param>
        ///<param name="taskSequencer"></param>
        ///<param name="isDebugMode"></param>
        public SequenceManager(IClMsiHandler clMsiHandler, InstallationParams currentInstallation, InstallationParams oldInstallation,
                               ILogger log, PlatformType platform, int websitePort, ITaskSequencer taskSequencer, bool isDebugMode)
        {
            // oldInstallation may be null. The other reference arguments are checked in turn, and
            // the first null one found throws ArgumentNullException.
            _currentInstallation = currentInstallation ?? throw new ArgumentNullException("currentInstallation");
            _oldInstallation = oldInstallation;

            if (log == null)
                throw new ArgumentNullException("log");

            if (taskSequencer == null)
                throw new ArgumentNullException("taskSequencer");

            if (clMsiHandler == null)
                throw new ArgumentNullException("clMsiHandler");

            TaskSequencer = taskSequencer;
            _isDebugMode = isDebugMode;
            _websitePort = websitePort;

            // CommonSettings.Log is static, so the last constructed SequenceManager decides which
            // logger the MSI layer uses. The same applies to the log calls here that go through
            // CommonSettings.Log.
            VideoOS.Installer.MSI.CommonSettings.Log = log;
            _platform = platform;

            _clMsiHandler = clMsiHandler;

            // MSI logging goes to an msi path under the MSI log folder. Extended logging follows
            // the installer settings, so the current configuration must carry InstallerSettings.
            _clMsiHandler.EnableLog(Path.Combine(LogManager.GetMsiLogPath(), "msi"), _currentInstallation.InstallerConfiguration.InstallerSettings.EnableExtendedMSILogging);

            // The singleton event now references this instance and keeps it reachable. Each
            // culture change updates the resource culture and the MSI layer's culture through
            // CultureChanged.
            CultureManager.Instance.CultureChanged += CultureChanged;
        }

        #region Public methods

        /// <summary>
        /// Call this before Install or Modify if prerequisite tasks should be added. The port given
        /// here replaces the constructor's value.
        /// </summary>
        public void SetPrerequisitesToInstall(Dictionary<string, ProductInstallInfo> doInstall, int websitePort)
        {
            _prerequisiteToInstall = doInstall;
            _websitePort = websitePort;
        }

        /// <summary>
        /// Call this method to start the installation.
        /// </summary>
        /// <returns></returns>
        public void Install()
        {
            InstallerSequencerException installerException = null;

            try
            {
                LogManager.Write("--------------------------------------------------------------------");
                LogManager.Write(string.Format("{0}  {1}  {2}", Dashes, "Installing...", Dashes));

                // Created before the new suite exists and attached only after all tasks are added,
                // so it observes the suite of this run.
                InstallerTaskSuiteObserver taskSuiteObserver = new InstallerTaskSuiteObserver(this.TaskSequencer);

                // Static flag read by the MSI layer. Install sets it to true, while Modify,
                // Uninstall and ServerSideRegistration set it to false.
                VideoOS.Installer.MSI.CommonSettings.IsInstallation = true;
                // Every run starts from a fresh suite, so results from an earlier run disappear
                // from the result properties once this line runs.
                TaskSequencer.TaskSuite = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuite(TaskSeqencerDirection.Forward);
                TaskSequencer.TaskSuite.ClearAllTasks();

                // Only packages suited to this process's platform take part. The loops over
                // configured references below skip IDs that are not in this map.
                Dictionary<string, InstallerPackageType> packagesMapByPlatform = GetPackagesByPlatform(_currentInstallation.InstallerConfiguration.InstallerPackages);

                // Store the ID's to install in the global data store.
                foreach (PackageRefType packageRef in _currentInstallation.InstallerConfiguration.InstallExecuteSequence)
                {
                    if (packagesMapByPlatform.ContainsKey(packageRef.ID))
                    {
                        string key = string.Format("{0}:{1}", "INSTALL", packageRef.ID);
                        string value = packageRef.Condition == ConditionType.NeverInstall ? "no" : "yes";
                        GlobalData.Settings.Add(new PackageParameter(key, value));
                    }
                }

                // May set downgraded references to NeverInstall, which the loops below respect. It
                // throws DowngradeDisallowedException for a downgraded main package. Only
                // InvalidCastException is caught around it, so that exception leaves Install
                // before any task runs and without post commands.
                VerifyVersionsOfPackages(packagesMapByPlatform, _currentInstallation.InstallerSourceDir);

                // Prerequisite tasks are added ahead of any uninstall or install task.
                CreateTasksForPrerequisites(_currentInstallation.InstallerSourceDir);

                // We have a number of existing options for uninstalling a product that are available in the plugins
                // - for instance an exe uninstalling a file or a wmi command, but this doesn't cover all existing
                // uninstall types. The action does allow us to generate a task that uninstalls MSI products.
                foreach (PackageRefType packageRef in this._currentInstallation.InstallerConfiguration.UninstallerInfo.UninstallerSequencer)
                {
                    if (packagesMapByPlatform.ContainsKey(packageRef.ID))
                    {
                        if (packageRef.Condition != ConditionType.NeverInstall && packageRef.Condition != ConditionType.SpecialMaintenance &&
                            packageRef.Condition != ConditionType.ModeFinalizeOnly)
                        {
                            // package installation.
                            InstallerPackageType installerPackage = packagesMapByPlatform[packageRef.ID];

                            CreateUninstallTasks(installerPackage, _currentInstallation.PackageParameters, _currentInstallation.InstallerSourceDir);
                        }
                    }
                }

                // Packages installed by the previous installation but absent from the current
                // configuration. The list is empty when there is no previous installation, so
                // _oldInstallation is dereferenced only inside the loop, where it is known to
                // exist.
                var obsolete = GetObsoletePackagesToUninstall(_currentInstallation.InstallerConfiguration, _oldInstallation?.InstallerConfiguration, _oldInstallation?.InstallInfo);
                //Create uninstall tasks for obsolete packages
                foreach (var installerPackageType in obsolete)
                {
                    CreateUninstallTasks(installerPackageType, _oldInstallation.PackageParameters, _oldInstallation.InstallerSourceDir);
                }

                // Mode flags from global settings. When neither flag is set, every platform-suited
                // reference passes the mode filter below.
                bool isHardwareManufacturerPhase = GlobalData.GetValueAsBoolean("HARDWARE-MANUFACTURER-MODE");
                bool isFinalizePhase = GlobalData.GetValueAsBoolean("FINALIZE-MODE");

                // All packages asking for SS registration share one SSRegistrationTask, whatever
                // their position in the sequence.
                List<InstallerPackageType> installerPackageForSSRegistration = new List<InstallerPackageType>();
                foreach (var package in packagesMapByPlatform)
                {
                    if (package.Value.PostInstallActions != null && package.Value.PostInstallActions.PerformSSRegistration)
                        installerPackageForSSRegistration.Add(package.Value);
                }

                bool ssRegistrationTaskCreated = false;

                // Create all package tasks installation.
                foreach (PackageRefType packageRef in this._currentInstallation.InstallerConfiguration.InstallExecuteSequence)
                {
                    if (packagesMapByPlatform.ContainsKey(packageRef.ID))
                    {
                        // package installation.
                        InstallerPackageType installerPackage = packagesMapByPlatform[packageRef.ID];

                        // find if installer is using plugin for installation
                        bool runPluginInHardwareManufacturerMode = false;
                        // These defaults apply when the package has no adapter plugin: do not run
                        // in hardware-manufacturer mode, do run in finalize mode. So in finalize
                        // mode, a package without a plugin passes the mode filter.
                        bool runPluginInFinalizeMode = true;
                        GetSystemBuilderSettings(installerPackage, ref runPluginInHardwareManufacturerMode, ref runPluginInFinalizeMode);


                        // When in HardwareManufacturing mode we install system builder installer packages that are not installed yet.
                        // Additionally we install packages that support the finalize mode when in that mode,
                        // because the finalize is intended to overwrite the settings from the hardware manufacturer mode.
                        if ((isHardwareManufacturerPhase && runPluginInHardwareManufacturerMode &&
                            !_currentInstallation.InstallInfo.InstalledPackages.Exists(f => f.ID.ToUpperInvariant() == packageRef.ID.ToUpperInvariant())) ||
                            (isFinalizePhase && runPluginInFinalizeMode) || (!isFinalizePhase && !isHardwareManufacturerPhase))
                        {
                            // Inside the mode filter, a reference gets a normal install task
                            // unless it is NeverInstall or SpecialMaintenance. Example: in
                            // hardware-manufacturer mode, a plugin package that runs in that mode
                            // and is not yet in InstallInfo passes. One already listed there,
                            // compared ignoring case, gets no task at all.
                            if ((isFinalizePhase && packageRef.Condition == ConditionType.ModeFinalizeOnly)
                                || (packageRef.Condition != ConditionType.NeverInstall && packageRef.Condition != ConditionType.SpecialMaintenance))
                            {
                                // Packages that also run in the finalize mode are marked to be installed again in that mode.
                                if (isHardwareManufacturerPhase && runPluginInHardwareManufacturerMode && runPluginInFinalizeMode)
                                {
                                    // Changes the in-memory reference to ModeFinalizeOnly. This
                                    // does not stop the task that is added next.
                                    packageRef.Condition = ConditionType.ModeFinalizeOnly;
                                }

                                AddInstallTask(installerPackage, _currentInstallation.InstallerSourceDir);
                            }
                            
                            // Added regardless of the condition test above. A NeverInstall
                            // reference with RunOnlyPlugin still gets a plugin-only task, provided
                            // it passed the mode filter.
                            if (packageRef.RunOnlyPlugin)
                            {
                                AddInstallTask(installerPackage, true, _currentInstallation.InstallerSourceDir);
                            }

                            // The shared registration task is placed at the first reference
                            // flagged for it. With sequence A, B (flagged), C, the tasks are added
                            // as A, registration, C.
                            if (packageRef.SSRegistration)
                            {
                                if ((installerPackageForSSRegistration.Count) > 0 && (!ssRegistrationTaskCreated))
                                {
                                    CreateSSRegistrationTask(installerPackageForSSRegistration);
                                    ssRegistrationTaskCreated = true;
                                }
                            }
                        }
                    }
                }
                // When no passing reference carried the flag, the registration task goes last. In
                // hardware-manufacturer mode it is not created at all.
                if ((installerPackageForSSRegistration.Count > 0) && (!ssRegistrationTaskCreated))
                {
                    if (!isHardwareManufacturerPhase)
                    {
                        CreateSSRegistrationTask(installerPackageForSSRegistration);
                    }
                }
                ((Observable)TaskSequencer.TaskSuite).AttachObserver(taskSuiteObserver);
            }
            catch (InvalidCastException ex)
            {
                // An InvalidCastException while building tasks, such as from the casts to
                // InstallerTaskSuite or Observable, surfaces as this sequencer exception. Other
                // exceptions from task building propagate unchanged.
                LogManager.Write("Package type not supported.", TraceEventType.Error);
                throw new InstallerSequencerException("Package type not supported.", ex);
            }

            installerException = null;
            try
            {
                // Runs the queued tasks. EnsureResults is called here only; Modify and Uninstall
                // do not call it.
                TaskSequencer.TaskSuite.Start();
                TaskSequencer.EnsureResults();

                // Because && binds tighter than ||, this branch is taken in three cases: the suite
                // ended in error with an InvalidOperationException, a reboot is needed, or the
                // last error is an InstallationAdapterException whatever the result.
                if (TaskSequencer.TaskSuite.Result == TaskResult.Error &&
                    TaskSequencer.TaskSuite.LastError is InvalidOperationException ||
                    ((InstallerTaskSuite)TaskSequencer.TaskSuite).NeedsReboot ||
                    TaskSequencer.TaskSuite.LastError is InstallationAdapterException)
                {
                    // Carries over the message and inner exception of the suite's last error.
                    installerException = new InstallerSequencerException(TaskSequencer.TaskSuite.LastError.Message,
                        TaskSequencer.TaskSuite.LastError.InnerException);
                }
                else
                {
                    // Post commands run here only when no such error was found. A non-null return
                    // is the first service action error message, and it becomes the thrown
                    // exception.
                    string errorMessage = ExecutePostCommands();
                    if (errorMessage != null)
                    {
                        installerException = new InstallerSequencerException(errorMessage);
                    }
                }
            }
            catch (InvalidOperationException invalidOp)
            {
                // The catches are ordered from specific to general. An InvalidOperationException
                // keeps its message, an InstallerSequencerException is passed on unchanged when it
                // has a message, and anything else is wrapped with a fixed prefix.
                LogManager.Write("Failed to install package " + invalidOp.TypeAndMessage(), TraceEventType.Critical);

                if (string.IsNullOrEmpty(invalidOp.Message))
                {
                    installerException = new InstallerSequencerException("Failed to install package ");
                }
                else
                {
                    installerException = new InstallerSequencerException(invalidOp.Message);
                }
            }
            catch (InstallerSequencerException ex)
            {
                LogManager.Write("Failed to install package " + ex.TypeAndMessage(), TraceEventType.Error);
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    installerException = ex;
                }
                else
                {
                    installerException = new InstallerSequencerException("Failed to install package ", ex);
                }

            }
            catch (Exception ex)
            {
                LogManager.Write("Failed to install package " + ex.TypeAndMessage(), TraceEventType.Error);
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    installerException = new InstallerSequencerException("Failed to install package " + ex.Message);
                }
                else
                {
                    installerException = new InstallerSequencerException("Failed to install package ", ex);
                }
            }

            // On every failure path post commands run here. A run whose post commands already
            // returned an error message therefore runs them a second time before throwing.
            if (installerException != null)
            {
                ExecutePostCommands();  // in case of errors also execute commands
                throw installerException;
            }
        }

        /// <summary>
        /// Example: the previous installation lists A, B and C, and the current configuration
        /// defines A and C. B is returned if its installed entry allows uninstall and the previous
        /// configuration still defines B. ID comparisons here are exact and case-sensitive.
        /// </summary>
        private IEnumerable<InstallerPackageType> GetObsoletePackagesToUninstall(InstallerConfig installerConfig,
            InstallerConfig oldInstallerConfig, InstallInfo oldInstallInfo)
        {
            //No need to continue if 
            // a) there are no old installer configuration  
            // b) there are no old installed packages
            if (oldInstallerConfig == null || oldInstallInfo?.InstalledPackages == null)
                return new List<InstallerPackageType>();

            var packages = oldInstallInfo.InstalledPackages
                .Where(x => !installerConfig.InstallerPackages.Any(y => x.ID == y.ID))
                .Where(x => x.AllowUnInstall)
                .Select(x => oldInstallerConfig.InstallerPackages.FirstOrDefault(y => x.ID == y.ID))
                .Where(y => y != null);

            // Obsolete packages are filtered by platform too, and duplicate IDs collapse to the
            // last definition.
            return GetPackagesByPlatform(packages).Values;
        }

        /// <summary>
        /// Gets SystemBuilder package settings.
        /// </summary>
        /// <param name="installerPackage"></param>
        /// <param name="runInHardwareManufacturerMode"></param>
        /// <param name="runInFinalizeMode"></param>
        private static void GetSystemBuilderSettings(InstallerPackageType installerPackage,
            ref bool runInHardwareManufacturerMode, ref bool runInFinalizeMode)
        {
            // The ref arguments are overwritten only when the plugin's installation task is an
            // IInstallationAdapter; otherwise the caller's defaults stand.
            if (installerPackage.InstallationTaskPlugin != null)
            {
                if (installerPackage.InstallationTaskPlugin.InstallationTask != null)
                {
                    var installationAdapter = installerPackage.InstallationTaskPlugin.InstallationTask as IInstallationAdapter;
                    if (installationAdapter != null)
                    {
                        runInHardwareManufacturerMode = installationAdapter.RunInHardwareManufacturerMode;
                        runInFinalizeMode = installationAdapter.RunInFinalizeMode;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a dictionary containing all packages (except for x64 packages on x86 platform).
        /// </summary>
        /// <param name="installerPackages"></param>
        public Dictionary<string, InstallerPackageType> GetPackagesByPlatform(IEnumerable<InstallerPackageType> installerPackages)
        {
            // A null sequence yields an empty map. Each package needs a manifest with product
            // info, because its target platform is read unconditionally. Example: when the process
            // platform is ANY, every package is kept.
            Dictionary<string, InstallerPackageType> map = new Dictionary<string, InstallerPackageType>();
            if (installerPackages != null)
            {
                foreach (InstallerPackageType installerPackage in installerPackages)
                {
                    PlatformType currentPackageTargetPlatform = installerPackage.ProductManifest.PackageData.ProductInfo.TargetPlatform.ConvertToPlatform();

                    // Packages targeting ANY or Msi are always taken. A process platform of ANY
                    // takes every package. If IDs repeat, the last one wins.
                    if (currentPackageTargetPlatform == _platform || currentPackageTargetPlatform == PlatformType.ANY || 
                        currentPackageTargetPlatform == PlatformType.Msi || _platform == PlatformType.ANY)
                    {
                        map[installerPackage.ID] = installerPackage;
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// May change condition and remove packages from install list, depending on version compare with already installed version.
        /// </summary>
        /// <param name="packageMap"></param>
        /// <param name="installerSourceDir"></param>
        void VerifyVersionsOfPackages(Dictionary<string, InstallerPackageType> packageMap, string installerSourceDir)
        {
            // IDs that are changed to NeverInstall here; the same change is later applied to the
            // uninstall sequence.
            List<string> downgrades = new List<string>();

            foreach (PackageRefType packageRef in this._currentInstallation.InstallerConfiguration.InstallExecuteSequence)
            {
                if (packageMap.ContainsKey(packageRef.ID))
                {
                    // Only references that would be installed and packages without AllowDowngrade
                    // are checked. Prerequisite packages are not checked.
                    if (packageRef.Condition != ConditionType.SpecialMaintenance && packageRef.Condition != ConditionType.NeverInstall)
                    {
                        if (packageMap[packageRef.ID].PreInstallActions == null ||
                            !packageMap[packageRef.ID].PreInstallActions.AllowDowngrade)
                        {
                            // package installation.
                            if (packageMap[packageRef.ID].PackageType != PackageTypeType.Prerequisite)
                            {
                                // The first primary file is the MSI whose installed version and
                                // new version are compared.
                                string msiPackagePath = Path.Combine(installerSourceDir,
                                                                      packageMap[packageRef.ID].ProductManifest.PackageData
                                                                                               .PrimaryFile[0]);

                                // An empty result means no earlier product was found, and the
                                // package installs normally.
                                string oldVersion = _clMsiHandler.GetPreviousInstalledProductVersion(msiPackagePath);

                                if (!string.IsNullOrEmpty(oldVersion))
                                {
                                    string newVersion = _clMsiHandler.GetProductVersion(msiPackagePath);
                                    if (!string.IsNullOrEmpty(newVersion))
                                    {
                                        string downgradeMessage = null;
                                        // We compare by only major minor, since the build or revision may differ.
                                        // Reason for this choice is that a new release with some important updates, may not have changed major minor,
                                        // and would otherwise be perceived as a downgrade.
                                        try
                                        {
                                            // Example: installed 20.2.4001.568 and new 20.1.100
                                            // reduce to 20.2 and 20.1, which is a downgrade.
                                            // Installed 20.2.9 and new 20.2.1 both reduce to 20.2,
                                            // so the package installs. A string that Version
                                            // cannot parse throws, and the empty catch treats that
                                            // as no downgrade.
                                            Version newMsiProductVersion = new Version(GetMajorMinor(newVersion));
                                            Version oldMsiProductVersion = new Version(GetMajorMinor(oldVersion));


                                            if (newMsiProductVersion < oldMsiProductVersion)
                                            {
                                                // change condition to not install
                                                packageRef.Condition = ConditionType.NeverInstall;
                                                downgrades.Add(packageRef.ID);

                                                string message = string.Format(CultureInfo.InvariantCulture, "Package {0} {1} was not installed because a more recent version({2}) is already installed on the computer.", packageRef.Name, newMsiProductVersion, oldMsiProductVersion);
                                                LogManager.Write(message);
                                                // Only a downgraded main package aborts. Other
                                                // downgraded packages are skipped, with just the log
                                                // line.
                                                if (packageMap[packageRef.ID].ProductManifest.MainPackage)
                                                {
                                                    downgradeMessage = message;
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        if (!string.IsNullOrEmpty(downgradeMessage))
                                        {
                                            // Thrown after the try so the empty catch does not
                                            // swallow it. Throwing also skips the
                                            // uninstall-sequence update below.
                                            throw new DowngradeDisallowedException(downgradeMessage);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Set conditions of packages that depends on downgraded packages
            if (downgrades.Count > 0)
            {
                // Marking the matching uninstall references NeverInstall stops Install from
                // creating uninstall tasks for a package it is not going to replace.
                foreach (PackageRefType packageRef in this._currentInstallation.InstallerConfiguration.UninstallerInfo.UninstallerSequencer)
                {
                    if (downgrades.Contains(packageRef.ID))
                    {
                        packageRef.Condition = ConditionType.NeverInstall;
                    }
                }
            }
        }

        /// <summary>
        /// Reduces an MSI version to major.minor for Version parsing: 20.2.4001.568 gives 20.2 and
        /// 20 gives 20.0. A trailing dot, as in 20., gives 20., which Version rejects in the
        /// caller.
        /// </summary>
        private string GetMajorMinor(string versionMsi)
        {
            string packageVersion = "1.0";

            if (versionMsi.IndexOf(".") != -1)
            {
                string[] segments = versionMsi.Split('.');
                if (segments.Length > 1)
                {
                    // Ensure only major and minor
                    // E.g. msiVersion = '20.2' or '20.2.4001.568'
                    packageVersion = string.Format("{0}.{1}", segments[0],segments[1]);
                }
            }
            else
            {
                // E.g. msiVersion = '20' (we should not guess that Build = 0, because it may be mistake
                packageVersion = string.Format("{0}.0", versionMsi);
            }

            return packageVersion;
        }

        /// <summary>
        /// When executing post commands some of the commands will be executed according to the setup outcome.
        /// Fx. a package that should execute an installutil command may only want to do this when the 
        /// installer package has been installed and not when it has only been uninstalled.
        /// </summary>
        private string ExecutePostCommands()
        {
            // Must run after the suite has finished, because it reads the result lists. Every
            // package in the configuration is checked, not just the platform-suited ones.
            List<string> installed = InstalledPackages;
            List<string> uninstalled = UninstalledPackages;
            Dictionary<string, string> failedts = FailedInstallPackages;
            foreach (InstallerPackageType installerPackage in this._currentInstallation.InstallerConfiguration.InstallerPackages)
            {
                if (installerPackage.PostCommands != null && installerPackage.PostCommands.Commands != null &&
                    installerPackage.PostCommands.Commands.Length > 0)
                {
                    // Commands are chosen by package outcome. Installed runs when the ID is in
                    // InstalledPackages, Uninstalled when the package was uninstalled and not
                    // installed, and InstalledOrUninstalled when its install failed.
                    foreach (CommandType command in installerPackage.PostCommands.Commands)
                    {
                        if (installed.Contains(installerPackage.ID) && command.Condition == CommandCondition.Installed)
                        {
                            CreateProcess(command.Arguments, command.Executable);
                        }
                        if (!installed.Contains(installerPackage.ID) && uninstalled.Contains(installerPackage.ID) &&
                            command.Condition == CommandCondition.Uninstalled)
                        {
                            CreateProcess(command.Arguments, command.Executable);
                        }
                        if (failedts.ContainsKey(installerPackage.ID) && command.Condition == CommandCondition.InstalledOrUninstalled)
                        {
                            CreateProcess(command.Arguments, command.Executable);
                        }
                    }
                }

                if (installerPackage.PostCommands != null && installerPackage.PostCommands.ServiceActionsOn != null &&
                    installerPackage.PostCommands.ServiceActionsOn.Length > 0)
                {
                    // One handler serves all service actions of this package, and its ErrorMessage
                    // is checked after each Perform.
                    ServiceActionHandler sh = new ServiceActionHandler();
                    foreach (ServiceActionOnType sao in installerPackage.PostCommands.ServiceActionsOn)
                    {
                        // Service actions are considered only for packages that installed in this
                        // run.
                        if (installed.Contains(installerPackage.ID))
                        {
                            if (sao.OnParameters == null || CheckOnParameters(sao.OnParameters, installerPackage.ID))
                            {
                                // OnPackage ties an action to another package's outcome.
                                // InstallState Installed needs that package in InstalledPackages,
                                // and Uninstalled needs it absent; otherwise the action is
                                // skipped.
                                if (sao.OnPackage != null)
                                {
                                    if (sao.OnPackage.InstallState == InstallStateType.Installed)
                                    {
                                        if (!installed.Contains(sao.OnPackage.ID))
                                            continue;
                                        LogManager.Write(string.Format("Action for ServiceName '{0}' will be performed because package '{1}' was installed.", sao.ServiceName, sao.OnPackage.Name));
                                    }
                                    else if (sao.OnPackage.InstallState == InstallStateType.Uninstalled)
                                    {
                                        if (installed.Contains(sao.OnPackage.ID))
                                            continue;
                                        LogManager.Write(string.Format("Action for ServiceName '{0}' will be performed because package '{1}' was not installed.", sao.ServiceName, sao.OnPackage.Name));
                                    }
                                }

                                // Only Post actions run here; Immediate ones were attached to MSI
                                // tasks when the tasks were built. The first error message ends
                                // the whole method, and later packages' commands and actions do
                                // not run.
                                if (sao.Condition == CommandCondition.Installed && sao.ExecuteOn == Timing.Post)
                                {
                                    sh.Perform(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, sao.Startuptype);
                                    if (sh.ErrorMessage != null)
                                        return sh.ErrorMessage;
                                }
                                if (!installed.Contains(installerPackage.ID) && uninstalled.Contains(installerPackage.ID) && sao.Condition == CommandCondition.Uninstalled)
                                {
                                    sh.Perform(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, sao.Startuptype);
                                    if (sh.ErrorMessage != null)
                                        return sh.ErrorMessage;
                                }
                                if (failedts.ContainsKey(installerPackage.ID) && sao.Condition == CommandCondition.InstalledOrUninstalled)
                                {
                                    //When packages failes, we try to stop the services - but because sometimes services depends on custom actions, that will never run,
                                    // the service will not start again - and we dont want to fail again
                                    sh.Perform(sao.ServiceName, sao.Action, false, sao.SearchOn, sao.Startuptype);
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Starts the command without a shell or window, and does not wait for it or read its
        /// redirected output. A failure to start is logged and swallowed, so one bad command does
        /// not stop the others.
        /// </summary>
        private void CreateProcess(string args, string exec)
        {
            try
            {
                LogManager.Write(string.Format("Executed command {0} {1}", exec, args));

                ProcessStartInfo psi = new ProcessStartInfo(exec, args);
                psi.RedirectStandardOutput = true;
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                Process p = new Process();
                p.StartInfo = psi;
                p.Start();
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
            }
        }


        /// <summary>
        /// A package can yield up to three tasks here: an MSI uninstall of a related product found
        /// through its file's upgrade code, an InstallShield uninstall, and a related-product
        /// uninstall from PostUninstallActions.UpgradeCode. The first two need
        /// PreInstallActions.Uninstall; the third does not. Example: MsiAndInstallShield, with an
        /// upgrade code whose related product is installed, gives all three.
        /// </summary>
        private void CreateUninstallTasks(InstallerPackageType installerPackage, Dictionary<string, List<IPackageParameter>> packageParameters, string installerSourceDir)
        {
            if (installerPackage.PreInstallActions != null && installerPackage.PreInstallActions.Uninstall)
            {
                if (installerPackage.PreInstallActions.UninstallType == UninstallTypeType.Msi ||
                    installerPackage.PreInstallActions.UninstallType == UninstallTypeType.MsiAndInstallShield)
                {
                    // Null when no related product is installed; then no MSI uninstall task is
                    // added.
                    StringBuilder proCode = CheckIfNeedToUninstall(installerPackage, installerSourceDir);
                    if (proCode != null)
                    {
                        LogManager.Write(string.Format(
                            CultureInfo.InvariantCulture, "Found product code '{0}' for package '{1}' to uninstall ", proCode,
                            installerPackage.Name), TraceEventType.Information);


                        AddUninstallTask(installerPackage, packageParameters, proCode.ToString(), GetRelatedUninstallTaskDisplayName(proCode, installerPackage.ProductManifest.PackageData), installerSourceDir);
                    }
                }

                // Is this the way we are also uninstalling by uninstall string
                if (installerPackage.PreInstallActions.UninstallType == UninstallTypeType.InstallShield ||
                     installerPackage.PreInstallActions.UninstallType == UninstallTypeType.MsiAndInstallShield)
                {
                    // Uses the product code and display name from the manifest, not a code found
                    // on the machine.
                    InstallShieldUninstallTask uninstallTask = new InstallShieldUninstallTask(
                             installerPackage.ProductManifest.PackageData.ProductInfo.ProductCode,
                             installerPackage.ProductManifest.PackageData.ProductInfo.DisplayName.Value,
                             installerPackage.ID, false);

                    TaskSequencer.TaskSuite.AddTask(uninstallTask);


                }

            }
            //Upgrade product, uninstall related
            if (installerPackage.PostUninstallActions != null && installerPackage.PostUninstallActions.UpgradeCode != null)
            {
                AddRelatedProductUninstallTask(installerPackage, packageParameters);
            }
        }

        /// <summary>
        /// Attaches Immediate service actions with Uninstalled or UninstallFailed conditions to an
        /// MSI uninstall task. It also attaches registry reference counts, service registry entries
        /// and PostUninstallActions' pending file renames. It mirrors
        /// AddImmediateInstallPostActions, using the uninstall conditions instead.
        /// </summary>
        public void AddImmediateUnistallActions(MSIUninstallerTask msiTask, InstallerPackageType installerPackage)
        {
            #region ServiceActions
            // Add ServiceActions
            if (installerPackage.PostCommands != null && installerPackage.PostCommands.ServiceActionsOn != null)
            {
                foreach (ServiceActionOnType sao in installerPackage.PostCommands.ServiceActionsOn)
                {
                    // check if the parameter is present
                    bool onParOk = true;
                    if (sao.OnParameters != null)
                        onParOk = CheckOnParameters(sao.OnParameters, installerPackage.ID);

                    if (onParOk)
                    {
                        if (sao.ExecuteOn == Timing.Immediate)
                        {
                            if (sao.Condition == CommandCondition.Uninstalled)
                            {
                                // The fifth argument separates the two conditions: true for the
                                // Uninstalled action, false for UninstallFailed.
                                msiTask.AddServiceAction(new ServiceActionHandler(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, true, sao.Startuptype));
                            }
                            else if (sao.Condition == CommandCondition.UninstallFailed)
                            {
                                msiTask.AddServiceAction(new ServiceActionHandler(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, false, sao.Startuptype));
                            }
                        }
                    }
                }
            }
            #endregion ServiceActions

            #region Registry reference counts
            // Add Registry reference counts
            if (installerPackage.ReferenceCounts != null)
            {
                foreach (RegistryCountType regCount in installerPackage.ReferenceCounts)
                {
                    // Entries with an empty key name or value are ignored.
                    if (!String.IsNullOrEmpty(regCount.KeyName) && !String.IsNullOrEmpty(regCount.Value))
                    {
                        msiTask.AddRegistryCount(regCount.KeyName, regCount.Value, regCount.OnlyRegistryActions);
                    }
                }
            }
            #endregion Registry reference counts
            #region AddRegistryEntries
            if (installerPackage.ProductManifest != null && installerPackage.ProductManifest.PackageData.Install != null && installerPackage.ProductManifest.PackageData.Install.ServiceDefinition != null)
            {
                foreach (ServiceDefinitionType sdt in installerPackage.ProductManifest.PackageData.Install.ServiceDefinition)
                {
                    // Only service definitions whose OnParameter matches the package's parameters,
                    // and which name both a service and a type, get a registry action.
                    if (IsParameterMatching(installerPackage.ID, sdt.OnParameter) &&
                        !String.IsNullOrEmpty(sdt.ServiceName) && !String.IsNullOrEmpty(sdt.ServiceType))
                    {
                        // Registry on uninstall
                        msiTask.AddRegistryAction(VideoOS.Installer.Common.Properties.Settings.Default.InstallersOverviewRegEntry, sdt.ServiceType, sdt.ServiceName, true);
                    }
                }
            }
            #endregion AddRegistryEntries
            #region PendingFileRenameOperations
            if (installerPackage.PostUninstallActions != null)
            {
                // Assigned whenever PostUninstallActions exists, whatever its list holds.
                msiTask.PendingFileNameOperations = installerPackage.PostUninstallActions.PendingFileRenameOperations;
            }
            #endregion PendingFileRenameOperations
        }

        /// <summary>
        /// No OnParameter, or one without a name, matches. Otherwise the package needs a parameter
        /// whose target equals the name ignoring case and, if a value is given, has that value
        /// ignoring case. Example: name MODE with an empty value matches any MODE parameter, while
        /// a package with no parameter entry does not match.
        /// </summary>
        private bool IsParameterMatching(string packageId, ServiceDefinitionTypeOnParameter serviceDefinitionTypeOnParameter)
        {
            if (serviceDefinitionTypeOnParameter == null ||
                string.IsNullOrEmpty(serviceDefinitionTypeOnParameter.Name))
            {
                return true;
            }

            if (_currentInstallation.PackageParameters.ContainsKey(packageId) &&
                _currentInstallation.PackageParameters[packageId].Any(p => p.Target.Equals(serviceDefinitionTypeOnParameter.Name, StringComparison.OrdinalIgnoreCase) &&
                (string.IsNullOrEmpty(serviceDefinitionTypeOnParameter.Value) || p.Value.Equals(serviceDefinitionTypeOnParameter.Value, StringComparison.OrdinalIgnoreCase))))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Build the pre requisites array that is to be installed.
        /// </summary>
        /// <returns>All prequites needed.</returns>
        void CreateTasksForPrerequisites(string installerSourceDir)
        {
            if (_prerequisiteToInstall != null)
            {
                foreach (KeyValuePair<string, ProductInstallInfo> Kv in _prerequisiteToInstall)
                {
                    ProductInstallInfo prereq = Kv.Value;
                    // Null entries are skipped.
                    if (prereq != null)
                    {
                        string targetDir = Kv.Key;
                        VideoOS.Installer.MSI.CommonSettings.Log.LogInformation(string.Format(CultureInfo.InvariantCulture, "Adding prerequisite to be installed '{0}' with product code '{1}'...", prereq.DisplayName, prereq.ProductCode));
                        // A product code of iis, in any letter case, selects the IIS task, which
                        // gets the source directory itself and the website port. Other
                        // prerequisites get the source directory combined with their key.
                        if (prereq.ProductCode.ToLower() == "iis")
                        {   
                            TaskSequencer.TaskSuite.AddTask(new IisPrerequisiteInstallerTask( installerSourceDir, Kv.Value, _websitePort));
                        }
                        else
                        {
                            TaskSequencer.TaskSuite.AddTask(new PrerequisiteInstallerTask(Path.Combine(installerSourceDir, targetDir), prereq));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the product's DisplayName first under the SoftwareKey setting, then under the
        /// WOW6432Node uninstall key. If neither key exists it uses the manifest's display name.
        /// Any exception, for example from a key that lacks a DisplayName value, falls back to
        /// IdentificationName instead.
        /// </summary>
        private string GetRelatedUninstallTaskDisplayName(StringBuilder productCode, VideoOS.Installer.Configuration.Package.PackageType packageData)
        {
            string displayName;
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(Path.Combine(VideoOS.Installer.Common.Properties.Settings.Default.SoftwareKey, productCode.ToString()));
                if (registryKey != null)
                {
                    // Product  has been upgraded at some point. Fetch the display name for the related package.
                    // This tells the user that the package they did install will be uninstalled as part of the upgraded from one product
                    // to the next (since upgrades are just associated to a package id by Windows.)
                    displayName = registryKey.GetValue("DisplayName").ToString();
                    LogManager.Write(string.Format(
                        "Found name '{0}' in registry for prodCode '{1}'", displayName, productCode), TraceEventType.Information);
                }
                else
                {
                    // Always try and look in the new x86 structure
                    registryKey = Registry.LocalMachine.OpenSubKey(Path.Combine("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall", productCode.ToString()));
                    if (registryKey != null)
                    {
                        // Product  has been upgraded at some point. Fetch the display name for the related package.
                        // This tells the user that the package they did install will be uninstalled as part of the upgraded from one product
                        // to the next (since upgrades are just associated to a package id by Windows.)
                        displayName = registryKey.GetValue("DisplayName").ToString();
                        LogManager.Write(string.Format(
                            "Found name '{0}' in registry for prodCode '{1}'", displayName, productCode), TraceEventType.Information);
                    }
                    else
                    {
                        displayName = packageData.ProductInfo.DisplayName.Value;
                        LogManager.Write("Using name from package " + displayName);
                    }
                }
            }
            catch (Exception uii)
            {
                displayName = packageData.IdentificationName;
                LogManager.Write(uii);
            }

            return displayName;
        }

        /// <summary>
        /// Example: manufacturer Maker and display name Recorder give Maker Recorder. A blank
        /// manufacturer gives the display name alone.
        /// </summary>
        private static string BuildDisplayNameFromPackageData(VideoOS.Installer.Configuration.Package.PackageType packageData)
        {
            if (string.IsNullOrWhiteSpace(packageData.ProductInfo.Manufacture))
                return packageData.DisplayName;

            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", packageData.ProductInfo.Manufacture, packageData.DisplayName);
        }

        /// <summary>
        /// Creates an MSIInstallerTask and adds it to the task sequencer.
        /// </summary>
        /// <param name="installerPackage">The package for which a task will be created.</param>
        private void AddInstallTask(InstallerPackageType installerPackage, string installerSourceDir)
        {
            // Normal install task; the overload with the flag also builds the plugin-only tasks.
            AddInstallTask(installerPackage, false, installerSourceDir);
        }

        /// <summary>
        /// Creates an MSIInstallerTask and adds it to the task sequencer.
        /// </summary>
        /// <param name="installerPackage">The package for which a task will be created.</param>
        /// <param name="runOnlyPlugin">Run the plugin that is associated (if any) with the package. Can be used even if the
        /// package itself was already installed.</param>
        private void AddInstallTask(InstallerPackageType installerPackage, bool runOnlyPlugin, string installerSourceDir)
        {

            // A plugin that reports itself installed gets no task at all, including a
            // RunOnlyPlugin one.
            if (installerPackage.InstallationTaskPlugin != null)
            {
                 if (installerPackage.InstallationTaskPlugin.IsInstalled)
                    return;
            }

            VideoOS.Installer.MSI.CommonSettings.Log.LogInformation(string.Format(CultureInfo.InvariantCulture, "Adding package to be installed '{0}' with package id '{1}'...", installerPackage.Name, installerPackage.ID));
            if (installerPackage.InstallationTaskPlugin != null)
            {
                if (installerPackage.InstallationTaskPlugin.InstallationTask != null)
                {
                    IInstallationAdapter installationTask = installerPackage.InstallationTaskPlugin.InstallationTask as IInstallationAdapter;
                    // Throws KeyNotFoundException when the package has no parameter entry.
                    List<IPackageParameter> parameters = _currentInstallation.PackageParameters[installerPackage.ID];

                    installationTask.DisplayName = BuildDisplayNameFromPackageData(installerPackage.ProductManifest.PackageData);

                    // The adapter is used as an InstallerTask, through which its ID, target
                    // directory and plugin flag are set.
                    InstallerTask task = installationTask as InstallerTask;

                    task.Id = installerPackage.ID;
                    task.TargetDir = installerSourceDir;
                    task.RunOnlyPlugin = runOnlyPlugin;
                    // MSI-based plugin tasks also get the product code, file name, MSI handler,
                    // test reboot flag and immediate actions. runOnlyPlugin takes effect only on
                    // this plugin path.
                    if (typeof(MSIInstallerTask).IsAssignableFrom(installationTask.GetType()))
                    {
                        MSIInstallerTask msiTask = installationTask as MSIInstallerTask;
                        msiTask.ProductCode = installerPackage.ProductManifest.PackageData.ProductInfo.ProductCode;
                        msiTask.Id = installerPackage.ID;
                        msiTask.FileName = installerPackage.ProductManifest.PackageData.PrimaryFile[0];
                        msiTask.RunOnlyPlugin = runOnlyPlugin;
                        msiTask.ClMsiHandler = _clMsiHandler;
                        AddRebootActionForTest(msiTask, installerPackage);
                        AddImmediateInstallPostActions(msiTask, installerPackage);
                    }

                    // The adapter receives the full package path and the parameters before the
                    // task is queued.
                    installationTask.Install(Path.Combine(installerSourceDir, installerPackage.ProductManifest.PackageData.PrimaryFile[0]), parameters);

                    TaskSequencer.TaskSuite.AddTask(task);
                    return;
                }
            }

            // Without an adapter plugin, only Ms_Build manifests become plain MSI install tasks.
            // Any other format is only logged and gets no task.
            if (installerPackage.ProductManifest.Format == FormatType.Ms_Build)
            {
                // Parameters come from the current installation and must exist for this ID.
                var msiTask = new MSIInstallerTask(_clMsiHandler, installerSourceDir, _currentInstallation.PackageParameters[installerPackage.ID]);
                msiTask.ProductCode = installerPackage.ProductManifest.PackageData.ProductInfo.ProductCode;
                msiTask.DisplayName = BuildDisplayNameFromPackageData(installerPackage.ProductManifest.PackageData);

                msiTask.Id = installerPackage.ID;
                msiTask.FileName = installerPackage.ProductManifest.PackageData.PrimaryFile[0];
                msiTask.ClMsiHandler = _clMsiHandler;
                AddRebootActionForTest(msiTask, installerPackage);
                AddImmediateInstallPostActions(msiTask, installerPackage);
                TaskSequencer.TaskSuite.AddTask(msiTask);
                return;
            }

            VideoOS.Installer.MSI.CommonSettings.Log.LogInformation(string.Format(CultureInfo.InvariantCulture, VideoOS.Installer.Sequencer.Properties.Resources.Sequencer_UnknownFormat, installerPackage.Name));
        }

        /// <summary>
        /// Test hook: when the REBOOTONPACKAGEID setting names this package, ignoring case, the
        /// task asks for a reboot after install.
        /// </summary>
        private static void AddRebootActionForTest(MSIInstallerTask msiTask, InstallerPackageType installerPackage)
        {
            string rebootOnId;
            if (GlobalData.TryGetValue("REBOOTONPACKAGEID", out rebootOnId))
            {
                if (!string.IsNullOrEmpty(rebootOnId))
                {
                    if (rebootOnId.ToUpperInvariant() == installerPackage.ID.ToUpperInvariant())
                        msiTask.RebootAfterInstall = true;
                }

            }

        }

        /// <summary>
        /// Install-side counterpart of AddImmediateUnistallActions. It attaches Immediate service
        /// actions with Installed or InstallFailed conditions, reference counts, service registry
        /// entries and PostInstallActions' pending file renames to the task.
        /// </summary>
        private void AddImmediateInstallPostActions(MSIInstallerTask msiTask, InstallerPackageType installerPackage)
        {
            #region ServiceActions
            // Add ServiceActions
            if (installerPackage.PostCommands != null && installerPackage.PostCommands.ServiceActionsOn != null)
            {
                foreach (ServiceActionOnType sao in installerPackage.PostCommands.ServiceActionsOn)
                {
                    // check if the parameter is present
                    bool onParOk = true;
                    if (sao.OnParameters != null)
                        onParOk = CheckOnParameters(sao.OnParameters, installerPackage.ID);

                    if (onParOk)
                    {
                        if (sao.ExecuteOn == Timing.Immediate)
                        {
                            if (sao.Condition == CommandCondition.Installed)
                            {
                                msiTask.AddServiceAction(new ServiceActionHandler(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, true, sao.Startuptype));
                            }
                            else if (sao.Condition == CommandCondition.InstallFailed)
                            {
                                msiTask.AddServiceAction(new ServiceActionHandler(sao.ServiceName, sao.Action, sao.SetErrorMessage, sao.SearchOn, false,sao.Startuptype));
                            }
                        }
                    }
                }
            }
            #endregion ServiceActions

            #region Registry reference counts
            // Add Registry reference counts
            if (installerPackage.ReferenceCounts != null)
            {
                foreach (RegistryCountType regCount in installerPackage.ReferenceCounts)
                {
                    if (!String.IsNullOrEmpty(regCount.KeyName) && !String.IsNullOrEmpty(regCount.Value))
                    {
                        msiTask.AddRegistryCount(regCount.KeyName, regCount.Value, regCount.OnlyRegistryActions);
                    }
                }
            }
            #endregion RegistryCounts
            #region AddRegistryEntries
            if (installerPackage.ProductManifest != null && installerPackage.ProductManifest.PackageData.Install != null && installerPackage.ProductManifest.PackageData.Install.ServiceDefinition != null)
            {
                foreach (ServiceDefinitionType sdt in installerPackage.ProductManifest.PackageData.Install.ServiceDefinition)
                {
                    if (IsParameterMatching(installerPackage.ID, sdt.OnParameter) &&
                        !String.IsNullOrEmpty(sdt.ServiceName) && !String.IsNullOrEmpty(sdt.ServiceType))
                    {
                        // Registry on uninstall
                        msiTask.AddRegistryAction(VideoOS.Installer.Common.Properties.Settings.Default.InstallersOverviewRegEntry, sdt.ServiceType, sdt.ServiceName, true);
                    }
                }
            }
            #endregion AddRegistryEntries
            #region PendingFileRenameOperations
            if (installerPackage.PostInstallActions != null)
            {
                msiTask.PendingFileNameOperations = installerPackage.PostInstallActions.PendingFileRenameOperations;
            }
            #endregion PendingFileRenameOperations
        }

        /// <summary>
        /// An empty list passes, because All is true when there are no elements.
        /// </summary>
        private bool CheckOnParameters(IEnumerable<ServiceActionOnTypeOnParameter> serviceActionOnTypeOnParameter, string id)
        {
            // All package parameters defined without values should exist.
            // All package parameters defined with values should exist and have equal values.
            return serviceActionOnTypeOnParameter.All(p => CheckOnParameter(p, id));
        }

        /// <summary>
        /// Only a rule with a name and a non-null value is tested; any other rule passes. The first
        /// parameter whose target equals the name ignoring case decides, by comparing values
        /// ignoring case. If there is no such parameter, the rule passes only for an empty value.
        /// Example: PORT=80 passes against parameter PORT 80, fails against PORT 81, and PORT=
        /// passes with no PORT parameter.
        /// </summary>
        private bool CheckOnParameter(ServiceActionOnTypeOnParameter serviceActionOnTypeOnParameter, string id)
        {
            if (!String.IsNullOrEmpty(serviceActionOnTypeOnParameter.Name) && serviceActionOnTypeOnParameter.Value != null)
            {
                foreach (IPackageParameter par in _currentInstallation.PackageParameters[id])
                {
                    if (String.Equals(par.Target, serviceActionOnTypeOnParameter.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return String.Equals(par.Value, serviceActionOnTypeOnParameter.Value, StringComparison.OrdinalIgnoreCase);
                    }
                }

                // Is there an empty entry to check against?
                return String.IsNullOrEmpty(serviceActionOnTypeOnParameter.Value);
            }
            return true;
        }

        /// <summary>
        /// Creates an SSRegistrationTask and adds it to the task sequencer.
        /// </summary>
        /// <param name="installerPackages">The packages for which the task will be created.</param>
        private void CreateSSRegistrationTask(List<InstallerPackageType> installerPackages)
        {

            // One task registers every collected package.
            SSRegistrationTask ssrTask = new SSRegistrationTask(_clMsiHandler, installerPackages);         
            TaskSequencer.TaskSuite.AddTask(ssrTask);
        }

        /// <summary>
        /// Runs a suite holding one registration task, for the first main package in the
        /// configuration, with the given executable location and parent process name. With no main
        /// package the suite is empty. An error result throws the suite's last error.
        /// </summary>
        public void ServerSideRegistration(string exeLocation, string parentProcessName)
        {
            LogManager.Write("--------------------------------------------------------------------");
            LogManager.Write(string.Format("{0}  {1}  {2}", Dashes, "Registering products...", Dashes));

            new InstallerTaskSuiteObserver(this.TaskSequencer);
            VideoOS.Installer.MSI.CommonSettings.IsInstallation = false;
            TaskSequencer.TaskSuite = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuite(TaskSeqencerDirection.Forward);
            TaskSequencer.TaskSuite.ClearAllTasks();

            foreach (InstallerPackageType package in this._currentInstallation.InstallerConfiguration.InstallerPackages)
            {
                // Only the first main package is used; the loop stops there.
                if (package.ProductManifest.MainPackage)
                {
                    // The main package has the SSRegistration factory that is used by all other (non-running) applications
                    SSRegistrationTask task = new SSRegistrationTask(_clMsiHandler, new List<InstallerPackageType>() { package }, exeLocation, parentProcessName, true);
                    TaskSequencer.TaskSuite.AddTask(task);
                    break;
                }
            }
            try
            {
                TaskSequencer.TaskSuite.Start();
                if (TaskSequencer.TaskSuite.Result == TaskResult.Error)
                {
                    throw TaskSequencer.TaskSuite.LastError;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the product and upgrade codes from the package file into 1024-character buffers.
        /// It returns the first related product installed for that upgrade code, index 0 of the
        /// enumeration, or null when there is none.
        /// </summary>
        private StringBuilder CheckIfNeedToUninstall(InstallerPackageType installerPackage, string targetDir)
        {
            const int BufferSize = 1024;
            StringBuilder upgradeCode = new StringBuilder(BufferSize);
            StringBuilder productCode = new StringBuilder(BufferSize);

            string msiPackagePath = Path.Combine(targetDir, installerPackage.ProductManifest.PackageData.PrimaryFile[0]);
            _clMsiHandler.FindProductAndUpgradeCode(msiPackagePath, productCode, BufferSize, upgradeCode, BufferSize);

            StringBuilder pCode = _clMsiHandler.EnumRelatedProducts(upgradeCode, 0);
            return pCode;
        }
        #endregion Public methods

        /// <summary>
        /// Call this method to perform a modify installation (change no., add or remove components). If the given product
        /// has not been installed an exception will be thrown.
        /// </summary>
        public void Modify()
        {
            try
            {
                VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuiteObserver taskSuiteObserver = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuiteObserver(this.TaskSequencer);
                VideoOS.Installer.MSI.CommonSettings.IsInstallation = false;
                TaskSequencer.TaskSuite = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuite(TaskSeqencerDirection.Forward);
                TaskSequencer.TaskSuite.ClearAllTasks();
                VideoOS.Installer.MSI.CommonSettings.Log.LogInformation("Uninstalling package...");

                // Unlike Install, the map holds every configured package without platform
                // filtering, and repeated IDs keep the last definition.
                Dictionary<string, InstallerPackageType> packageMap = new Dictionary<string, InstallerPackageType>();
                foreach (InstallerPackageType installerPackage in this._currentInstallation.InstallerConfiguration.InstallerPackages)
                {
                    packageMap[installerPackage.ID] = installerPackage;
                }

                // Must run before the uninstall loop, because it can clear AllowUnInstall on
                // references that loop tests.
                ByPassPackages(packageMap);

                CreateTasksForPrerequisites(_currentInstallation.InstallerSourceDir);

                if (this.PackagesToUninstall != null && this.PackagesToUninstall.Count > 0)
                {
                    //We have a number of existing options for uninstalling a product that are available in the plugins
                    //- for instance an exe uninstalling a file or a wmi command, but this doesn't cover all existing
                    //uninstall types. The action does allow us to generate a task that uninstalls MSI products.
                    foreach (var packageRef in this._currentInstallation.InstallerConfiguration.UninstallerInfo.UninstallerSequencer)
                    {

                        // A package is uninstalled only when the caller listed it, the
                        // configuration defines it, and its reference still allows uninstall after
                        // bypassing.
                        if (this.PackagesToUninstall.Contains(packageRef.ID) &&
                            packageMap.ContainsKey(packageRef.ID) && packageRef.AllowUnInstall)
                        {
                            InstallerPackageType installerPackage = packageMap[packageRef.ID];
                            if (installerPackage != null)
                            {
                                VideoOS.Installer.Logging.LogManager.Write(String.Format("Adding package to be uninstalled '{0}' with package id '{1}'...", installerPackage.Name, installerPackage.ID));
                                CreateUninstallTasks(installerPackage, _currentInstallation.PackageParameters, _currentInstallation.InstallerSourceDir);
                            }
                        }
                    }
                }
                
                if (this.PackagesToInstall != null && this.PackagesToInstall.Count > 0)
                {
                    foreach (PackageRefType packageRef in this._currentInstallation.InstallerConfiguration.InstallExecuteSequence)
                    {
                        // Reference conditions are not consulted here. Each listed package first
                        // gets its uninstall tasks and is then installed again.
                        if (packageMap.ContainsKey(packageRef.ID) && this.PackagesToInstall.Contains(packageRef.ID))
                        {
                            // package installation.
                            InstallerPackageType installerPackage = packageMap[packageRef.ID];
                            VideoOS.Installer.Logging.LogManager.Write(string.Format("Adding package to be uninstalled '{0}' with package id '{1}'...", installerPackage.Name, installerPackage.ID));
                            CreateUninstallTasks(installerPackage, _currentInstallation.PackageParameters, _currentInstallation.InstallerSourceDir);

                            if (installerPackage != null)
                            {
                                VideoOS.Installer.Logging.LogManager.Write(string.Format("Adding package to be installed '{0}' with package id '{1}'...", installerPackage.Name, installerPackage.ID));
                                AddInstallTask(installerPackage, this._currentInstallation.InstallerSourceDir);
                            }
                        }
                    }
                }

                ((Observable)TaskSequencer.TaskSuite).AttachObserver(taskSuiteObserver);
            }
            catch (InvalidCastException ex)
            {
                LogManager.Write("Package type not supported.", TraceEventType.Error);
                throw new InstallerSequencerException("Package type not supported.", ex);
            }
            
            try
            {
                TaskSequencer.TaskSuite.Start();
                // Any error result, whatever its type, is thrown and then wrapped with a prefix
                // below. Modify runs no post commands.
                if (TaskSequencer.TaskSuite.Result == TaskResult.Error)
                {
                    throw TaskSequencer.TaskSuite.LastError;
                }
            }
            catch (Exception ex)
            {
                VideoOS.Installer.Logging.LogManager.Write("Failed to install package " + ex.TypeAndMessage(), TraceEventType.Error);
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    throw new InstallerSequencerException("Failed to install package " + ex.Message);
                }
                else
                {
                    throw new InstallerSequencerException("Failed to install package ", ex);
                }
            }
        }

        /// <summary>
        /// Removes the packages that the last run installed, as Uninstall removes packages. Before
        /// any run there is nothing to list, and Uninstall throws.
        /// </summary>
        public void Rollback()
        {
            // InstalledPackages leaves out uninstall tasks, so only IDs whose install tasks
            // succeeded are reversed. The list replaces any earlier PackagesToUninstall.
            PackagesToUninstall = InstalledPackages;
            Uninstall();
        }

        /// <summary>
        /// Call this method to uninstall the complete product.
        /// </summary>
        public void Uninstall()
        {
            InstallerSequencerException installerException = null;
            try
            {
                VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuiteObserver taskSuiteObserver = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuiteObserver(this.TaskSequencer);
                VideoOS.Installer.MSI.CommonSettings.IsInstallation = false;
                TaskSequencer.TaskSuite = new VideoOS.Installer.Sequencer.InstallerObserver.InstallerTaskSuite(TaskSeqencerDirection.Forward);
                TaskSequencer.TaskSuite.ClearAllTasks();
                VideoOS.Installer.MSI.CommonSettings.Log.LogInformation("Uninstalling package...");

                Dictionary<string, InstallerPackageType> packageMap = new Dictionary<string, InstallerPackageType>();
                foreach (InstallerPackageType installerPackage in this._currentInstallation.InstallerConfiguration.InstallerPackages)
                {
                    packageMap[installerPackage.ID] = installerPackage;
                }

                ByPassPackages(packageMap);

                //We have a number of existing options for uninstalling a product that are available in the plugins
                //- for instance an exe uninstalling a file or a wmi command, but this doesn't cover all existing
                //uninstall types. The action does allow us to generate a task that uninstalls MSI products.
                foreach (var packageRef in this._currentInstallation.InstallerConfiguration.UninstallerInfo.UninstallerSequencer)
                {

                    // PackagesToUninstall must be set before Uninstall is called; unlike Modify,
                    // it is not checked for null.
                    if (this.PackagesToUninstall.Contains(packageRef.ID) &&
                        packageMap.ContainsKey(packageRef.ID) && packageRef.AllowUnInstall)
                    {
                        InstallerPackageType installerPackage = packageMap[packageRef.ID];
                        if (installerPackage != null)
                        {
                            CreateUninstallTasks(installerPackage, _currentInstallation.PackageParameters, _currentInstallation.InstallerSourceDir);
                        }
                    }
                }
                ((Observable)TaskSequencer.TaskSuite).AttachObserver(taskSuiteObserver);
            }
            catch (InvalidCastException ex)
            {
                LogManager.Write("Package type not supported.", TraceEventType.Error);
                throw new InstallerSequencerException("Package type not supported.", ex);
            }

            installerException = null;
            try
            {
                TaskSequencer.TaskSuite.Start();

                // Because && binds tighter than ||, this fires for an error result with an
                // InvalidOperationException, or for any MSIRunException or
                // InstallationAdapterException last error. Unlike Install, a pending reboot alone
                // does not count.
                if (TaskSequencer.TaskSuite.Result == TaskResult.Error &&
                    TaskSequencer.TaskSuite.LastError is InvalidOperationException ||
                    TaskSequencer.TaskSuite.LastError is MSIRunException ||
                    TaskSequencer.TaskSuite.LastError is InstallationAdapterException)
                {
                    installerException = new InstallerSequencerException(TaskSequencer.TaskSuite.LastError.Message,
                        TaskSequencer.TaskSuite.LastError.InnerException);
                }
                else
                {
                    string errorMessage = ExecutePostCommands();

                    if (errorMessage != null)
                    {
                        installerException = new InstallerSequencerException(errorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Write("Failed to install package " + ex.TypeAndMessage(), TraceEventType.Error);
                // Every other exception is wrapped with the fixed message and kept as the inner
                // exception.
                installerException = new InstallerSequencerException("Failed to install package ", ex);
            }

            if (installerException != null)
            {
                ExecutePostCommands();  // in case of errors also execute commands
                throw installerException;
            }
        }

        #region Async Methods

        public IAsyncResult BeginInstall(AsyncCallback callback, object asyncState)
        {
            BeginInstallDelegate del = new BeginInstallDelegate(Install);
            // The delegate itself, not the caller's asyncState, becomes the AsyncState, so
            // EndInstall can cast it back. EndInvoke then rethrows any exception Install threw.
            return del.BeginInvoke(callback, del);
        }

        public void EndInstall(IAsyncResult asyncResult)
        {
            // Blocks until Install finishes. The IAsyncResult must come from BeginInstall, or the
            // cast fails.
            BeginInstallDelegate del = (BeginInstallDelegate)asyncResult.AsyncState;
            del.EndInvoke(asyncResult);
        }

        public IAsyncResult BeginCancel(AsyncCallback callback, object asyncState)
        {
            BeginCancelDelegate del = new BeginCancelDelegate(Cancel);
            return del.BeginInvoke(callback, del);
        }

        public void EndCancel(IAsyncResult asyncResult)
        {
            BeginCancelDelegate del = (BeginCancelDelegate)asyncResult.AsyncState;
            del.EndInvoke(asyncResult);
        }

        public IAsyncResult BeginUninstall(AsyncCallback callback, object asyncState)
        {
            BeginUninstallDelegate del = new BeginUninstallDelegate(Uninstall);
            return del.BeginInvoke(callback, del);
        }

        public IAsyncResult BeginModify(AsyncCallback callback, object asyncState)
        {
            BeginUninstallDelegate del = new BeginUninstallDelegate(Modify);
            // Modify fits the uninstall delegate type, so EndModify and EndUninstall perform the
            // same cast.
            return del.BeginInvoke(callback, del);
        }

        public void EndUninstall(IAsyncResult asyncResult)
        {
            BeginUninstallDelegate del = (BeginUninstallDelegate)asyncResult.AsyncState;
            del.EndInvoke(asyncResult);
        }

        public void EndModify(IAsyncResult asyncResult)
        {
            BeginUninstallDelegate del = (BeginUninstallDelegate)asyncResult.AsyncState;
            del.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Rollback shares the Uninstall delegate type, so EndUninstall ends it.
        /// </summary>
        public IAsyncResult BeginRollback(AsyncCallback callback, object asyncState)
        {
            BeginUninstallDelegate del = new BeginUninstallDelegate(Rollback);
            return del.BeginInvoke(callback, del);
        }

        #endregion Async Methods

        public void Cancel()
        {
            // Sets the flag on the current suite only; a run started later creates a new suite
            // without it.
            TaskSequencer.TaskSuite.Canceled = true;
        }

        public string GetPrerequisiteCode(string prerequisiteDisplayName)
        {
            if (_prerequisiteToInstall != null)
            {
                foreach (KeyValuePair<string, ProductInstallInfo> prerequisite in _prerequisiteToInstall)
                {
                    // The first prerequisite whose display name matches ignoring case supplies the
                    // product code; null when none matches or none were set.
                    if (string.Compare(prerequisite.Value.DisplayName, prerequisiteDisplayName, StringComparison.OrdinalIgnoreCase) == 0)
                        return prerequisite.Value.ProductCode;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if a package should be uninstalled bypassed due to some parameter/value pair is set or missing.
        /// </summary>
        /// <param name="packageMap"></param>
        private void ByPassPackages(Dictionary<string, InstallerPackageType> packageMap)
        {
            // Applies to references that still allow uninstall and are in the map. When any
            // ByPassIf rule holds, the reference becomes NeverInstall with AllowUnInstall false,
            // and the AllowUnInstall checks in Modify and Uninstall then reject it. A Contains or
            // NotContain rule throws NotImplementedException, which is not among the exceptions
            // those methods catch.
            foreach (var packageRef in this._currentInstallation.InstallerConfiguration.UninstallerInfo.UninstallerSequencer)
            {
                if (packageRef.AllowUnInstall)
                {
                    if (packageRef.Condition != ConditionType.NeverInstall || packageRef.Condition != ConditionType.SpecialMaintenance)
                    {
                        if (packageMap.ContainsKey(packageRef.ID))
                        {
                            InstallerPackageType installerPackage = packageMap[packageRef.ID];

                            if (installerPackage.UninstallConditions != null &&
                                installerPackage.UninstallConditions.ByPassIf != null)
                            {
                                foreach (var bypass in installerPackage.UninstallConditions.ByPassIf)
                                {
                                    if (DoByPassUninstall(installerPackage.ID, bypass))
                                    {
                                        packageRef.Condition = ConditionType.NeverInstall;
                                        packageRef.AllowUnInstall = false;
                                        LogManager.Write(
                                            String.Format("Uninstalling of {0} was bypassed because {1} {2}",
                                                          installerPackage.Name, bypass.Name, bypass.Condition.ToString()),
                                            TraceEventType.Information);
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// A plugin whose uninstall task is an adapter and an InstallerTask gets that task prepared
        /// and queued. An adapter that is not an InstallerTask queues nothing. A plugin without an
        /// adapter, or a package without a plugin, gets a plain MSI uninstall task.
        /// </summary>
        private void AddUninstallTask(InstallerPackageType uninstallPackage, Dictionary<string, List<IPackageParameter>> packageParameters, string productCode, string displayName, string installerSourceDir)
        {
            // A null name falls back to manufacturer plus display name.
            if (displayName == null)
                displayName = BuildDisplayNameFromPackageData(uninstallPackage.ProductManifest.PackageData);

            if (uninstallPackage.InstallationTaskPlugin != null)
            {
                 // The manifest product code replaces a null code only on the plugin path.
                 if (productCode == null)
                    productCode = uninstallPackage.ProductManifest.PackageData.ProductInfo.ProductCode;
  
                IInstallationAdapter uninstallTask = uninstallPackage.InstallationTaskPlugin.UninstallationTask as IInstallationAdapter;

                if (uninstallTask != null)
                {
                    List<IPackageParameter> parameters = packageParameters[uninstallPackage.ID];

                    uninstallTask.DisplayName = displayName;

                    InstallerTask task = uninstallTask as InstallerTask;
                    if (task != null)
                    {
                        task.Id = uninstallPackage.ID;
                        task.TargetDir = installerSourceDir;

                        MSIUninstallerTask msiTask = uninstallTask as MSIUninstallerTask;
                        if (msiTask != null)
                        {
                            msiTask.ProductCode = productCode;
                            msiTask.Id = uninstallPackage.ID;
                            msiTask.FileName = uninstallPackage.ProductManifest.PackageData.PrimaryFile[0];
                            msiTask.Parameters = parameters;
                            AddImmediateUnistallActions(msiTask, uninstallPackage);
                        }

                        // The adapter receives the full package path and parameters before the
                        // task is queued.
                        uninstallTask.Uninstall(Path.Combine(installerSourceDir, uninstallPackage.ProductManifest.PackageData.PrimaryFile[0]), parameters);

                        TaskSequencer.TaskSuite.AddTask(task);

                      
                        return;
                    }
                }
                else
                {
                    MSIUninstallerTask msiUninstallTask = new MSIUninstallerTask(_clMsiHandler, packageParameters[uninstallPackage.ID]);
                    AddImmediateUnistallActions(msiUninstallTask, uninstallPackage);
                    AddTask(displayName, productCode, uninstallPackage.ID, uninstallPackage.ProductManifest.PackageData.PrimaryFile[0], msiUninstallTask);
                    return;
                }
            }
            else
            {
               
                MSIUninstallerTask uninstallTask = new MSIUninstallerTask(_clMsiHandler, packageParameters[uninstallPackage.ID]);
                AddImmediateUnistallActions(uninstallTask, uninstallPackage);
                AddTask(displayName, productCode, uninstallPackage.ID, uninstallPackage.ProductManifest.PackageData.PrimaryFile[0], uninstallTask);
            }
        }

        /// <summary>
        /// Set bypasses when PackParamConstains finds the parameter, and NotSet when it does not;
        /// any other condition value bypasses. Example with rule X=1: parameter X 1 satisfies Set,
        /// while parameter X 2, or no X at all, satisfies NotSet.
        /// </summary>
        public bool DoByPassUninstall(string id, UninstallConditionTypeByPassIf bypass)
        {
            switch (bypass.Condition)
            {
                case ByPassConditionType.NotSet:
                    return !PackParamConstains(id, bypass);
                case ByPassConditionType.Set:
                    return PackParamConstains(id, bypass);

                case ByPassConditionType.Contains:
                case ByPassConditionType.NotContain:
                    throw new NotImplementedException();

              
                default:
                    return true;
            }
        
        }

        private bool PackParamConstains(string id, UninstallConditionTypeByPassIf bypass)
        {
            // Comparisons are exact and case-sensitive. The first parameter whose target equals
            // the rule name decides, and an empty condition value only requires the parameter to
            // exist.
            foreach (IPackageParameter par in _currentInstallation.PackageParameters[id])
            {
                if (par.Target == bypass.Name)
                {
                    if (!string.IsNullOrEmpty(bypass.ConditionValue))
                    {
                        return par.Value == bypass.ConditionValue;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first installed product related to the package's upgrade code and, if there is
        /// one, queues an MSI uninstall task for it, named from the registry. If
        /// PostUninstallActions has no product code yet, it first records the name of the
        /// Installation subkey under the publisher key whose InstallLocation equals that product's
        /// InstallSource.
        /// </summary>
        void AddRelatedProductUninstallTask(InstallerPackageType uninstallPackage, Dictionary<string, List<IPackageParameter>> packageParameters)
        {
            StringBuilder sb = new StringBuilder(uninstallPackage.PostUninstallActions.UpgradeCode);
            // Index 0 asks for the first related product; a null or empty result means none is
            // installed.
            StringBuilder productcode = _clMsiHandler.EnumRelatedProducts(sb, 0);
            if (productcode != null && productcode.Length > 0)
            {
                LogManager.Write(string.Format("Found existing product code '{0}' for upgrade code '{1}' ({2}) ", productcode, sb, uninstallPackage.Name));

                //set the productcode in UpgradeCode in the PostUninstallActions
                if (string.IsNullOrEmpty(uninstallPackage.PostUninstallActions.ProductCode))
                {
                    // InstallSource is the source folder that Windows Installer recorded for the
                    // related product.
                    string installSource = _clMsiHandler.GetProductInfo(productcode.ToString(), "InstallSource");
                    if (!string.IsNullOrEmpty(installSource))
                    {
                        LogManager.Write(string.Format("InstallSource was found {0}", installSource));
                        string installationKey = Path.Combine(GlobalData.PublisherKey, "Installation");
                        try
                        {
                            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(installationKey))
                            {
                                if (key != null)
                                {
                                    foreach (string sk in key.GetSubKeyNames())
                                    {
                                        RegistryKey subkey = key.OpenSubKey(sk);
                                        if (subkey != null)
                                        {
                                            object v = subkey.GetValue("InstallLocation");
                                            if (v != null)
                                            {
                                                string vs = (string)v;
                                                // Both paths are made full, stripped of trailing
                                                // backslashes and compared ignoring case, so C:\A\B\
                                                // and c:\a\b match. The first matching subkey wins.
                                                if (!string.IsNullOrEmpty(vs) &&
                                                    String.Compare(Path.GetFullPath(installSource).TrimEnd('\\'),
                                                                   Path.GetFullPath(vs).TrimEnd('\\'),
                                                                   StringComparison.InvariantCultureIgnoreCase) ==
                                                    0)
                                                {
                                                    // Changes the package definition in memory, so later
                                                    // code reading PostUninstallActions.ProductCode sees
                                                    // this subkey name.
                                                    uninstallPackage.PostUninstallActions.ProductCode = sk;
                                                    LogManager.Write(string.Format("Product code for post uninstall actions was set to '{0}' ({1})", sk, uninstallPackage.Name));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception KeyE)
                        {
                            // Registry errors are logged, and the uninstall task is still added
                            // below.
                            LogManager.Write(KeyE);
                        }
                    }
                }
                else
                    LogManager.Write("Product code is already specified = " + uninstallPackage.PostUninstallActions.ProductCode);

                var uninstallTask = new MSIUninstallerTask(_clMsiHandler, packageParameters[uninstallPackage.ID]);
                AddImmediateUnistallActions(uninstallTask, uninstallPackage);
                AddTask(GetRelatedUninstallTaskDisplayName(productcode, uninstallPackage.ProductManifest.PackageData), productcode.ToString(), uninstallPackage.ID, uninstallPackage.ProductManifest.PackageData.PrimaryFile[0], uninstallTask);
            }
            else
            {
                LogManager.Write(string.Format("Product code for '{0}' was empty ({1})", uninstallPackage.PostUninstallActions.UpgradeCode, uninstallPackage.Name));
            }
        }

		/// <summary>
		/// Fills in the identifying fields and queues the task. MSIUninstallerTask instances are
		/// passed here as MSIInstallerTask, so uninstall tasks use this path too. A null product
		/// code is logged as empty.
		/// </summary>
		private void AddTask(string displayName, string productCode, string id, string filename, MSIInstallerTask task)
		{
			task.DisplayName = displayName;
			task.ProductCode = productCode;
			task.Id = id;
			task.FileName = filename;
			VideoOS.Installer.Logging.LogManager.Write(string.Format("displayName= '{0}' productCode= '{1}', id= '{2}' filename='{3}'", displayName, productCode != null ? productCode : string.Empty, id, filename));
			TaskSequencer.TaskSuite.AddTask(task);
		}

        /// <summary>
        /// Keeps this assembly's resources and the MSI layer on the culture raised by
        /// CultureManager.
        /// </summary>
        private void CultureChanged(object sender, CultureChangedEventArgs e)
        {
            VideoOS.Installer.Sequencer.Properties.Resources.Culture = e.Culture;
            MSI.CultureHelper.SetCulture(e.Culture);
        }
    }
}
