namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Type names used/recognized in the management server for event generator types.
    /// </summary>
    public static class EventGeneratorSubtypeName
    {
        /// <summary>
        /// Type name used for direct timer generation of an event.
        /// </summary>
        public static readonly string UserDefined = "UserDefined";

        /// <summary>
        /// Type name used to indicate an event generator that has a timer attached to an external event.
        /// </summary>
        public static readonly string System = "System";

        /// <summary>
        /// Type name used for generic event generators
        /// </summary>
        public static readonly string Generic = "Generic";

        /// <summary>
        /// Type name used for an ICP event generator
        /// </summary>
        public static readonly string ICP = "ICP";
    }

    /// <summary>
    /// Type names used/recognized in the management server for event generator types.
    /// </summary>
    public static class EventGeneratorTypeName
    {
        /// <summary>
        /// Test and ICP event generators call this type.
        /// </summary>
        public static readonly string External = "External";

        /// <summary>
        /// Driver hardware devices define an event generator under this type.
        /// </summary>
        public static readonly string HardwareDriver = "DriverHardware";
    }
}
