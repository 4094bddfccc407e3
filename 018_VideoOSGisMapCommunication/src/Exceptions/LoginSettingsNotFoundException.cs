/*
 * An exception reporting that no login settings were found for a server, carrying that server's
 * ServerId. For binary serialization, GetObjectData turns the ServerId into an XML string stored
 * under "ServerId" (null when absent). The protected serialization constructor reads that entry
 * back and turns it into a ServerId again, so both sides must keep the same entry name and XML
 * shape.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Exceptions
{
    [Serializable]
    public class LoginSettingsNotFoundException : Exception
    {
        public ServerId ServerId { get; private set; }

        /// <summary>
        /// The message stays the default Exception message; only ServerId is set.
        /// </summary>
        public LoginSettingsNotFoundException(ServerId serverId)
        {
            ServerId = serverId;
        }

        public LoginSettingsNotFoundException() { }

        public LoginSettingsNotFoundException(string message) : base(message) { }

        public LoginSettingsNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Called when the exception is deserialized; it reads what GetObjectData wrote.
        /// </summary>
        protected LoginSettingsNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", nameof(info));
            }
            // A null entry means no ServerId was saved, and the property is left null.
            string serverId = info.GetString("ServerId");
            if (serverId != null)
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ServerId));
                using (var stringReader = new System.IO.StringReader(serverId))
                {
                    ServerId = (ServerId)serializer.Deserialize(stringReader);
                }
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", nameof(info));
            }

            // The base fields go in first, then the extra ServerId entry.
            base.GetObjectData(info, context);
            if (ServerId != null)
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(ServerId));
                // Invariant culture keeps the XML text the same whatever the machine's locale.
                using (var stringWriter = new System.IO.StringWriter(CultureInfo.InvariantCulture))
                {
                    serializer.Serialize(stringWriter, ServerId);
                    info.AddValue("ServerId", stringWriter.ToString());
                }
            }
            else
            {
                // The key is written even when empty, so the reading constructor's GetString
                // always finds it.
                info.AddValue("ServerId", null);
            }
        }
    }
}
