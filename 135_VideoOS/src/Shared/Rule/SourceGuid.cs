using System;
using VideoOS.Common.BuiltInEventTypes;

namespace VideoOS.Shared.Rule
{
    using EventIDs = VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs;
    /// <summary>
    /// Source Guid
    /// </summary>
    public sealed class SourceGuid
    {
        /// <summary>
        /// Private constructor: the class only exposes static ids and is never instantiated.
        /// </summary>
        private SourceGuid()
        {
        }

        /// <summary>
        /// Guid for TimeInterval
        /// </summary>
        public static Guid TimeInterval { get { return EventIDs.PeriodicTimerEvent; } }
        /// <summary>
        /// Guid for Timer
        /// </summary>
        public static Guid Timer {  get { return EventIDs.RelativeTimerEvent; } }
        /// <summary>
        /// Guid for server
        /// </summary>
        public static Guid Server { get { return new Guid("1DBB5909-6464-4cfa-ACE0-35A380BEDF83"); } }
        /// <summary>
        /// Guid for External
        /// </summary>
        public static Guid External { get { return new Guid("E8BD6CEE-1119-4296-BA91-E3803E2C591E"); } }
        /// <summary>
        /// Guid for device none
        /// </summary>
        public static Guid NoneDevice { get { return new Guid("99999999-9999-9999-9999-999999999999"); } }
    }

}
