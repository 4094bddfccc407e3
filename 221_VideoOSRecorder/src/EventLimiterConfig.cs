/*
 * Reads the disk_full_event value from the event limiter XML element as whole seconds into
 * DiskFullEventSpan, so 30 becomes a 30 second TimeSpan; a null element throws
 * ArgumentNullException.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class EventLimiterConfig : IEventLimiterConfig
    {
        /// <summary>
        /// Initializes config from the event limiter child XmlElement.
        /// </summary>
        /// <param name="eventLimiterNode"></param>
        public void Initialize(XmlElement eventLimiterNode)
        {
            if (eventLimiterNode is null)
            {
                throw new ArgumentNullException(nameof(eventLimiterNode));
            }

            DiskFullEventSpan = TimeSpan.FromSeconds(eventLimiterNode.ReadChildElementValueAsInt32("disk_full_event"));
        }

        public TimeSpan DiskFullEventSpan { get; private set; }
    }
}
