namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Pickers parameter for Hardware Pickers
    /// </summary>
    public class PickerParameterHardware : PickerParameterBase
    {
        /// <summary>
        /// Setup parameters intended for password change rule
        /// </summary>
        public static PickerParameterHardware ForHardwarePasswordChange
        {
            get
            {
                // Recorders are excluded and only hardware is offered. "All hardware" may be
                // chosen, and the list is narrowed for password changes.
                return new PickerParameterHardware(allowRecorders: false, allowHardware: true, allowAllHardware: true, onlyPasswordChange: true);
            }
        }

        /// <summary>
        /// Indicates that recorders (i.e. SMR or Edge) should be included when picking
        /// </summary>
        public bool AllowRecorders { get; }

        /// <summary>
        /// Indicates that hardware (i.e. cameras connected to a recorder) should be included when picking
        /// </summary>
        public bool AllowHardware { get; }

        /// <summary>
        /// Indicates that also the user may select to use all (i.e. all that match the other filters set) hardware
        /// </summary>
        public bool AllowAllHardware { get; }

        /// <summary>
        /// Indicates that picker is used to set password change and therefore should only show hardware on pluralnet supported port.
        /// If false then the rule engine will still filter to only allow hardware for which "Change password" action is supported. (i.e. not look at actual supported port) 
        /// </summary>
        public bool OnlyPasswordChange { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterHardware"/> class.
        /// </summary>
        /// <param name="allowRecorders"></param>
        /// <param name="allowHardware"></param>
        /// <param name="allowAllHardware"></param>
        /// <param name="onlyPasswordChange"></param>
        public PickerParameterHardware(bool allowRecorders, bool allowHardware, bool allowAllHardware, bool onlyPasswordChange)
        {
            AllowRecorders = allowRecorders;
            AllowHardware = allowHardware;
            AllowAllHardware = allowAllHardware;
            OnlyPasswordChange = onlyPasswordChange;
        }
    }
}
