/*
 * Wraps a WCF proxy for the event server's configuration service, reached with Windows message
 * security at Central/ConfigurationServiceCredentials under the given server address. The
 * constructor builds one WSHttpBinding and the service URI, then calls CreateClient, which makes
 * the proxy, attaches the platform's login network credential and raises the serializer's
 * object-graph limit. The binding and URI are kept so that the proxy can be rebuilt. Each
 * operation forwards its arguments to the proxy inside the same loop of up to three attempts,
 * rebuilding the proxy after the first and second failure and rethrowing the third. The shared
 * state is the _client field, which every retry replaces and which State and Close read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization;
using VideoOS.Platform;
using System.ServiceModel.Description;

namespace VideoOS.EventServer.Communication.Configuration
{
    /// <summary>
    /// ConfigurationClientFactory picks this class for every server type other than "XPE". Callers
    /// hold it as ConfigurationClient, so the public members here that are not overrides can only
    /// be reached after a cast to this type.
    /// </summary>
    public class ConfigurationClientCredentials: ConfigurationClient
    {
        /// <summary>
        /// Limit on the number of objects one message may serialize or deserialize. CreateClient
        /// copies it into every operation's DataContractSerializerOperationBehavior, whose WCF
        /// default is 65536.
        /// </summary>
        private const int MAX_ITEMS = 1000000;

        /// <summary>
        /// The current proxy, created by the constructor and reassigned by CreateClient each time a
        /// call fails with attempts left, so State and Close always act on the newest proxy.
        /// </summary>
        private ConfigurationCommandCredentialsClient _client;
        /// <summary>
        /// Built once in the constructor and reused for every rebuilt proxy, so quota and security
        /// settings stay the same across retries.
        /// </summary>
        private WSHttpBinding _binding;
        /// <summary>
        /// Absolute URI of Central/ConfigurationServiceCredentials under the event server address,
        /// resolved once and kept for CreateClient.
        /// </summary>
        private string _alarmServiceUri;

        /// <summary>
        /// Message buffer size
        /// </summary>
        readonly int MESSAGE_BUFFER_SIZE = 500000000;

        /// <summary>
        /// init
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="eventServerAddr"></param>
        public ConfigurationClientCredentials(ServerId serverId, string eventServerAddr, int eventServerVersion)
        {
            // Message security signs and encrypts each SOAP message itself, so the protection does
            // not depend on the event server address using HTTPS.
            _binding = new WSHttpBinding(SecurityMode.Message);
            // All size limits share the value 500000000, about 477 MiB, so large alarm, sound or
            // event-type payloads are not rejected by the binding's default limit of 65536 bytes
            // for a received message.
            _binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            // Reader quotas bound the XML reader separately from the message size. MaxDepth also
            // gets 500000000, which in effect removes the nesting limit.
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            _binding.Security.Mode = SecurityMode.Message;
            _binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            _binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;

            // The caller is authenticated with Windows credentials carried inside the message;
            // CreateClient supplies them from the platform login.
            _binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // Without a security context session each call authenticates on its own, so a proxy
            // rebuilt after a failure has no session to set up again.
            _binding.Security.Message.EstablishSecurityContext = false;
            // The service credential is obtained by negotiation with the server rather than
            // configured on the client. Together with the SPN identity set in CreateClient, this
            // lets Windows authentication identify the service.
            _binding.Security.Message.NegotiateServiceCredential = true;

            // Relative resolution keeps the base path only when the address ends with a slash. A
            // base path ending in /es has the segment es replaced, giving
            // /Central/ConfigurationServiceCredentials at the root, while /es/ gives
            // /es/Central/ConfigurationServiceCredentials.
            _alarmServiceUri = new Uri(new Uri(eventServerAddr), "Central/ConfigurationServiceCredentials").AbsoluteUri;
            // Stored so the value can be reported through the overridden property; CreateClient
            // does not use it.
            this.EventServerVersion = eventServerVersion;
            // Must run last because it reads both _binding and _alarmServiceUri. After this call,
            // _client is never null.
            CreateClient();
        }

        /// <summary>
        /// A getter-only override, so the value is fixed by the constructor for the object's
        /// lifetime.
        /// </summary>
        public override int EventServerVersion
        {
            get;
        }

        /// <summary>
        /// Adds a new alarm definition to the data base and registers it as an event type
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition made by the user</param>
        /// <returns></returns>
        public override bool CreateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            // Retry pattern shared by every operation below. The post-decrement makes the loop
            // test 3, 2 and 1, so there are at most three attempts. After a failure in attempt one
            // or two, retriesLeft is 2 or 1, so the proxy is rebuilt and the call sent again.
            // After attempt three it is 0, and the exception is rethrown unchanged.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Any exception, including a fault returned by the service, leads to a retry,
                    // so a create request can reach the server up to three times.
                    return _client.CreateAlarmDefinition(alarmDefinition);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Update an existing alarm definition.
        /// createTime, modifyTime and CreatedBy are ignored and can be omitted
        /// </summary>
        /// <param name="alarmDefinition">The alarm definition made by the user</param>
        /// <returns></returns>
        public override bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The service's own result is returned. A false answer is passed back as is
                    // and is not retried; only exceptions cause a retry.
                    return _client.UpdateAlarmDefinition(alarmDefinition);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes the alarm definition with the specified id
        /// </summary>
        /// <param name="alarmDefinitionId"></param>
        /// <returns></returns>
        public override bool DeleteAlarmDefinition(Guid alarmDefinitionId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The id is passed through unchecked; an empty Guid goes to the server like
                    // any other value.
                    return _client.DeleteAlarmDefinition(alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Gets an existing alarm definition
        /// </summary>
        /// <param name="alarmDefinitionId"></param>
        /// <returns>the definition or null</returns>
        public override AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // A null from the service is returned directly, because the retry loop reacts
                    // only to exceptions and never to a null result.
                    return _client.GetAlarmDefinition(alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets all alarm definitions
        /// </summary>
        /// <returns></returns>
        public override AlarmDefinition[] GetAlarmDefinitions()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The whole array arrives in one message, which is why the binding quotas and
                    // MAX_ITEMS are raised.
                    return _client.GetAlarmDefinitions();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a new timeprofile definition to the database
        /// </summary>
        /// <param name="CreateTimeProfileDefinition">The timeprofile definition to be created</param>
        /// <returns></returns>
        public override bool CreateTimeProfileDefinition(TimeProfileDefinition CreateTimeProfileDefinition)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // As with the alarm-definition writes, any exception causes the request to be
                    // sent again on a fresh proxy, up to three sends in all.
                    return _client.CreateTimeProfileDefinition(CreateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Update an existing timeprofile definition in the database.
        /// createTime, modifyTime and CreatedBy are ignored and can be omitted
        /// </summary>
        /// <param name="UpdateTimeProfileDefinition">The timeprofile definition to be updated</param>
        /// <returns></returns>
        public override bool UpdateTimeProfileDefinition(TimeProfileDefinition UpdateTimeProfileDefinition)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The definition object is sent as given; the same instance is reused for each
                    // attempt.
                    return _client.UpdateTimeProfileDefinition(UpdateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes a timeprofile definition from the database.
        /// </summary>
        /// <param name="timeprofileDefinitionId"></param>
        /// <returns></returns>
        public override bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The id is forwarded unchanged; a false result from the service ends the loop
                    // without a retry.
                    return _client.DeleteTimeProfileDefinition(timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Gets an existing timeprofile definition
        /// </summary>
        /// <param name="timeprofileDefinitionId"></param>
        /// <returns>the definition or null</returns>
        public TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            // This method is not an override, so it can only be reached through this concrete
            // type, not through a ConfigurationClient reference such as the one the factory
            // returns.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.GetTimeProfileDefinition(timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets all timeprofile definitions
        /// </summary>
        /// <returns></returns>
        public override TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Like the other bulk getters, this depends on the raised
                    // MaxReceivedMessageSize and MAX_ITEMS for large result sets.
                    return _client.GetTimeProfileDefinitions();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the general settings from the database.
        /// </summary>
        /// <returns></returns>
        public override GeneralSettings GetGeneralSettings()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.GetGeneralSettings();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Changes the general settings in the database.
        /// </summary>
        /// <param name="generalSettings"></param>
        /// <returns></returns>
        public override bool SetGeneralSettings(GeneralSettings generalSettings)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The settings object is sent unchanged on each attempt. Any exception
                    // triggers a resend, so the service may receive the same settings more than
                    // once.
                    return _client.SetGeneralSettings(generalSettings);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Resets all settings in the database.
        /// </summary>
        /// <returns></returns>
        public bool ResetGeneralSettings()
        {
            // This method is not an override, so it is only reachable through this concrete type.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.ResetGeneralSettings();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Returns defined sounds
        /// </summary>
        /// <returns></returns>
        public override SoundConfigurationItem[] GetSoundConfiguration()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The items come back from the service as they are returned; only an exception
                    // changes the flow.
                    return _client.GetSoundConfiguration();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return new SoundConfigurationItem[0];
        }

        /// <summary>
        /// Uploads a sound to the server, identified by the id member of soundData
        /// </summary>
        /// <param name="soundData">Sound to be uploaded</param>
        /// <returns></returns>
        public bool UploadSound(SoundDataItem soundData)
        {
            // This method is not an override. The whole SoundDataItem is sent in a single message,
            // within the 500000000 limits set on the binding.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.UploadSound(soundData);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes sound with specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteSound(Guid id)
        {
            // This method is not an override, so it is only reachable through this concrete type.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.DeleteSound(id);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Downloads sound with specified id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override SoundDataItem DownloadSound(Guid id)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The returned SoundDataItem arrives in one message, bounded by
                    // MaxReceivedMessageSize.
                    return _client.DownloadSound(id);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets all event types.
        /// </summary>
        /// <returns></returns>
        public override EventType[] GetEventTypes()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The culture name is read from the calling thread's UI culture on each
                    // attempt, so the results are localized for whichever thread makes the call.
                    return _client.GetEventTypes(Thread.CurrentThread.CurrentUICulture.Name);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets all event types in a specific culture.
        /// </summary>
        /// <param name="culture">The culture</param>
        /// <returns></returns>
        public override EventType[] GetEventTypes(CultureInfo culture)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // A null culture fails at culture.Name inside the try block. It therefore goes
                    // through all three attempts and two proxy rebuilds before the
                    // NullReferenceException propagates.
                    return _client.GetEventTypes(culture.Name);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the event types grouped in groups
        /// </summary>
        /// <returns></returns>
        public override EventTypeGroup[] GetEventTypeGroups()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Uses the same source of culture as GetEventTypes(), the calling thread's UI
                    // culture.
                    return _client.GetEventTypeGroups(Thread.CurrentThread.CurrentUICulture.Name);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Get all event types that the current user has configure right for
        /// </summary>
        /// <param name="sourceId">Source Id</param>
        /// <param name="languageId">Language id, null for neutral language</param>
        /// <returns></returns>
        public override EventType[] GetEventTypesForUser(Guid sourceId, string languageId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // languageId is forwarded unchanged, so its null case is handled by the
                    // service.
                    return _client.GetEventTypesForUser(sourceId, languageId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        	return null;
        }

        /// <summary>
        /// Gets domain objects plus associated domain descriptions for "Disable Alarm"
        /// </summary>
        /// <param name="languageId"></param>
        /// <returns></returns>
        public override DisableAlarmItem[] GetDisableAlarmItems(string languageId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // languageId is passed as given, with no local check or default.
                    return _client.GetDisableAlarmItems(languageId);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Add a collection of disable alarm items into database
        /// </summary>
        /// <param name="disableAlarmItems"></param>
        public override void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Void operations leave the loop with break on success. A failure follows the
                    // same rule: rebuild the proxy and retry, or rethrow on the third failure.
                    _client.AddDisableAlarmItems(disableAlarmItems);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Make changes to disable alarm item in the data base
        /// </summary>
        /// <param name="disableAlarmItem"></param>
        public override void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The item is sent as given; a resend after a failure uses the same object.
                    _client.ModifyDisableAlarmItem(disableAlarmItem);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Delete disable alarm item from database
        /// </summary>
        /// <param name="sourceId"></param>
        /// <param name="disableAlarmItemId"></param>
        public override void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Both ids go to the service unchanged.
                    _client.DeleteDisableAlarmItem(sourceId, disableAlarmItemId);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }
        /// <summary>
        /// Every call here authenticates per message, so resending the heartbeat through a rebuilt
        /// proxy needs no extra session setup.
        /// </summary>
        public override HeartbeatResp ClientSessionHeartbeat(HeartbeatParams heartbeatParams)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.ClientSessionHeartbeat(heartbeatParams);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        public override UpdateEventsExpirationResp UpdateEventsExpiration(UpdateEventsExpirationParams updateEventsExpirationParams)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The response object from the service is returned as is.
                    return _client.UpdateEventsExpiration(updateEventsExpirationParams);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        public override GetEventRetentionResp GetEventRetention(GetEventRetentionParams getEventRetentionParams)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The parameters object is forwarded unchanged, and the service's response is
                    // returned directly.
                    return _client.GetEventRetention(getEventRetentionParams);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        public override GetDefaultEventRetentionResp GetDefaultEventRetention(GetDefaultEventRetentionParams getDefaultEventRetentionParams)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Follows the same three-attempt loop; a null response from the service is
                    // returned to the caller.
                    return _client.GetDefaultEventRetention(getDefaultEventRetentionParams);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        public override SetEventRetentionResp SetEventRetention(SetEventRetentionParams setEventRetentionParams)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Any exception leads to a resend, so the same retention request may reach the
                    // service up to three times.
                    return _client.SetEventRetention(setEventRetentionParams);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }


        /// <summary>
        /// Get all suppressStatus saved in database
        /// </summary>
        /// <returns></returns>
        public override SuppressStatusItem[] GetSuppressStatusItems()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The whole array arrives in one message, within the raised quotas.
                    return _client.GetSuppressStatusItems();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Add a collection of SuppressStatus into database
        /// </summary>
        /// <param name="suppressStatusItems"></param>
        public override void AddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // A batch add sent again after a failure carries the full array once more.
                    _client.AddSuppressStatusItems(suppressStatusItems);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Make changes to SuppressStatus in the data base
        /// </summary>
        /// <param name="suppressStatusItem"></param>
        public override void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // The item is forwarded unchanged to the proxy.
                    _client.ModifySuppressStatusItem(suppressStatusItem);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Delete SuppressStatus item from database
        /// </summary>
        /// <param name="sourceId"></param>
        /// <param name="suppressStatusItemId"></param>
        public override void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId)
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Both ids are passed through as given.
                    _client.DeleteSuppressStatusItem(sourceId, suppressStatusItemId);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Gets all exiting mappings between alarm priorities and sounds (item1 of tuple = alarm priority id; item2 of tuple = sound id).
        /// A sound id can occur several times as the same sound could be used on different priority levels 
        /// </summary>
        /// <returns></returns>
        public override Tuple<Guid, Guid>[] GetPrioritySoundMappings()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    // Each tuple holds a priority id followed by a sound id, in the order the
                    // service returns them.
                    return _client.GetPrioritySoundMappings();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Sets sound mappings for a given alarm priority id / sound id pair item1 of tuple = alarm priority id; item2 of tuple = sound id). 
        /// A sound id can occur several times as the same sound could be used on different priority levels
        /// </summary>
        /// <param name="mappings"></param>
        public void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings)
        {
            // This method is not an override, so it is only reachable through this concrete type.
            // It uses the void form of the loop, which leaves with break on success.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    _client.SetPrioritySoundMappings(mappings);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Gets the current settings for handling alarm attachments and storage size.
        /// </summary>
        /// <returns></returns>
        public override AlarmDataSettings GetAlarmDataSettings()
        {
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.GetAlarmDataSettings();
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the alarm data settings.
        /// </summary>
        /// <param name="alarmDataSettings"></param>
        public void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings)
        {
            // This method is not an override, so callers holding a ConfigurationClient must cast
            // to reach it.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    _client.SetAlarmDataSettings(alarmDataSettings);
                    break;
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Returns the different groups of properties with associated values from the server. Currently only subgroups are supported.
        /// </summary>
        /// <param name="key">The path for querying, currently only '\' as sub group seperator</param>
        /// <returns>A list of properties</returns>
        public KeyValuePair<string, string>[] GetAlarmProperties(string key)
        {
            // This method is not an override. It forwards key unchanged to the proxy's
            // GetActiveProperties operation.
            int retriesLeft = 3;
            while (retriesLeft-- > 0)
            {
                try
                {
                    return _client.GetActiveProperties(key);
                }
                catch (Exception)
                {
                    if (retriesLeft == 0)
                        throw;
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Open client
        /// </summary>
        public void OpenClient()
        {
            // An empty catch does not stop a ThreadAbortException: the runtime raises it again at
            // the end of the catch block unless Thread.ResetAbort is called.
            try
            {
                if (_client.State == CommunicationState.Opening && _client.State == CommunicationState.Opened)
                {
                    _client.Open();
                    var currentState = _client.State;
                    if (currentState == CommunicationState.Opening)
                    {
                        currentState = _client.State;
                    }                    
                }
            }
            catch (ThreadAbortException)
            {                
            }
            catch (Exception)
            {
                // The bare throw rethrows the caught exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Gets current state of connection
        /// </summary>
        public override CommunicationState State
        {
            get
            {
                // Reads the current proxy, so right after a retry rebuild it reports the new
                // proxy's state rather than that of the proxy that failed.
                return _client.State;
            }
        }

        /// <summary>
        /// Close client connection. 
        /// </summary>
        public override void Close()
        {
            // The base class's close runs before this proxy is closed.
            base.Close();
            // Only an Opened proxy is closed here; a proxy in the Created, Faulted or Closed state
            // is left as it is.
            if (_client.State == CommunicationState.Opened)
            {
                try
                {
                    // Close waits for a graceful shutdown and can throw, for example on a timeout
                    // or a communication error.
                    _client.Close();
                }
                catch (Exception)
                {
                    // Abort tears the channel down at once without a shutdown exchange, so a
                    // failed graceful close still releases the proxy.
                    _client.Abort();
                }
            }
        }


        /// <summary>
        /// Creates the service client using the current login credentials
        /// </summary>
        private void CreateClient()
        {
	        // The SPN identity names the service principal the client expects during Windows
	        // negotiation. The binding and URI are the ones fixed by the constructor, so every
	        // rebuilt proxy targets the same endpoint.
	        _client = new ConfigurationCommandCredentialsClient(
                                                                _binding,
                                                                new EndpointAddress(new Uri(_alarmServiceUri),
                                                                EndpointIdentity.CreateSpnIdentity("CentralServerAlarmCommand"))
                                                                );
            // The credential is read from the platform at each rebuild, so a retry uses whichever
            // login credential is current at that moment.
            _client.ClientCredentials.Windows.ClientCredential = VideoOS.Platform.EnvironmentManager.Instance.LoginNetworkCredential;

            // Operation behaviors must be changed before the proxy opens its channel. Doing it
            // here, right after construction, covers every operation in the contract.
            foreach (OperationDescription op in _client.Endpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                    as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    // Raises the object-graph limit to MAX_ITEMS so that large arrays of
                    // definitions or event types are not rejected during deserialization.
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
        }
	}
}
