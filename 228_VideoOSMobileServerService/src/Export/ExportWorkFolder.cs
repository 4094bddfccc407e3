using System;
using VideoOS.Mobile.Server.Service.Export.Common;

namespace VideoOS.Mobile.Server.Service.Export
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.KeyManagement;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Portable.Utilities;
    using VideoOS.Mobile.Server.Service.Configuration;
    using VideoOS.Mobile.Server.Service.Export.Common;
    using VideoOS.Mobile.Utilities;

    /// <summary>
    /// Manager the export work folder, including switching to different folder.
    /// Handles multiple entry types (export, investigation...), that all keep records in their structured folders
    /// </summary>
    class ExportWorkFolder : IPasswordChangeSubscriber
    {
        public const string ExportDirName = "Exports";
        public const string InvestigationDirName = "Investigations";

        private string _exportFolder;
        private static ExportWorkFolder _instance;
        private bool _initialized;
        private Dictionary<IEntryManager, Func<string>> _workFolderFolderGetter;
        private IEnumerable<IEntryManager> _itemsManagers;

        private ChangeKeyAction _changeKeyAction;
        private ChangeFolderAction _changeFolderAction;

        public string ExportFolder => _exportFolder;

        /// <summary>
        /// This is built from the current folder on each read, so it follows folder changes. For
        /// example "D:\Exp" gives "D:\Exp\Investigations".
        /// </summary>
        public string InvestigationsFolder => _exportFolder + "\\Investigations";

        public bool IsActionInProgress { get; private set; }

        public bool IsWaitingForEntryManagersToStop { get; private set; }

        public IProgressTracker ProgressTracker => _changeFolderAction?.ProgressTracker;

        public static ExportWorkFolder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ExportWorkFolder();
                }

                return _instance;
            }
        }

        private ExportWorkFolder()
        {
            _exportFolder =
                !string.IsNullOrWhiteSpace(InternalConfig.Config.ExportSettings.Location.ExportsLocation)
                    ? InternalConfig.Config.ExportSettings.Location.ExportsLocation
                    : Utilities.DirectoryHelper.BuildCommonAppDataPathMobileServer(ExportDirName);
        }

        /// <summary>
        /// Initializes the exports work folder and different folders of this server management device
        /// - Create folder structure
        /// - Load arcs and exports
        /// - Initialize file watch
        /// - Handle requests of changing folder
        /// </summary>
        public void Initialize(IEntryManager investigationsManager, IEntryManager exportsManager)
        {
            // Later calls are ignored, including the managers passed to them.
            if (!_initialized)
            {
                Log.Instance.TraceBegin();
                
                _itemsManagers = new List<IEntryManager> { investigationsManager, exportsManager };

                // The getters read the folder when they are invoked, so after _exportFolder
                // changes each manager gets the new path.
                _workFolderFolderGetter = new Dictionary<IEntryManager, Func<string>>
                {
                    { investigationsManager, () => InvestigationsFolder },
                    { exportsManager, () => ExportFolder }
                };

                _changeKeyAction = new ChangeKeyAction(
                    new List<IKeyUpdater>
                    {
                        investigationsManager.GetKeyChanger(),
                        exportsManager.GetKeyChanger()
                    });
                // The action reports the new folder back through this callback.
                _changeFolderAction = new ChangeFolderAction(
                    folder => { _exportFolder = folder; }, _itemsManagers, _workFolderFolderGetter);
                
                InitializeInternal();

                _initialized = true;

                Log.Instance.TraceEnd();
            }
        }

        private void InitializeInternal()
        {
            // A non-empty registry value means a folder change is pending, and startup switches to
            // that folder.
            var newExportFolder = CharactersSanitizer.SanitizeFolder(RegistryHelper.Instance.Read("ExportOldFolder"));
            if (!string.IsNullOrEmpty(newExportFolder))
            {
                // If parsing fails, oldFilesSettings stays at default(OldFilesConfig).
                Enum.TryParse(RegistryHelper.Instance.Read("ExportOldExports"), out OldFilesConfig oldFilesSettings);
                
                var oldExportFolder = _exportFolder;
                _exportFolder = newExportFolder;

                // First load new arcs and exports
                _itemsManagers.Foreach(itemsManager => itemsManager.LoadFromFileStructure(_workFolderFolderGetter[itemsManager].Invoke()));

                // Then change folders of the old arcs and exports
                _itemsManagers.Foreach(itemsManager => itemsManager.ApplyNewWorkFolder(_workFolderFolderGetter[itemsManager].Invoke()));

                SetExportFolder(oldExportFolder, newExportFolder, oldFilesSettings);
            }
            else
            {
                // Load arcs and exports
                _itemsManagers.Foreach(itemsManager => itemsManager.LoadFromFileStructure(_workFolderFolderGetter[itemsManager].Invoke()));

                // Initialize archive and exports manager
                _itemsManagers.Foreach(itemsManager => itemsManager.ApplyNewWorkFolder(_workFolderFolderGetter[itemsManager].Invoke()));
            }
        }

        /// <summary>
        /// Change exports work folder, including export sub folder
        /// Copy or move (take care of files) according to old exports cleanup registry setting
        /// </summary>
        /// <param name="newFolder">New export work folder</param>
        /// <param name="oldFolder">Old export work folder</param>
        /// <param name="oldFilesConfig">Old exports config</param>
        public void SetExportFolder(string newFolder, string oldFolder, OldFilesConfig oldFilesConfig)
        {
            // Only one folder or key action runs at a time. A request made while one is running is
            // dropped, not queued.
            if (IsActionInProgress)
            {
                return;
            }
            
            IsActionInProgress = true;
            IsWaitingForEntryManagersToStop = true;

            _changeFolderAction.Initialize(new ChangeFolderParams
            {
                NewFolder = newFolder,
                OldFolder = oldFolder,
                OldConfig = oldFilesConfig
            });

            // The folder change runs on a background task, so the caller returns at once. Progress
            // can be followed via IsActionInProgress and ProgressTracker.
            Task.Factory.StartNew(() => ExecuteAction(_changeFolderAction));
        }

        public void PasswordChanged(string newPassword, string oldPassword)
        {
            if (IsActionInProgress)
            {
                return;
            }
            
            IsActionInProgress = true;
            IsWaitingForEntryManagersToStop = true;

            _changeKeyAction.Initialize(newPassword, oldPassword);

            // Unlike a folder change, a key change runs on the calling thread.
            ExecuteAction(_changeKeyAction);
        }

        private void ExecuteAction(ISyncAction action)
        {
            if (action == null)
            {
                IsActionInProgress = false;
                IsWaitingForEntryManagersToStop = false;
                return;
            }

            var managersStopped = false;
            try
            {
                // InitializeInternal may start a folder change before _initialized is set, and
                // this wait holds that task until Initialize has finished.
                while (!_initialized)
                {
                    Thread.Sleep(100);
                }
                
                // Preparation
                action.PreActionStep();

                // Block all managers from executing, until the main action is executed
                managersStopped = true;
                _itemsManagers.Foreach(itemsManager => itemsManager.StopAndWait(-1));

                // Allow some leeway. Make sure all entry writers on the other managers
                // are definitely not doing something in the background.
                // When these background tasks return, the respective unused resources
                // are disposed, to free up the folder. 
                Thread.Sleep(TimeSpan.FromSeconds(5));

                // This is cleared only after every manager has stopped and the 5 second pause has
                // passed.
                IsWaitingForEntryManagersToStop = false;

                // Execute the core step
                action.DoAction();

                // Cleanup of previous folder (e.g. delete files, if requested)
                _itemsManagers.Foreach(itemsManager => itemsManager.Clear());

                // Load from the new folder
                _itemsManagers.Foreach(itemsManager => itemsManager.LoadFromFileStructure(_workFolderFolderGetter[itemsManager].Invoke()));

                // Clean-up & Conclusion
                action?.PostActionStep();

                IsActionInProgress = false;

                // Restart the entry managers
                managersStopped = false;
                _itemsManagers.Foreach(itemsManager => itemsManager.Start());
            }
            catch (Exception e)
            {
                // An exception skips every remaining step; stopped managers are restarted. The
                // flags below are still reset.
                Log.Instance.LogError(e, "ExportWorkFolder.ProcessNewExportLocation");
                if (managersStopped)
                {
                    try
                    {
                        _itemsManagers.Foreach(itemsManager => itemsManager.Start());
                    }
                    catch (Exception restartException)
                    {
                        Log.Instance.LogError(restartException, "ExportWorkFolder.ProcessNewExportLocation");
                    }
                }
            }

            // This is reached on both success and failure, so the flags never stay set after an
            // action ends.
            IsActionInProgress = false;
            IsWaitingForEntryManagersToStop = false;
        }
    }
}
