/*
 * Gives callers typed access to an event server's token-authenticated configuration service over a
 * SOAP HTTP binding. It covers alarm and time profile definitions, general settings, sounds, event
 * types, disabled-alarm and suppressed-status items, event retention, session heartbeats and alarm
 * data settings. The constructor builds one binding and one endpoint address and keeps them, and
 * CreateClient builds a service proxy from them into the shared _client field. Each service-call
 * method looks up the login settings for the stored server id and passes their token as the first
 * argument. On any exception it rebuilds the proxy and tries again, up to three calls in all, then
 * rethrows. OpenClient, State and Close act on whichever proxy _client holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.EventServer.Communication.Configuration
{
    /// <summary>
    /// Configuration client for updating server configuration using the client token. This is endpoint used by 
    /// external clients/plugins sending event server related requests to EventServer. 
    /// </summary>
    public class ConfigurationClientToken: ConfigurationClient
    {
        /// <summary>
        /// This one limit is used for the received message size, both buffer sizes and all five
        /// reader quotas, MaxDepth included. MaxReceivedMessageSize and MaxBufferSize therefore
        /// stay equal, which BasicHttpBinding requires in its default buffered transfer mode.
        /// Changing this value changes every limit together.
        /// </summary>
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;   //~500MB

        /// <summary>
        /// Holds the current service proxy. CreateClient replaces it on every failed attempt, so
        /// callers should not keep a reference to it across calls, and State and Close only ever
        /// see the newest instance.
        /// </summary>
        private ConfigurationCommandTokenClient _client;
        /// <summary>
        /// Key for LoginSettingsCache. The token is looked up through it on every attempt rather
        /// than stored in this class.
        /// </summary>
        private ServerId _serverId;
        /// <summary>
        /// CreateClient writes this into MaxItemsInObjectGraph on each operation's data contract
        /// serializer behavior. That caps how many objects a single message may hold when it is
        /// serialized or deserialized.
        /// </summary>
        private const int MAX_ITEMS = 1000000;  // because we have to deal with lots of Devices; that breaks if customer has more than
                                                // this number of Devices
        private BasicHttpBinding _binding;
        /// <summary>
        /// Built once in the constructor together with _binding. Both are reused unchanged for
        /// every proxy that CreateClient makes, so settings applied to the binding after
        /// construction would also reach later proxies.
        /// </summary>
        private EndpointAddress _ep;

        /// <summary>
        /// Builds the service address and configures the binding, then creates the first proxy
        /// without opening it. A malformed eventServerAddr makes the Uri constructor throw here,
        /// before any field but the locals is set.
        /// </summary>
        public ConfigurationClientToken(ServerId serverId, string eventServerAddr, int eventServerVersion)
        {
            string url = new Uri(new Uri(eventServerAddr), "Central/ConfigurationServiceToken").AbsoluteUri;
            _serverId = serverId;
            // EventServerVersion has only a getter, so this assignment is the only place it is
            // set. The value is stored as given, without any check.
            EventServerVersion = eventServerVersion;

            _ep = new EndpointAddress(url);
            _binding = new BasicHttpBinding();
            // Each limit below takes MESSAGE_BUFFER_SIZE, so large configuration replies such as
            // long event type lists are not rejected by the binding's default quotas.
            _binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;

            // Reader quotas bound how the XML reader parses a message: array length, bytes per
            // read, name table size, nesting depth and string length. Here all of them get the
            // same large value.
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            // This call must follow the binding and endpoint setup, because CreateClient reads
            // both fields. The proxy is only created here; opening it is left to OpenClient or to
            // the first call.
            CreateClient(); 

        }

        public override int EventServerVersion { get; }

        /// <summary>
        /// Creates an alarm definition on the server and returns the service's bool result. The
        /// retry pattern here is shared by every service call below.
        /// </summary>
        public override bool CreateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            // The post-decrement runs the body at most three times. The checks are 3>0 (attempts
            // becomes 2), then 2>0 (becomes 1), then 1>0 (becomes 0). After the first and second
            // failures attempts is 2 and then 1, so the proxy is rebuilt. After the third failure
            // attempts is 0 and the exception is rethrown.
            for (int attempts = 3; attempts-- > 0;)
            {
                try
                {
                    // The lookup sits inside the try, so a token refreshed in the cache between
                    // attempts is used on the retry. A failing lookup also counts as a failed
                    // attempt.
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.CreateAlarmDefinition(ls.Token, alarmDefinition);
                }
                catch (Exception)
                {
                    // Only the third failure gets here with attempts at zero. A bare throw
                    // rethrows that last exception with its stack intact; the earlier exceptions
                    // are discarded.
                    if (attempts == 0)
                    {
                        throw;
                    }
                    // A WCF proxy whose channel has faulted cannot be used again, so a fresh one
                    // is built from the stored binding and endpoint before the next attempt. Every
                    // kind of exception leads here, not only communication faults.
                    CreateClient();
                }
            }
            // Each pass of the loop either returns the service result or reaches the rethrow on
            // its third failure. This line exists because the method must end with a return value.
            return false;
        }

        /// <summary>
        /// Follows the same three-attempt pattern as CreateAlarmDefinition and passes the
        /// definition unchanged to the service.
        /// </summary>
        public override bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.UpdateAlarmDefinition(ls.Token, alarmDefinition);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false;
        }

        public override bool DeleteAlarmDefinition(Guid alarmDefinitionId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.DeleteAlarmDefinition(ls.Token, alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whatever the service sends back for the id, which may be null. The trailing null
        /// return has the same role as the one in CreateAlarmDefinition.
        /// </summary>
        public override AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetAlarmDefinition(ls.Token, alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches all alarm definitions in one reply. A large list is accepted because of the
        /// raised buffer sizes and MAX_ITEMS.
        /// </summary>
        public override AlarmDefinition[] GetAlarmDefinitions()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetAlarmDefinitions(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// The parameter shares the method's name and is forwarded to the service as is.
        /// </summary>
        public override bool CreateTimeProfileDefinition(TimeProfileDefinition CreateTimeProfileDefinition)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.CreateTimeProfileDefinition(ls.Token, CreateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false; 
        }

        public override bool UpdateTimeProfileDefinition(TimeProfileDefinition UpdateTimeProfileDefinition)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.UpdateTimeProfileDefinition(ls.Token, UpdateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false; 
        }

        public override bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.DeleteTimeProfileDefinition(ls.Token, timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false; 
        }

        /// <summary>
        /// Unlike its neighbours this is not an override, so it is reachable only through a
        /// ConfigurationClientToken reference, not through the ConfigurationClient base type.
        /// </summary>
        public TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetTimeProfileDefinition(ls.Token, timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null; 
        }

        public override TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetTimeProfileDefinitions(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null; 
        }

        /// <summary>
        /// Reads the server's general settings with the current token, retried like every other
        /// call.
        /// </summary>
        public override GeneralSettings GetGeneralSettings()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetGeneralSettings(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        public override bool SetGeneralSettings(GeneralSettings generalSettings)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.SetGeneralSettings(ls.Token, generalSettings);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Also not an override. It is exposed only on this token client and returns the service's
        /// bool result.
        /// </summary>
        public bool ResetGeneralSettings()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.ResetGeneralSettings(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Retried like the other reads, but its fallback after the loop is an empty array rather
        /// than null.
        /// </summary>
        public override SoundConfigurationItem[] GetSoundConfiguration()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetSoundConfiguration(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            // An empty array, unlike the null fallbacks of the other array-returning methods.
            return new SoundConfigurationItem[] { };
        }

        /// <summary>
        /// The sound data travels in one message, so its serialized size must fit within
        /// MESSAGE_BUFFER_SIZE.
        /// </summary>
        public bool UploadSound(SoundDataItem soundData)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.UploadSound(ls.Token, soundData);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            return false;
        }

        public bool DeleteSound(Guid id)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.DeleteSound(ls.Token, id);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the sound item for the id as sent by the service. A large sound is bounded by
        /// the same message size limit as the upload.
        /// </summary>
        public override SoundDataItem DownloadSound(Guid id)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.DownloadSound(ls.Token, id);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// The language comes from the calling thread's UI culture, so the same call can return
        /// event type names in different languages depending on which thread runs it.
        /// </summary>
        public override EventType[] GetEventTypes()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    // The culture is read inside the try, so each retry uses the thread's culture
                    // at that moment.
                    return _client.GetEventTypes(ls.Token, Thread.CurrentThread.CurrentUICulture.Name);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// A null culture throws on culture.Name inside the try. That counts as a failed attempt,
        /// so the proxy is rebuilt twice before the exception is rethrown.
        /// </summary>
        public override EventType[] GetEventTypes(CultureInfo culture)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetEventTypes(ls.Token, culture.Name);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the calling thread's UI culture for group names, the same way the parameterless
        /// GetEventTypes does.
        /// </summary>
        public override EventTypeGroup[] GetEventTypeGroups()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetEventTypeGroups(ls.Token, Thread.CurrentThread.CurrentUICulture.Name);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Here the language id is passed through exactly as given; this method does not read it
        /// from the current thread.
        /// </summary>
        public override EventType[] GetEventTypesForUser(Guid sourceId, string languageId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetEventTypesForUser(ls.Token, sourceId, languageId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Forwards the language id and returns the service's array, which may be null.
        /// </summary>
        public override DisableAlarmItem[] GetDisableAlarmItems(string languageId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetDisableAlarmItems(ls.Token, languageId);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// A void operation: once the service call succeeds, the return leaves the retry loop.
        /// </summary>
        public override void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.AddDisableAlarmItems(ls.Token, disableAlarmItems);
                    // Without this return the loop would continue and send the same items again up
                    // to two more times.
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }            
        }

        /// <summary>
        /// Same void retry shape as AddDisableAlarmItems, for a single item.
        /// </summary>
        public override void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.ModifyDisableAlarmItem(ls.Token, disableAlarmItem);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }            
        }

        /// <summary>
        /// Both ids are forwarded unchanged; the service decides what happens if the item does not
        /// exist.
        /// </summary>
        public override void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.DeleteDisableAlarmItem(ls.Token, sourceId, disableAlarmItemId);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }       
        }
        /// <summary>
        /// Sends a session heartbeat with the current token. A failed heartbeat is resent on a
        /// rebuilt proxy up to two more times before the exception reaches the caller.
        /// </summary>
        public override HeartbeatResp ClientSessionHeartbeat(HeartbeatParams heartbeatParams)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.ClientSessionHeartbeat(ls.Token, heartbeatParams);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Forwards the expiration parameters and returns the service's response object unchanged.
        /// </summary>
        public override UpdateEventsExpirationResp UpdateEventsExpiration(UpdateEventsExpirationParams updateEventsExpirationParams)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.UpdateEventsExpiration(ls.Token, updateEventsExpirationParams);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Reads retention through the token service with the same three-attempt handling.
        /// </summary>
        public override GetEventRetentionResp GetEventRetention(GetEventRetentionParams getEventRetentionParams)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetEventRetention(ls.Token, getEventRetentionParams);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the default retention response from the service, or rethrows after three
        /// failures.
        /// </summary>
        public override GetDefaultEventRetentionResp GetDefaultEventRetention(GetDefaultEventRetentionParams getDefaultEventRetentionParams)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetDefaultEventRetention(ls.Token, getDefaultEventRetentionParams);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Applies retention settings and returns the service's response object.
        /// </summary>
        public override SetEventRetentionResp SetEventRetention(SetEventRetentionParams setEventRetentionParams)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.SetEventRetention(ls.Token, setEventRetentionParams);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }


        /// <summary>
        /// Lists suppressed status items with the current token; the result may be null if the
        /// service returns null.
        /// </summary>
        public override SuppressStatusItem[] GetSuppressStatusItems()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetSuppressStatusItems(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// The whole array is sent in one call, so a retry resends all items rather than only the
        /// ones not yet applied.
        /// </summary>
        public override void AddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.AddSuppressStatusItems(ls.Token, suppressStatusItems);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }            
        }

        public override void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.ModifySuppressStatusItem(ls.Token, suppressStatusItem);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }            
        }

        /// <summary>
        /// The source id and item id are forwarded together to identify the item to delete.
        /// </summary>
        public override void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.DeleteSuppressStatusItem(ls.Token, sourceId, suppressStatusItemId);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }         
        }

        /// <summary>
        /// Each tuple is one pair of Guids exactly as the service returns it; this method does not
        /// reorder or check them.
        /// </summary>
        public override Tuple<Guid, Guid>[] GetPrioritySoundMappings()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetPrioritySoundMappings(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the mappings through the service; not an override, so only available on this
        /// class.
        /// </summary>
        public void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.SetPrioritySoundMappings(ls.Token, mappings);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }         
        }

        /// <summary>
        /// Returns all alarm data settings, meaning categories, columns, priorities, reason codes
        /// and states, in one object.
        /// </summary>
        public override AlarmDataSettings GetAlarmDataSettings()
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetAlarmDataSettings(ls.Token);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }
            return null;
        }

        /// <summary>
        /// The void form of the pattern: the return after the call stops further attempts.
        /// </summary>
        public void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    _client.SetAlarmDataSettings(ls.Token, alarmDataSettings);
                    return;
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }            
        }

        /// <summary>
        /// Forwards the key to the service's GetActiveProperties operation and returns its
        /// key/value pairs unchanged.
        /// </summary>
        public KeyValuePair<string, string>[] GetAlarmProperties(string key)
        {
            for (int attempts = 3; attempts-- > 0; )
            {
                try
                {
                    LoginSettings ls = LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetActiveProperties(ls.Token, key);
                }
                catch (Exception)
                {
                    if (attempts == 0)
                    {
                        throw;
                    }
                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Opens the current proxy explicitly. If a retry later replaces _client, the new proxy is
        /// not opened by this method.
        /// </summary>
        public void OpenClient()
        {
            // Only ThreadAbortException is caught here. Any other failure from Open reaches the
            // caller, and no new proxy is built.
            try
            {
                _client.Open();
                if (_client.State == CommunicationState.Opening)
                {
                    //Opening synchronisation fix
                    CommunicationState cs = _client.State;
                }
            }
            catch (ThreadAbortException) { }
        }

        /// <summary>
        /// Reports the state of whichever proxy _client currently holds, so after a retry it
        /// describes the rebuilt proxy, not the one that failed.
        /// </summary>
        public override CommunicationState State
        {
            get
            {
                return _client.State;
            }
        }

        /// <summary>
        /// Close the client in a clean way..
        /// </summary>
        public override void Close()
        {
            // The base class is closed first, before the proxy connection.
            base.Close();

            // Make sure that we close the client connection in a clean way
            if (_client.State == CommunicationState.Opened)
            {
                try
                {
                    // A graceful close is tried only when the proxy is Opened. A proxy in any
                    // other state, such as Created or Faulted, is left as it is.
                    _client.Close();
                }
                catch (Exception)
                {
                    // If the graceful close throws, Abort tears the channel down at once, so Close
                    // does not pass that exception on.
                    _client.Abort();
                }
            }
        }

        /// <summary>
        /// Builds a new proxy into _client from the stored binding and endpoint address, then
        /// raises the object-graph limit on its operations. It is called from the constructor and
        /// from every failed attempt.
        /// </summary>
        private void CreateClient()
        {
            _client = new ConfigurationCommandTokenClient(_binding, _ep);
            // setup service for serizing large amounts of EventTypes
            foreach (OperationDescription op in _client.Endpoint.Contract.Operations)
            {
                // Operations without a data contract serializer behavior return null from Find and
                // are skipped.
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>()
                    as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    // This must be set before the proxy opens, because operation behaviors take
                    // effect when the channel is built.
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
            return;
        }
    }
}
