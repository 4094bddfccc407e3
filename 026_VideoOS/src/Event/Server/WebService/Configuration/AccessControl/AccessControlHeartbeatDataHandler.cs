/*
 * Turns access control credentials carried in heartbeat data into one batch validation for a
 * session. Handle keeps entries of the credentials type and parses each entry's XML fragment into
 * a credential with system id, username and password. It sends the whole batch to
 * AccessControlServiceImplementation.ValidateUserCredentials in a single call. Each result
 * reported invalid is published as an AccessControl.UserCredentialsInvalidIndication message.
 * Malformed entries are logged and skipped rather than thrown, and the reader settings are built
 * once and shared by every entry.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal;
using System.Linq;
using System.Xml;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.UserValidation;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Session;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using System.Globalization;
using VideoOS.Platform.AccessControl.Internal.Data;
using static VideoOS.Platform.AccessControl.Internal.Message;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.WebService.Configuration.AccessControl
{
	/// <summary>
	/// Heartbeat data handler class for Access Control credentials.
	/// </summary>
	class AccessControlHeartbeatDataHandler : HeartbeatDataHandler
	{
        /// <summary>
        /// This string serves both as the TypeId filter and as the root element name the XML must
        /// start with.
        /// </summary>
        private const string _accessControlHeartbeatDataType = "AccessControlCredentials";

        private AccessControlCredentialValidation _accessControlCredentialValidation;
        private ISessionCacheManager _sessionCacheManager;
        private XmlReaderSettings _xmlReaderSettings;

        /// <summary>
        /// Creates a new instance of the AccessControlHeartbeatDataHandler class.
        /// </summary>
        /// <param name="accessControlCredentialValidation">The AccessControlCredentialValidation contract.</param>
        /// <param name="sessionCacheManager">The session cache manager.</param>
        internal AccessControlHeartbeatDataHandler(
            AccessControlCredentialValidation accessControlCredentialValidation,
            ISessionCacheManager sessionCacheManager)
        {
            _accessControlCredentialValidation = accessControlCredentialValidation;
            _sessionCacheManager = sessionCacheManager;

            // Fragment conformance accepts data without an XML declaration. Whitespace and
            // comments are dropped so the strict element sequence below sees only elements and
            // text. CloseInput is false, so the StringReader is left to its own using block.
            _xmlReaderSettings = new XmlReaderSettings();
            _xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
            _xmlReaderSettings.IgnoreWhitespace = true;
            _xmlReaderSettings.IgnoreComments = true;
            _xmlReaderSettings.CloseInput = false;
        }

        ///<inheritdoc/>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "False positive since the XmlReader does not dispose the StringReader")]
        public void Handle(IEnumerable<HeartbeatData> heartbeatData, Guid sessionId)
        {
            // A null sequence is rejected up front. An empty sequence still reaches the validation
            // call, with an empty credential array.
            if (heartbeatData == null)
            {
                throw new ArgumentNullException("heartbeatData");
            }

            var accessControlUserCredentials = new List<VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredential>();
            foreach (HeartbeatData aHeartbeatDataEntry in heartbeatData)
            {
                // Entries whose TypeId does not equal this exact string are ignored by this
                // handler.
                if (_accessControlHeartbeatDataType.Equals(aHeartbeatDataEntry.TypeId))
                {
                    var accessControlUserCredential = new VideoOS.Platform.AccessControl.Internal.Data.AccessControlUserCredential();
                    using (var stringReader = new System.IO.StringReader(aHeartbeatDataEntry.Data))
                    {
                        using (var xmlReader = XmlReader.Create(stringReader, _xmlReaderSettings))
                        {
                            try
                            {
                                // Read moves onto the first node. ReadStartElement then demands
                                // the root name and throws XmlException on any other name, which
                                // the catch below turns into a skip.
                                xmlReader.Read();
                                xmlReader.ReadStartElement(_accessControlHeartbeatDataType);

                                // Children must come in the fixed order SystemId, Username,
                                // Password. A different order or an extra element makes a Read
                                // call throw, and the entry is dropped.
                                xmlReader.ReadStartElement("SystemId");
                                var systemId = xmlReader.ReadString();
                                Guid parsedSystemId;
                                // For example, a SystemId of "abc" fails to parse and is logged.
                                // Continue then skips the entry, and the using blocks still
                                // dispose both readers.
                                if (Guid.TryParse(systemId, out parsedSystemId))
                                {
                                    accessControlUserCredential.AccessControlSystemId = parsedSystemId;
                                }
                                else
                                {
                                    Utils.Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Malformed Access Control system id: {0}", systemId));
                                    continue;
                                }
                                xmlReader.ReadEndElement(); // SystemId

                                xmlReader.ReadStartElement("Username");
                                accessControlUserCredential.Username = xmlReader.ReadString();
                                xmlReader.ReadEndElement(); // Username

                                xmlReader.ReadStartElement("Password");
                                accessControlUserCredential.Password = xmlReader.ReadString();
                                xmlReader.ReadEndElement(); // Password

                                xmlReader.ReadEndElement(); // _accessControlHeartbeatDataType
                            }
                            catch (XmlException ex)
                            {
                                // Both parse failures log the exception and move on, so one bad
                                // entry never stops the rest of the batch from being validated.
                                Utils.Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error parsing Access Control credentials XML: {0}", ex.Message), ex);
                                continue;
                            }
                            catch (InvalidOperationException ex)
                            {
                                Utils.Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error parsing Access Control credentials XML: {0}", ex.Message), ex);
                                continue;
                            }
                        }
                    }
                    // This line is reached only when the whole fragment parsed. The list therefore
                    // holds accepted entries in their original order.
                    accessControlUserCredentials.Add(accessControlUserCredential);
                }
            }

            // This array is kept so that result i can be paired with requestUserCredentials[i] for
            // the username. The results must therefore be in request order and no longer than the
            // request.
            var requestUserCredentials = accessControlUserCredentials.ToArray();
            var response = AccessControlServiceImplementation.ValidateUserCredentials(
                _accessControlCredentialValidation, 
                new ValidateUserCredentialsParams() { AccessControlUserCredentials = requestUserCredentials },
                _sessionCacheManager,
                sessionId,
                false);

            // Only failed validations produce messages. Valid credentials cause no output here.
            for (int i=0; i<response.AccessControlUserCredentialValidationResults.Length; i++)
            {
                var result = response.AccessControlUserCredentialValidationResults[i];
                if (!result.CredentialsValid)
                {
                    var data = new UserCredentialsInvalidData();
                    data.AccessControlSystemId = result.AccessControlSystemId;
                    data.ErrorCode = result.ErrorCode;
                    data.ErrorMessage = result.ErrorMessage;
                    data.Username = requestUserCredentials[i].Username;
                    // For example, with two credentials sent and only the second invalid, one
                    // message goes out. It carries the second result's system id and error
                    // details, plus the second request's username.
                    VideoOS.Platform.EnvironmentManager.Instance.SendMessage(new Message("AccessControl.UserCredentialsInvalidIndication") { Data = data });
                }
            }
        }
	}
}
