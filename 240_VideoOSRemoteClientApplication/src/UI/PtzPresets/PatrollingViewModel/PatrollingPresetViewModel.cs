/*
 * Holds a preset's identifier and display name for binding to views. The identifier is fixed at
 * construction, while Name raises change notification through the base class's SetProperty, so the
 * in-place renames done when presets are refreshed reach bound views. Instances are built either
 * from raw values, as for the placeholder entry, or from a repository preset.
 */
using System;
using VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingViewModel
{
    public class PatrollingPresetViewModel : ViewModelBase
    {
        private string _name;

        public string Id { get; }

        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(() => _name,
                    val => _name = val,
                    value,
                    "Name");
            }
        }

        public PatrollingPresetViewModel(string id, string name)
        {
            Id = id;
            _name = name;
        }

        /// <summary>
        /// Copies Id and Name once; later changes to the source preset reach this object only
        /// through the Name setter.
        /// </summary>
        public PatrollingPresetViewModel(IPatrollingPreset preset)
        {
            if (preset == null)
            {
                throw new ArgumentNullException("preset");
            }

            Id = preset.Id;
            _name = preset.Name;
        }
    }
}
