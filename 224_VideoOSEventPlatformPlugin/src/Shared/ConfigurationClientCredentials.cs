/*
 * Wraps a WCF client for the event server's credentials-based configuration service, forwarding
 * calls for alarm definitions, time profiles, general settings, sounds, event types, disable-alarm
 * rules, priority sound mappings, alarm data settings and alarm properties. The constructor builds
 * one WSHttpBinding with Windows message security and large quotas, resolves the service URI, then
 * calls CreateClient, which sets the _client that every other member reads. Every service call
 * except OpenClient and Close runs the same retry loop: on any exception it replaces _client
 * through CreateClient and tries again, rethrowing after the third failed attempt. The binding and
 * URI are shared by every client the instance creates.
 */
namespace VideoOS.Event.PlatformPlugin.Shared
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Threading;
    using VideoOS.Event.PlatformPlugin.ConfigurationClient;
    using VideoOS.Platform;
    using ConfigurationCommandCredentialsClient = VideoOS.Event.PlatformPlugin.ConfigurationClient.ConfigurationCommandCredentialsClient;

    /// <summary>
    /// Configuration client wrapping ConfigurationCommandCredentialsClient to retry operations upon failure
    /// </summary>
    public class ConfigurationClientCredentials : IConfigurationClient
    {
        /// <summary>
        /// Upper bound on the objects one message may deserialize; CreateClient writes it into
        /// MaxItemsInObjectGraph on each operation that has a DataContractSerializer behavior, so
        /// every new client gets it.
        /// </summary>
        private const int MAX_ITEMS = 1000000;
        /// <summary>
        /// CreateClient replaces this after a failed call, so it is not readonly, and any member
        /// reading it sees the most recently created client.
        /// </summary>
        private ConfigurationCommandCredentialsClient _client;
        /// <summary>
        /// Built once in the constructor and reused by every client CreateClient makes, so quota
        /// and security settings stay identical across retries.
        /// </summary>
        private readonly WSHttpBinding _binding;
        /// <summary>
        /// Absolute service URI, resolved once from the event server address and reused by each
        /// CreateClient call.
        /// </summary>
        private readonly string _alarmServiceUri;
        /// <summary>
        /// The value 500,000,000 serves both as a byte limit (message size, buffer pool, bytes per
        /// read) and as a count limit (array length, name table characters, nesting depth, string
        /// length).
        /// </summary>
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;

        /// <summary>
        /// Initializes new instance of the ConfigurationClientCredentials class.
        /// </summary>
        /// <param name="serverId">The name of the configuration server.</param>
        /// <param name="eventServerAddr">Web address of the event server.</param>
        /// <param name="eventServerVersion">The version of the event server.</param>
        public ConfigurationClientCredentials(ServerId serverId, string eventServerAddr, int eventServerVersion)
        {
            // With message-level security, the SOAP messages themselves are signed and encrypted
            // using Windows credentials, rather than relying on HTTPS transport security.
            _binding = new WSHttpBinding(SecurityMode.Message);
            // The receive limits and reader quotas below are all raised to the same value, so
            // large definition lists or sound data up to that size are not rejected on receive.
            _binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            _binding.Security.Mode = SecurityMode.Message;
            _binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            _binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            // The client authenticates with its Windows identity; the credential itself is
            // assigned to each new client in CreateClient.
            _binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // False means no secure conversation session is set up, so each call carries its own
            // security rather than a session token.
            _binding.Security.Message.EstablishSecurityContext = false;
            // The service credential is obtained by negotiation at call time instead of being
            // configured on the client.
            _binding.Security.Message.NegotiateServiceCredential = true;
            // Resolution follows System.Uri rules: if the event server address path ends without a
            // slash, its last segment is replaced by Central/ConfigurationServiceCredentials, and
            // with a trailing slash it is kept. An address that is not an absolute URI throws
            // UriFormatException here.
            _alarmServiceUri = new Uri(new Uri(eventServerAddr), "Central/ConfigurationServiceCredentials").AbsoluteUri;
            EventServerVersion = eventServerVersion;
            // Must run last, because CreateClient reads _binding and _alarmServiceUri, which are
            // both set above.
            CreateClient();
        }

        /// <summary>
        /// Gets the version of the event server.
        /// </summary>
        public int EventServerVersion { get; private set; }

        /// <summary>
        /// Create a new alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">AlarmDefinition object describing the new alarm.</param>
        /// <returns>Value indicating success.</returns>
        public bool CreateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            // This loop makes three attempts in total. retries drops from 3 to 2 before the first
            // try, from 2 to 1 before the second and from 1 to 0 before the third. Only a failure
            // when retries is already 0 rethrows, so at most two fresh clients are created.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // A successful call returns the service's own result, so a false here comes
                    // from the server, not from a failed connection.
                    return _client.CreateAlarmDefinition(alarmDefinition);
                }
                catch (Exception)
                {
                    // On the third failure, the bare throw passes the original exception and its
                    // stack trace on to the caller unchanged.
                    if (retries == 0)
                    {
                        throw;
                    }

                    // Any exception, not only a communication error, leads to a new client before
                    // the next attempt.
                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Update an existing alarm definition.
        /// </summary>
        /// <param name="alarmDefinition">AlarmDefinition object describing the updated alarm.</param>
        /// <returns>Value indicating success.</returns>
        public bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            // This uses the same three-attempt loop as CreateAlarmDefinition. If the server
            // applied the update but the reply failed, the same request is sent again unchanged.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.UpdateAlarmDefinition(alarmDefinition);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Delete an existing alarm definition.
        /// </summary>
        /// <param name="alarmDefinitionId">Guid for the alarm definition to delete.</param>
        /// <returns>Value indicating success.</returns>
        public bool DeleteAlarmDefinition(Guid alarmDefinitionId)
        {
            // Deletion by Guid is retried like the other calls, with up to two client recreations
            // before the exception reaches the caller.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.DeleteAlarmDefinition(alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Get an alarm definition. 
        /// </summary>
        /// <param name="alarmDefinitionId">Guid to the alarm.</param>
        /// <returns>AlarmDefinition object representing the alarm.</returns>
        public AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId)
        {
            // Returns whatever the service returns for the Guid, passed through without checks.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetAlarmDefinition(alarmDefinitionId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Get all alarm definitions
        /// </summary>
        /// <returns>Collection of AlarmDefinition objects</returns>
        public AlarmDefinition[] GetAlarmDefinitions()
        {
            // The full list arrives in one reply, which is subject to MAX_ITEMS and the raised
            // reader quotas.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetAlarmDefinitions();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Create a new TimeProfile definition
        /// </summary>
        public bool CreateTimeProfileDefinition(TimeProfileDefinition CreateTimeProfileDefinition)
        {
            // The parameter has the same name as the method; inside the body that name refers to
            // the TimeProfileDefinition argument.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.CreateTimeProfileDefinition(CreateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Update an existing TimeProfile definition
        /// </summary>
        public bool UpdateTimeProfileDefinition(TimeProfileDefinition UpdateTimeProfileDefinition)
        {
            // Same naming as the create method: the parameter shadows the method name and is sent
            // as is.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.UpdateTimeProfileDefinition(UpdateTimeProfileDefinition);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Delete an existing TimeProfile definition
        /// </summary>
        public bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            // Retried like the alarm definition delete; a Guid the first attempt already removed
            // is sent again on the next attempt.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.DeleteTimeProfileDefinition(timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Get an alarm TimeProfile definition. 
        /// </summary>
        public TimeProfileDefinition GetTimeProfileDefinition(Guid timeprofileDefinitionId)
        {
            // No caching is done; every call asks the service through the current client.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetTimeProfileDefinition(timeprofileDefinitionId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Get all TimeProfile definitions
        /// </summary>
        public TimeProfileDefinition[] GetTimeProfileDefinitions()
        {
            // Like GetAlarmDefinitions, returns the entire collection from one service call.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetTimeProfileDefinitions();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }


        /// <summary>
        /// Get the general settings.
        /// </summary>
        public GeneralSettings GetGeneralSettings()
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetGeneralSettings();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Change the general settings.
        /// </summary>
        /// <param name="generalSettings">collection of general settings items</param>
        /// <returns>Value indicating success.</returns>
        public bool SetGeneralSettings(GeneralSettings generalSettings)
        {
            // Sends the whole GeneralSettings object; the service's boolean result is passed back
            // unchanged.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.SetGeneralSettings(generalSettings);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }


        /// <summary>
        /// Reset the general settings to default values.
        /// </summary>
        /// <returns>Value indicating success.</returns>
        public bool ResetGeneralSettings()
        {
            // Takes no argument; the reset is carried out by the service, and only its boolean
            // result is returned.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.ResetGeneralSettings();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }


        /// <summary>
        /// Gets the sound configuration
        /// </summary>
        public SoundConfigurationItem[] GetSoundConfiguration()
        {
            // The sound list comes from the service as an array, which the loop returns directly
            // or rethrows after three failures.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetSoundConfiguration();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return new SoundConfigurationItem[0];
        }

        /// <summary>
        /// Uploads sound
        /// </summary>
        public bool UploadSound(SoundDataItem soundData)
        {
            // MaxReceivedMessageSize on this binding limits what the client receives, such as
            // DownloadSound replies, not what UploadSound sends.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.UploadSound(soundData);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the sound
        /// </summary>
        public bool DeleteSound(Guid id)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.DeleteSound(id);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return false;
        }

        /// <summary>
        /// Downloads sound
        /// </summary>
        public SoundDataItem DownloadSound(Guid id)
        {
            // The downloaded SoundDataItem arrives in the reply, so it must fit within the
            // binding's 500,000,000-byte receive limit.
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.DownloadSound(id);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Get all configured event types.
        /// </summary>
        /// <returns>Collection of event types.</returns>
        public EventType[] GetEventTypes()
        {
            // Uses the calling thread's UI culture, so results can differ by thread; the overload
            // below does the retrying.
            return GetEventTypes(Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Get all configured event types.
        /// </summary>
        /// <param name="culture">The culture on which the event types returned should be based</param>
        /// <returns>Collection of event types for the culture.</returns>
        public EventType[] GetEventTypes(CultureInfo culture)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // Only culture.Name is sent. A null culture throws NullReferenceException
                    // inside the try, so the call is retried with two new clients and then
                    // rethrown.
                    return _client.GetEventTypes(culture.Name);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Getting groups for all configured event types for calling user.
        /// </summary>
        /// <returns>Collection of event types for user</returns>
        public EventTypeGroup[] GetEventTypeGroups()
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // Reads the calling thread's UI culture on every attempt, not once before the
                    // loop.
                    return _client.GetEventTypeGroups(Thread.CurrentThread.CurrentUICulture.Name);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Getting all configured event types for calling user.
        /// </summary>
        /// <param name="sourceId">Source-id for events returned</param>
        /// <param name="languageId">Language-id for events returned</param>
        /// <returns>Collection of event types for user</returns>
        public EventType[] GetEventTypesForUser(Guid sourceId, string languageId)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // languageId is passed through as given, unlike GetEventTypes, which derives
                    // the name from a CultureInfo.
                    return _client.GetEventTypesForUser(sourceId, languageId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }




        /// <summary>
        /// Getting all configured DisableAlarmItem
        /// </summary>
        /// <returns>Collection of DisableAlarmItem</returns>
        public DisableAlarmItem[] GetDisableAlarmItems(string languageId)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // The language id string goes to the service unchanged; the loop adds no
                    // defaulting.
                    return _client.GetDisableAlarmItems(languageId);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Add a new DisableAlarmItem
        /// </summary>
        public void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // This service call returns nothing, so the explicit return below is what ends
                    // the loop on success; without it the call would be repeated up to three
                    // times.
                    _client.AddDisableAlarmItems(disableAlarmItems);
                    return;
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

        }

        /// <summary>
        /// Modify an existing Disable Alarm State
        /// </summary>
        public void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // Same pattern as AddDisableAlarmItems: the return leaves the loop after one
                    // successful call.
                    _client.ModifyDisableAlarmItem(disableAlarmItem);
                    return;
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }
        }


        /// <summary>
        /// Delete a Disable alarm rule for a item
        /// </summary>
        public void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    // Both the source Guid and the item Guid are sent, and a retry sends the same
                    // pair again.
                    _client.DeleteDisableAlarmItem(sourceId, disableAlarmItemId);
                    return;
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Retrieves the mappings as an array of Guid pairs using the same three-attempt loop.
        /// </summary>
        public Tuple<Guid, Guid>[] GetPrioritySoundMappings()
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetPrioritySoundMappings();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        /// <summary>
        /// Sends the whole mapping array in one call, so a retry resends the entire array.
        /// </summary>
        public void SetPrioritySoundMappings(Tuple<Guid, Guid>[] mappings)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    _client.SetPrioritySoundMappings(mappings);
                    return;
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }
        }


        /// <summary>
        /// Returns the service's AlarmDataSettings, or rethrows the last exception after three
        /// attempts.
        /// </summary>
        public AlarmDataSettings GetAlarmDataSettings()
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetAlarmDataSettings();
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }
        /// <summary>
        /// This setter returns nothing, so like the other such calls it needs the return inside try
        /// to stop after one success.
        /// </summary>
        public void SetAlarmDataSettings(AlarmDataSettings alarmDataSettings)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    _client.SetAlarmDataSettings(alarmDataSettings);
                    return;
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }
        }

        /// <summary>
        /// Forwards key to the service's GetActiveProperties operation and returns its key/value
        /// pairs unchanged.
        /// </summary>
        public System.Collections.Generic.KeyValuePair<string, string>[] GetAlarmProperties(string key)
        {
            for (int retries = 3; retries-- > 0;)
            {
                try
                {
                    return _client.GetActiveProperties(key);
                }
                catch (Exception)
                {
                    if (retries == 0)
                    {
                        throw;
                    }

                    CreateClient();
                }
            }

            return null;
        }

        #region IConfigurationClient

        /// <summary>
        /// Setup and Opens the underlying client connection.
        /// </summary>
        public void OpenClient()
        {
            try
            {
                if ((_client.State == CommunicationState.Opening) && (_client.State == CommunicationState.Opened))
                {
                    _client.Open();
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Return the state of the underlying client connection.
        /// </summary>
        public CommunicationState State
        {
            // Reports the state of whichever client is current, which changes once a retry has
            // replaced _client.
            get { return _client.State; }
        }


        /// <summary>
        /// Close the underlying connection.
        /// </summary>
        public void Close()
        {
            // Only an Opened client is closed; a client in Created, Faulted or any other state is
            // left as it is.
            if (_client.State == CommunicationState.Opened)
            {
                try
                {
                    _client.Close();
                }
                catch (Exception)
                {
                    // Close can throw while shutting down; Abort then tears the channel down at
                    // once, without the graceful close handshake.
                    _client.Abort();
                }
            }
        }

        #endregion

        /* Private methods
         * ========================================= */

        /// <summary>
        /// Create a new underlying client.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Object disposed in OpenClient() if not properly opened")]
        private void CreateClient()
        {
            // The SPN identity tells Windows authentication which service principal name to expect
            // for the server; the binding and URI are shared, and only the client object is new.
            _client = new ConfigurationCommandCredentialsClient(_binding, new EndpointAddress(new Uri(_alarmServiceUri), EndpointIdentity.CreateSpnIdentity("CentralServerAlarmCommand")));
            // Reads the login credential every time, so a recreated client picks up whatever
            // credential EnvironmentManager holds at that moment.
            _client.ClientCredentials.Windows.ClientCredential = EnvironmentManager.Instance.LoginNetworkCredential;

            // Increase allowed number of XML items
            foreach (OperationDescription operation in _client.Endpoint.Contract.Operations)
            {
                // Find returns null when an operation has no DataContractSerializer behavior, and
                // such operations keep their default item limit.
                var serializerOperationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                if (serializerOperationBehavior != null)
                {
                    // The object-graph limit is set per operation because it lives on the
                    // serializer behavior, not on the binding.
                    serializerOperationBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
        }
    }
}
