/*
 * Keeps the access-control global settings: a development-options flag held here, and an event
 * expire time that lives in the injected retention configuration. One lock guards every read and
 * write of both. UpdateSettings audits and raises SettingsChanged only when the flag really
 * changes, while Deserialize loads both values from XML silently. Serialize emits only the flag.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.EventServer.AccessControl.Domain
{
    public class AccessControlGlobalSettings
    {
        private readonly IAuditLogger _auditAuditLogger;
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private bool _showDevelopmentOptions;
        private readonly object _padlock = new object();

        /// <summary>
        /// Starts with an empty handler, so the Invoke in UpdateSettings needs no null check.
        /// </summary>
        public event EventHandler SettingsChanged = delegate { };

        public AccessControlGlobalSettings(IAuditLogger auditAuditLogger, IEventRetentionConfig eventRetentionConfig)
        {
            _auditAuditLogger = auditAuditLogger;
            _eventRetentionConfig = eventRetentionConfig;
        }
        
        public bool ShowDevelopmentOptions
        {
            get
            {
                lock (_padlock)
                {
                    return _showDevelopmentOptions;
                }
            }
        }

        /// <summary>
        /// Reads through to the retention configuration rather than a local field, so a value set
        /// by Deserialize shows up here.
        /// </summary>
        public int EventExpireTime
        {
            get
            {
                lock (_padlock)
                {
                    return _eventRetentionConfig.AccessControlRetention;
                }
            }
        }

        public void UpdateSettings(IUser[] userIds, bool showDevelopmentOptions)
        {
            var settingsChanged = false;
            lock (_padlock)
            {
                if (_showDevelopmentOptions != showDevelopmentOptions)
                {
                    _showDevelopmentOptions = showDevelopmentOptions;
                    settingsChanged = true;
                }
            }

            // Logging and notification run after the lock is released, so handlers that read the
            // properties do not run while it is held. Passing true when the flag is already true
            // logs and raises nothing.
            if (settingsChanged)
            {
                _auditAuditLogger.LogAccessControlSystemGlobalSettings(userIds);
                SettingsChanged.Invoke(this, EventArgs.Empty);
            }
        }

        public void Deserialize(XmlNode serializedNode)
        {
            lock (_padlock)
            {
                // The given node is expected to wrap the AccessControlGlobalSettings element,
                // whose children are then looked up by name.
                var rootNode = serializedNode.FirstChild;

                var eventExpireTimeNode = rootNode["EventExpireTime"];
                // A missing, empty or non-numeric EventExpireTime leaves the current retention
                // unchanged.
                if (eventExpireTimeNode != null && eventExpireTimeNode.HasChildNodes &&
                    int.TryParse(eventExpireTimeNode.InnerText, out var eventExpireTime))
                {
                    _eventRetentionConfig.AccessControlRetention = eventExpireTime;
                }

                var showDevelopmentOptionsNode = rootNode["ShowDevelopmentOptions"];
                if (showDevelopmentOptionsNode != null && showDevelopmentOptionsNode.HasChildNodes)
                {
                    // bool.TryParse ignores case, so the "True" or "False" text written by
                    // Serialize reads back. Any other text keeps the old flag.
                    if (bool.TryParse(showDevelopmentOptionsNode.InnerText, out var showDevelopmentOptions))
                    {
                        _showDevelopmentOptions = showDevelopmentOptions;
                    }
                }
            }
        }

        public string Serialize()
        {
            var sb = new StringBuilder();
            lock (_padlock)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "<{0}>", "AccessControlGlobalSettings");
                {
                    // A bool formats as "True" or "False", giving for example
                    // <ShowDevelopmentOptions>True</ShowDevelopmentOptions>.
                    sb.AppendFormat(CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", "ShowDevelopmentOptions",
                        _showDevelopmentOptions);
                }
                sb.AppendFormat(CultureInfo.InvariantCulture, "</{0}>", "AccessControlGlobalSettings");
            }

            return sb.ToString();
        }
    }
}
