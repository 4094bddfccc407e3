/*
 * Backs the menu for a single map level: each command changes the level or its building and then
 * raises CommandTriggered, so a listener learns that a menu action ran.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    public class LevelItemMenuViewModel : ViewModelBase
    {
        private MapLevel _mapLevel;

        public LevelItemMenuViewModel(MapLevel mapLevel)
        {
            _mapLevel = mapLevel;
            DeleteCommand = new DelegateCommand(Delete);
            EditNameCommand = new DelegateCommand(EditName);
            ToggleDefaultCommand = new DelegateCommand(ToggleDefault);
        }

        public event EventHandler CommandTriggered;

        public DelegateCommand DeleteCommand { get; }
        public DelegateCommand EditNameCommand { get; }
        public DelegateCommand ToggleDefaultCommand { get; }

        private void EditName(object obj)
        {
            // Only switches the level into name-editing mode; the edit is ended through the
            // level's EndEditCommand.
            _mapLevel.IsEditingName = true;
            CommandTriggered?.Invoke(this, new EventArgs());
        }

        private void Delete(object obj)
        {
            // Deletion is handed to the building's host as a one-element array and not awaited, so
            // CommandTriggered fires before the delete completes.
            _mapLevel.Building.Host.DeleteLevelsAsync(_mapLevel.Building, new[] { _mapLevel });
            CommandTriggered?.Invoke(this, new EventArgs());
        }

        private void ToggleDefault(object obj)
        {
            // When this level is already the default, the building is left without a default;
            // otherwise this level becomes the default, replacing whichever level held it before.
            if (_mapLevel.IsDefaultLevel)
            {
                _mapLevel.Building.DefaultLevel = null;
            }
            else
            {
                _mapLevel.Building.DefaultLevel = _mapLevel;
            }

            CommandTriggered?.Invoke(this, new EventArgs());
        }
    }
}
