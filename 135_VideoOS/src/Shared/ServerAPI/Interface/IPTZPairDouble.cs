namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// PTZ command accessors for specifing key/value pair.
    /// The key in the pair originated from the PTZ Capabilities <see cref="ServerAPI.ICapabilityInfo"/>.
    /// </summary>
    ///
    public interface IPTZPairDouble
    {
        /// <summary>
        /// Name of the key.
        /// </summary>
        string name
        {
            // The name should match a PTZ capability key such as Pan, Tilt, Zoom or Focus.
            get;
            set;
        }

        /// <summary>
        /// Value of the key in the key/value pair.
        /// </summary>
        double value
        {
            // This is read as normalized or absolute according to the Normalized flag of the
            // enclosing PTZ arguments.
            get;
            set;
        }
    }
}
