namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// PtzArgsRange is information about PTZ ranges used by the GetPTZRanges action.
    /// </summary>
    public class PtzArgsRange
    {
        /// <summary>
        /// Minimum  and maximum movement as defined by the driver creator.
        /// </summary>
        public PtzArgsRange(string name, double min, double max)
        {
            // Without speeds, MinSpeed and MaxSpeed stay 0 and HasSpeedSupport is false, so check
            // HasSpeedSupport before using them. All properties are set only in the constructors,
            // so a range never changes afterwards.
            Name = name;
            Min = min;
            Max = max;
            HasSpeedSupport = false;
        }

        /// <summary>
        /// Minimum  and maximum movement as defined by the driver creator.
        /// </summary>
        /// <param name="name">Name of the movement, like pan tilt or zoom.</param>
        /// <param name="min">Minimum value for the movement.</param>
        /// <param name="max">Maximum value for the movement.</param>
        /// <param name="minSpeed">Minimum supported speed movement.</param>
        /// <param name="maxSpeed">Maximum supported speed movement.</param>
        public PtzArgsRange(string name, double min, double max, double minSpeed, double maxSpeed)
        {
            // Values are stored as given. Nothing checks that min is at most max or that the
            // speeds form a range.
            Name = name;
            Min = min;
            Max = max;
            MinSpeed = minSpeed;
            MaxSpeed = maxSpeed;
            HasSpeedSupport = true;
        }

        /// <summary>
        /// Name of the movement, like pan tilt or zoom.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Minimum value for the movement.
        /// </summary>
        public double Min { get; private set; }
        /// <summary>
        /// Maximum value for the movement.
        /// </summary>
        public double Max { get; private set; }
        /// <summary>
        /// Minimum supported speed movement.
        /// </summary>
        public double MinSpeed { get; private set; }
        /// <summary>
        /// Maximum supported speed movement.
        /// </summary>
        public double MaxSpeed { get; private set; }
        /// <summary>
        /// Does this types support speed.
        /// </summary>
        public bool HasSpeedSupport { get; private set; }
    }
}
