using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A list of well known metadata names that may be used by camera drivers.
    /// </summary>
    public static class WellKnownMetaDataNames
    {
        /// <summary>
        /// Reserved (generic) input state name.
        /// </summary>
        public static readonly String InputState = "InputState";

        /// <summary>
        /// Reserved (generic) output state name.
        /// </summary>
        public static readonly String OutputState = "OutputState";

        /// <summary>
        /// Data for a driver generated image.
        /// </summary>
        public static readonly String DriverImageData = "DriverImageData";

        /// <summary>
        /// Source name for a driver generated image.
        /// </summary>
        public static readonly String DriverImageSource = "DriverImageSource";

        /// <summary>
        /// A driver supplied timestamp associated with a driver event.
        /// </summary>
        public static readonly String DriverEventTimestamp = "DriverEventTimestamp";

        /// <summary>
        /// Location of the attached image content (URL).
        /// </summary>
        public static readonly String ImageAttachmentLocation = "ImageAttachmentLocation";

        /// <summary>
        /// Source name for the attached image content.
        /// </summary>
        public static readonly String ImageAttachmentSource = "ImageAttachmentSource";

    }
}
