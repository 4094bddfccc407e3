/*
 * Turns access control credentials sent as session heartbeat data into credential validation and
 * alerts. Handle keeps only entries typed "AccessControlCredentials" and parses each XML payload
 * into a system id, a username and a password. It then validates the whole batch in one call to
 * AccessControlServiceImplementation.ValidateUserCredentials for the given session. For each
 * result marked invalid, it broadcasts an "AccessControl.UserCredentialsInvalidIndication" message
 * through EnvironmentManager. Entries that fail to parse are logged and skipped instead of
 * aborting the batch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Data;
using static VideoOS.Platform.AccessControl.Internal.Message;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService.Configuration
{
    public class AccessControlHeartbeatDataHandler : IHeartbeatDataHandler
    {
        /// <summary>
        /// This string is used both as the TypeId filter and as the root element name expected in
        /// the XML.
        /// </summary>
        private const string _accessControlHeartbeatDataType = "AccessControlCredentials";
        private readonly IAccessControlCredentialValidation _accessControlCredentialValidation;
        private readonly ISessionCacheManager _sessionCacheManager;
        /// <summary>
        /// Fragment conformance lets a bare element be parsed without a document declaration.
        /// Skipping whitespace and comments means ReadStartElement lands directly on elements.
        /// CloseInput is false because the StringReader is closed by its own using block.
        /// </summary>
        private readonly XmlReaderSettings _xmlReaderSettings;
        private readonly ILogger _logger;
        private AccessControlServiceImplementation _accessControlServiceImplementation;

        public AccessControlHeartbeatDataHandler(IAccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager, AccessControlServiceImplementation accessControlServiceImplementation, ILogger logger)
        {
            _accessControlCredentialValidation = accessControlCredentialValidation;
            _sessionCacheManager = sessionCacheManager;
            _accessControlServiceImplementation = accessControlServiceImplementation;
            _xmlReaderSettings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                CloseInput = false
            };
            _logger = logger;
        }

        public void Handle(IEnumerable<HeartbeatData> heartbeatData, Guid sessionId)
        {
            // A null sequence throws. An empty sequence, or one with no matching entries, still
            // calls validation with an empty array.
            if (heartbeatData == null)
            {
                throw new ArgumentNullException("heartbeatData");
            }

            var credentialsList = new List<AccessControlUserCredential>();
            foreach (var heartbeatEntry in heartbeatData)
            {
                // Heartbeat entries of any other type are ignored.
                if (_accessControlHeartbeatDataType != heartbeatEntry.TypeId)
                {
                    continue;
                }

                var credentials = new AccessControlUserCredential();
                // The expected payload is an AccessControlCredentials element holding SystemId,
                // Username and Password, in exactly that order. ReadStartElement throws an
                // XmlException if it meets any other element name at a step.
                using (var stringReader = new StringReader(heartbeatEntry.Data))
                using (var xmlReader = XmlReader.Create(stringReader, _xmlReaderSettings))
                {
                    try
                    {
                        // Read moves to the first node, which is the root element because
                        // whitespace and comments are skipped. ReadStartElement then checks the
                        // root's name and steps past it.
                        xmlReader.Read();
                        xmlReader.ReadStartElement(_accessControlHeartbeatDataType);
                        xmlReader.ReadStartElement("SystemId");
                        string accessControlSystemId = xmlReader.ReadString();
                        Guid acsGuidId;
                        // If SystemId is not a GUID, the entry is logged and skipped. The continue
                        // still disposes both readers, because it leaves their using blocks.
                        if (Guid.TryParse(accessControlSystemId, out acsGuidId))
                        {
                            credentials.AccessControlSystemId = acsGuidId;
                        }
                        else
                        {
                            _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Malformed Access Control system id: {0}", accessControlSystemId));
                            continue;
                        }

                        xmlReader.ReadEndElement();
                        xmlReader.ReadStartElement("Username");
                        credentials.Username = xmlReader.ReadString();
                        xmlReader.ReadEndElement();
                        xmlReader.ReadStartElement("Password");
                        credentials.Password = xmlReader.ReadString();
                        xmlReader.ReadEndElement();
                        // This call closes the root element, after the three inner elements have
                        // each been closed.
                        xmlReader.ReadEndElement();
                    }
                    catch (XmlException e)
                    {
                        // An XmlException comes from malformed XML or an unexpected element name.
                        // The entry is logged and dropped, and later entries are still processed.
                        _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Error parsing Access Control credentials XML: {0}", e.Message), e);
                        continue;
                    }
                    catch (InvalidOperationException e)
                    {
                        // Reader state errors are handled the same way as XmlException: logged,
                        // the entry dropped, and processing continues.
                        _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Error parsing Access Control credentials XML: {0}", e.Message), e);
                        continue;
                    }
                }
                credentialsList.Add(credentials);
            }

            // The array holds only entries that parsed successfully. Its indices match the
            // credentials sent for validation.
            var accessControlCredentials = credentialsList.ToArray();
            var resp = _accessControlServiceImplementation.ValidateUserCredentials(_accessControlCredentialValidation, new ValidateUserCredentialsParams()
            {
                AccessControlUserCredentials = accessControlCredentials
            }, _sessionCacheManager, sessionId, false);

            // Results are paired with credentials by position, so result i belongs to
            // accessControlCredentials[i]. This is why Username is read from the request array at
            // the same index.
            for (int i = 0; i < resp.AccessControlUserCredentialValidationResults.Length; i++)
            {
                var invResult = resp.AccessControlUserCredentialValidationResults[i];
                if (!invResult.CredentialsValid)
                {
                    UserCredentialsInvalidData uncid = new UserCredentialsInvalidData();
                    uncid.AccessControlSystemId = invResult.AccessControlSystemId;
                    uncid.ErrorCode = invResult.ErrorCode;
                    uncid.ErrorMessage = invResult.ErrorMessage;
                    uncid.Username = accessControlCredentials[i].Username;
                    
                    // One message is sent for each invalid credential, not one per batch. Valid
                    // results send nothing.
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("AccessControl.UserCredentialsInvalidIndication") { Data = uncid });
                }
            }
        }
    }
}
