using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Converters between the enumerations used in the driver framework and the enumerations in the SDK
    /// </summary>
    public static class EnumConverters
    {
        /// <summary>
        /// Convert a <see cref="RequestMediaSearchCriteria"/> to a <see cref="MoveCriteria"/>
        /// </summary>
        /// <param name="mediaSearchCriteria">The <see cref="RequestMediaSearchCriteria"/> to convert</param>
        /// <returns>Matching <see cref="MoveCriteria"/></returns>
        public static MoveCriteria ToMoveCriteria(this RequestMediaSearchCriteria mediaSearchCriteria)
        {
            // All and MotionLevel both give MoveCriteria.MotionLevel, so this mapping cannot be
            // reversed one-to-one.
            switch (mediaSearchCriteria)
            {
                case RequestMediaSearchCriteria.All:
                    return MoveCriteria.MotionLevel;
                case RequestMediaSearchCriteria.PreMotion:
                    return MoveCriteria.PreMotion;
                case RequestMediaSearchCriteria.Motion:
                    return MoveCriteria.PostMediaEvent;
                case RequestMediaSearchCriteria.MotionSpecific:
                    return MoveCriteria.PostMotion;
                case RequestMediaSearchCriteria.MotionLevel:
                    return MoveCriteria.MotionLevel;
                // Any value without a case here, including a value added to the enum later, throws
                // instead of falling back to a default criterion.
                default:
                    throw new ArgumentException($"Unknown RequestMediaSearchCriteria: {mediaSearchCriteria}");
            }
        }

        /// <summary>
        /// Convert a <see cref="DriverRequestSequenceType"/> to a <see cref="SequenceType"/>
        /// </summary>
        /// <param name="requestSequenceType">The <see cref="DriverRequestSequenceType"/> to convert</param>
        /// <returns>Matching <see cref="SequenceType"/></returns>
        public static SequenceType ToSequenceType(this DriverRequestSequenceType requestSequenceType)
        {
            // Only the two sequence types below are supported. Every other value is rejected.
            switch (requestSequenceType)
            {
                case DriverRequestSequenceType.Sequence:
                    return SequenceType.Sequence;
                case DriverRequestSequenceType.TimeEvidence:
                    return SequenceType.TimeEvidence;
                // An unmapped value throws ArgumentException, so callers must pass only Sequence
                // or TimeEvidence.
                default:
                    throw new ArgumentException($"Unknown request sequence type: {requestSequenceType}");
            }
        }
    }
}
