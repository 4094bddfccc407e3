namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Toggles Auto/Manual of name Key/value pair..
    /// The key originated from the PTZ Capabilities <see cref="ServerAPI.ICapabilityInfo"/>.
    /// </summary>
    ///
    public interface IPTZPairBoolean
    {
        /// <summary>
        /// Auto or Manual for the name, i.e. IRIS/FOCUS.
        /// </summary>
        string name
        {
            // The name should match a PTZ capability key whose Automatic flag is set, for example
            // Iris or Focus.
            get;
            set;
        }

        /// <summary>
        /// The on/off value.
        /// </summary>
        bool value
        {
            // True turns automatic mode on for the named key.
            get;
            set;
        }
    }
}
