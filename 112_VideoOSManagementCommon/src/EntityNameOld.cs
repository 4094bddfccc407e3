using System.Xml.Serialization;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary> The time profile EntityNames and PropertyNames are defined here
	/// </summary>
    public static class EntityNameOld
    {
        /// <summary>
        /// The SunclockProfile entity - the old name.
        /// </summary>
        public const string SunClockProfile = @"SunclockProfile";
        /// <summary>
        /// The CalendarProfile entity - the old name.
        /// </summary>
        public const string CalendarProfile = @"CalendarProfile";
        /// <summary>
        /// The TimeProfileBase entity.
        /// </summary>
        public const string TimeProfileBase = @"TimeProfileBase";
        /// <summary>
        /// The Report entity.
        /// </summary>
        public const string Report = @"Report";
        /// <summary>
        /// The AxisOneClickCamera entity.
        /// </summary>
        public const string AxisOneClickCamera = @"AxisOneClickCamera";
        /// <summary>
        /// The HostedHardware entity.
        /// </summary>
        public const string HostedHardware = @"HostedHardware";
        /// <summary>
        /// The AxisTunnelServer entity.
        /// </summary>
        public const string AxisTunnelServer = @"AxisTunnelServer";
        /// <summary>
        /// The HostingServer entity.
        /// </summary>
        public const string HostingServer = @"HostingServer";
    }
}
#pragma warning restore
