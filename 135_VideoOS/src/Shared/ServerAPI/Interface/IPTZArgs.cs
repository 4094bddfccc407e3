namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// PTZ arguments.
    /// </summary>
    ///
    public interface IPTZArgs
    {
        /// <summary>
        /// Movement array, determines the movement type and position to move to. Key types: Pan, Tilt, Zoom, Focus. Normalized or absolute movement.
        /// </summary>
        IPTZPairDouble[] movement
        {
            // Each entry's name is a movement key (Pan, Tilt, Zoom or Focus) and its value is read
            // as normalized or absolute according to Normalized.
            get;
            set;
        }
        
        /// <summary>
        /// Speed array that holds continuous speeds. Key types: Pan, Tilt, Zoom, Focus. Position, Normalized or absolute movement
        /// </summary>
        IPTZPairDouble[] speed
        {
            // Speeds apply to continuous movement and use the same key names as movement.
            get;
            set;
        }
        
        /// <summary>
        /// Toggles Automatic/Iris/Focus On/Off. Key types: Iris, Focus. On/Off
        /// </summary>
        IPTZPairBoolean[] automatic
        {
            // Only the Iris and Focus keys are listed for this array.
            get;
            set;
        }
        /// <summary>
        ///Normalized coordinates used for movement and speed.
        /// </summary>
        bool Normalized
        {
            // One flag covers both movement and speed, so the two arrays cannot mix normalized and
            // absolute values.
            get;
            set;
        }
    }
}
