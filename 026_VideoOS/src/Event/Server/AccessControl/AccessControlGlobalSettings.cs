/*
 * Holds the access control global settings behind one lock: a development-options flag kept here,
 * and the event retention time, which is read from and written to the shared retention
 * configuration. UpdateSettings changes the flag and, only on a real change, writes an audit entry
 * and raises SettingsChanged. Deserialize loads values from XML and does neither of these.
 * Serialize writes only the flag back as an XML fragment.
 */
using System;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlGlobalSettings
    {
        private readonly ILogger _auditLogger;
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private bool _showDevelopmentOptions;

        private readonly object _padlock = new object();

        /// <summary>
        /// Starts with an empty delegate, so it can be raised without a null check when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler SettingsChanged = delegate { };

        public AccessControlGlobalSettings(ILogger auditLogger, IEventRetentionConfig eventRetentionConfig)
        {
            _auditLogger = auditLogger;
            _eventRetentionConfig = eventRetentionConfig;
        }

        public bool ShowDevelopmentOptions
        {
            get
            {
                lock (_padlock)
                    return _showDevelopmentOptions;
            }
        }

        public int EventExpireTime
        {
            get
            {
                lock (_padlock)
                    return _eventRetentionConfig.AccessControlRetention;
            }
        }

        public void UpdateSettings(UserId[] userIds, bool showDevelopmentOptions)
        {
            bool settingsChanged = false;
            lock (_padlock)
            {
                if (_showDevelopmentOptions != showDevelopmentOptions)
                {
                    _showDevelopmentOptions = showDevelopmentOptions;
                    settingsChanged = true;
                }
            }
            // Runs after the lock is released, so audit logging and subscriber code do not hold
            // _padlock. Passing the current value again logs nothing and raises nothing.
            if (settingsChanged)
            {
                _auditLogger.LogAccessControlSystemGlobalSettings(userIds);
                SettingsChanged(this, EventArgs.Empty);
            }
        }
        public void Deserialize(XmlNode serializedNode)
        {
            lock (_padlock)
            {
                // Settings are read from the node's first child, so the node must have a child;
                // otherwise indexing firstChild throws.
                var firstChild = serializedNode.FirstChild;
                var xmlElement = firstChild["EventExpireTime"];
                int intValue;
                // A missing, empty or non-numeric element leaves the current value unchanged. For
                // example, <EventExpireTime>abc</EventExpireTime> changes nothing.
                if (xmlElement != null && xmlElement.HasChildNodes && Int32.TryParse(xmlElement.InnerText, out intValue))
                {
                    _eventRetentionConfig.AccessControlRetention = intValue;
                }
                xmlElement = firstChild["ShowDevelopmentOptions"];
                bool boolValue;
                if (xmlElement != null && xmlElement.HasChildNodes && Boolean.TryParse(xmlElement.InnerText, out boolValue))
                {
                    _showDevelopmentOptions = boolValue;
                }
            }
        }

        public string Serialize()
        {
            var serializedNode = new StringBuilder();
            lock (_padlock)
            {
                serializedNode.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0}>", "AccessControlGlobalSettings");
                // Under the invariant culture a bool formats as True or False, which
                // Boolean.TryParse in Deserialize reads back.
                serializedNode.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", "ShowDevelopmentOptions", _showDevelopmentOptions);
                serializedNode.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "</{0}>", "AccessControlGlobalSettings");
            }
            return serializedNode.ToString();
        }
    }
}
