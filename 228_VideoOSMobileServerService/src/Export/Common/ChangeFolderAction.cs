using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.Export.Common
{
    internal class ChangeFolderParams
    {
        public string NewFolder { get; set; }

        public string OldFolder { get; set; }

        public OldFilesConfig OldConfig { get; set; }
    }

    /// <summary>
    /// Moves the export work folder: the finished exports and investigations of the old folder are
    /// moved, deleted or left as the change asks, with the progress the tray shows.
    /// </summary>
    internal class ChangeFolderAction : ISyncAction
    {
        private readonly Action<string> _setFolder;
        private readonly IEnumerable<IEntryManager> _entryManagers;
        private readonly Dictionary<IEntryManager, Func<string>> _workFolderGetters;
        private readonly ProgressTracker _progressTracker = new ProgressTracker();
        private ChangeFolderParams _params;
        private Dictionary<IEntryManager, List<Guid>> _oldEntries;

        public ChangeFolderAction(Action<string> setFolder, IEnumerable<IEntryManager> entryManagers,
            Dictionary<IEntryManager, Func<string>> workFolderGetters)
        {
            _setFolder = setFolder;
            _entryManagers = entryManagers;
            _workFolderGetters = workFolderGetters;
        }

        public IProgressTracker ProgressTracker => _progressTracker;

        public void Initialize(ChangeFolderParams changeFolderParams)
        {
            _params = changeFolderParams;
        }

        public void PreActionStep()
        {
            _oldEntries = _entryManagers.ToDictionary(entryManager => entryManager, entryManager => entryManager.GetEntriesByState(true).ToList());
        }

        public void DoAction()
        {
            _setFolder(_params.NewFolder);
            foreach (var entryManager in _entryManagers)
            {
                // The manager still holds the old folder, so it moves or deletes from there.
                entryManager.HandleEntries(_oldEntries[entryManager], _params.OldConfig, _progressTracker);
                entryManager.ApplyNewWorkFolder(_workFolderGetters[entryManager]());
            }
        }

        public void PostActionStep()
        {
            _oldEntries = null;
        }
    }
}
