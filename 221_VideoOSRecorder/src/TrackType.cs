/*
 * Enumerates three track types: master, secondary and edge. Master has value zero, so it is the
 * default for any TrackType field that is not set.
 */
using VideoOS.Common.Database;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Database;
using VideoOS.IO.Drivers.DriverFramework;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    public enum TrackType
    {
        /// <summary>
        /// Master
        /// </summary>
        Master,

        /// <summary>
        /// Secondary
        /// </summary>
        Secondary,

        /// <summary>
        /// Edge
        /// </summary>
        Edge
    }
}
