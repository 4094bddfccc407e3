/*
 * Holds the host name and port of the online notification service. The constructor seeds both from
 * OemResources, and InitFromCollection then overwrites each one separately from the collection.
 * ConvToCollection writes both back as text.
 */
using System.Collections.Specialized;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    public class OnlineNotificationServiceSection : IConfigSection
    {
        /// <summary>Name for <see cref="Hostname"/></summary>
        public const string NameOnlineNotificationServiceHostname = "Hostname";
        /// <summary>Name for <see cref="Port"/></summary>
        public const string NameOnlineNotificationServicePort = "Port";

        /// <summary>Hostname of machine where online notification service is running.</summary>
        public string Hostname { get; private set; }
        /// <summary>Port on which online notification service is listening.</summary>
        public ushort Port { get; private set; }

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "OnlineNotificationService";
            }
        }

        /// <inheritdoc />
        public OnlineNotificationServiceSection()
        {
            Hostname = OemResources.Instance.PushNotificationsAddress;
            // The cast narrows the configured port to a 16-bit value.
            Port = (ushort)OemResources.Instance.PushNotificationsPort;
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            // Each field has its own try, so a bad hostname does not stop the port from being
            // read. The result is false if either fails, and a failed field keeps its seeded
            // value.
            try
            {
                // The hostname is sanitized with "." passed as the extra argument, where the other
                // values here pass null.
                Hostname = CharactersSanitizer.Sanitized(section[NameOnlineNotificationServiceHostname], ".", '_');
            }
            catch
            {
                result = false;
            }

            try
            {
                // The result is a ushort, so the port lies in 0..65535.
                Port = CharactersSanitizer.ToUInt16(CharactersSanitizer.Sanitized(section[NameOnlineNotificationServicePort], null, '_'));
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                serverSection[NameOnlineNotificationServiceHostname] = Hostname;
            }
            catch
            {
                result = false;
            }

            // A separate try, so a failure while writing the hostname still lets the port be
            // written.
            try
            {
                serverSection[NameOnlineNotificationServicePort] = Port.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
