/*
 * Holds an entity's type and instance ids, display name, category and picker choice while entities
 * are being picked. Each instance starts with an empty PickerChoice and a picking flag taken from
 * the constructor.
 */
using System;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// View model for a display entity used as temporary holder when picking entities/list of entities
    /// </summary>
    public class ConfigurableEntity : IConfigurableEntity
    {
        public Guid TypeId { get; set; }

        public Guid InstanceId { get; set; }

        public string DisplayName { get; set; }

        public ConfigurableEntityCategory Category { get; set; }

        public IPickerChoice PickerChoice { get; set; }

        /// <summary>
        /// The constructor always overwrites this initial true, and its argument defaults to false.
        /// </summary>
        private bool _requiresPicking = true;
        public ConfigurableEntity(bool requiresPicker = false)
        {
            PickerChoice = new PickerChoice();
            _requiresPicking = requiresPicker;
        }

        public bool RequiresPicking 
        {
            get
            {
                return _requiresPicking;
            }
            set
            {
                _requiresPicking = value;
            }
        }
    }
}
