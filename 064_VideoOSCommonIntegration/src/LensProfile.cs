namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Holds data about ImmerVision lens that comes from web service
    /// </summary>
    public class LensProfile
    {
        /// <summary>
        /// Registered Panomorph lens number
        /// </summary>
        public string RegisteredPanomorphLensNumber { get; private set; } 

        /// <summary>
        /// Profile name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Field of view in degrees
        /// </summary>
        public double FieldOfView { get; private set; }

        /// <summary>
        /// Creates LensProfile object
        /// </summary>
        /// <param name="registeredPanomorphLensNumber">registered Panomorph lens number</param>
        /// <param name="name">profile name</param>
        /// <param name="fieldOfView">field of view in degrees</param>
        public LensProfile(
            string registeredPanomorphLensNumber,
            string name,
            double fieldOfView)
        {
            // All values are set only here. The profile cannot be changed after it is built.
            RegisteredPanomorphLensNumber = registeredPanomorphLensNumber;
            Name = name;
            FieldOfView = fieldOfView;
        }
    }
}
