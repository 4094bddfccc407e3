using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmPreView
{
    /// <summary>
    /// Defines a consumed event or alarm
    /// </summary>
    public abstract class PreviewItem
    {
        /// <summary>
        /// Gets the alarm or event.
        /// </summary>
        /// <value>The alarm or the event.</value>
        public abstract Object AlarmOrEvent { get; }
        /// <summary>
        /// Gets the FQID.
        /// </summary>
        /// <value>The FQID of the alarm or the event.</value>
        public abstract FQID FQID { get; }
        /// <summary>
        /// Gets the time this item occurred or happened.
        /// </summary>
        /// <value>The timestamp.</value>
        public abstract DateTime Timestamp { get; }
        /// <summary>
        /// Gets the object list of the item (Ex. highlighted persons in the item video).
        /// </summary>
        /// <value>The object list.</value>
        public abstract AnalyticsObjectList ObjectList { get; }

        /// <summary>
        /// Gets the rule list of the item.
        /// </summary>
        /// <value>The rule list.</value>
        public abstract RuleList RuleList { get; }
        /// <summary>
        /// Gets the reference list.
        /// </summary>
        /// <value>The reference list.</value>
        public abstract ReferenceList ReferenceList { get; }
        /// <summary>
        /// Determines whether this instance is camera.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is camera; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool IsCamera();
    }
}
