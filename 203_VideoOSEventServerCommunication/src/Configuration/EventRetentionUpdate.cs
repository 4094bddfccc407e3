/*
 * A process-wide singleton collects retention days from each registered provider type and sends
 * one UpdateEventsExpiration request after every registered provider has reported.
 * RegisterProvider has to come before SetRetentionValue. Each report removes its provider, and the
 * report that empties the set sends the request. It does so only when a client is given and at
 * least one value is not -1. All state changes happen under one lock.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Communication.Configuration
{
    public class EventRetentionUpdate
    {
        private List<ProviderType> _registeredProviders = new List<ProviderType>();
        private object _lockObject = new object();
        /// <summary>
        /// One request object is reused for every round; its values last until the next
        /// registration into an empty set resets them.
        /// </summary>
        private UpdateEventsExpirationParams _requestParams = new UpdateEventsExpirationParams();
        
        private static EventRetentionUpdate _instance = new EventRetentionUpdate();

        private EventRetentionUpdate(){}

        public static EventRetentionUpdate Instance
        {
            get { return _instance; }
        }

        public void RegisterProvider(ProviderType provider)
        {
            lock (_lockObject)
            {
                // Example: after EventServer and LPR register, SetRetentionValue(EventServer, 30)
                // leaves LPR pending, and SetRetentionValue(LPR, 7) sends 30, -1 and 7.
                if (_registeredProviders.Count == 0)
                {
                    _requestParams.DaysToKeepEventServerEvents = -1;
                    _requestParams.DaysToKeepAccessControlEvents = -1;
                    _requestParams.DaysToKeepLPREvents = -1;
                }
                if (!_registeredProviders.Contains(provider))
                    _registeredProviders.Add(provider);
            }
        }

        public void SetRetentionValue(ProviderType provider, int retentionValue, ConfigurationClient client)
        {
            lock (_lockObject)
            {
                // A report from a provider that is not registered, or has already reported, is
                // ignored, so a duplicate report changes nothing.
                if (_registeredProviders.Contains(provider))
                {
                    _registeredProviders.Remove(provider);
                    switch (provider)
                    {
                        case ProviderType.EventServer:
                            _requestParams.DaysToKeepEventServerEvents = retentionValue;
                            break;
                        case ProviderType.AccessControl:
                            _requestParams.DaysToKeepAccessControlEvents = retentionValue;
                            break;
                        case ProviderType.LPR:
                            _requestParams.DaysToKeepLPREvents = retentionValue;
                            break;
                    }
                    if (_registeredProviders.Count == 0)
                    {
                        // With a null client the round still ends, but the collected values are
                        // not sent.
                        if (client != null)
                        {
                            if (_requestParams.DaysToKeepEventServerEvents != -1
                                || _requestParams.DaysToKeepAccessControlEvents != -1
                                || _requestParams.DaysToKeepLPREvents != -1)
                            {
                                client.UpdateEventsExpiration(_requestParams);
                            }
                        }
                    }
                }
            }
        }
    }
}
