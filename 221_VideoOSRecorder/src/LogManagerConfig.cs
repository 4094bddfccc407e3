/*
 * Reads timerecurrence from the log manager XML element as whole seconds into TimeRecurrenceSpan,
 * so 300 gives five minutes; a null element throws ArgumentNullException, and the span stays zero
 * until Initialize runs.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class LogManagerConfig : ILogManagerConfig
    {
        public TimeSpan TimeRecurrenceSpan { get; private set; }

        /// <summary>
        /// Initializes config from the log manager settings child XmlElement.
        /// </summary>
        /// <param name="logManagerNode"></param>
        public void Initialize(XmlElement logManagerNode)
        {
            if (logManagerNode is null)
            {
                throw new ArgumentNullException(nameof(logManagerNode));
            }

            TimeRecurrenceSpan = TimeSpan.FromSeconds(logManagerNode.ReadChildElementValueAsInt32("timerecurrence"));
        }
    }
}
