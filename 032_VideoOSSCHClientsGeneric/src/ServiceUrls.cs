using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// This class manages service URLs used to connect to the remote service, which is either the Service Channel service or the Service Registration service.
    /// To make it easier to connect to services, load-balancing allows lists of service urls to be specified instead of a single service url.
    /// This class also provides functions for qualifying the urls, to check whether they are usable or not. The calling code may check if a particular url is working or not,
    /// as well as querying whether all urls have been tested or not. 
    /// There are three ways of adding service urls to manage: Manually add them via the Add() method, or let this class do the work of finding and adding them for you, either
    /// by calling GetRegisteredServiceChannelBaseUrls the first time the CalculateServerBaseUrl() method is called, or by setting the ServiceRegistrationBaseUrl property (which calls
    /// GetRegisteredServiceChannelBaseUrls the first time CalculateServerBaseUrl() is called).
    /// </summary>
    public class ServiceUrls
    {
        /// <summary>
        /// A Mutex guards all state; every public member takes it, and the private NoLock helpers
        /// assume it is held.
        /// </summary>
        private Mutex _dataLock;
        /// <summary>
        /// The dictionary is keyed by the exact URL string, so adding the same URL twice throws;
        /// order of enumeration decides rotation order.
        /// </summary>
        private Dictionary<string, ServiceUrl> _serviceUrls;
        private int _activeUrlIndex;
        private ServiceUrl _lastWorkingServiceUrl;
        private bool _allUrlsTested;
        private string _serviceRegistrationBaseUrl;

        public GetRegisteredServiceChannelBaseUrlsDelegate GetRegisteredServiceChannelBaseUrls;

        public WriteToTextLogDelegate WriteToTextLog;

        public ServiceUrls()
        {
            _dataLock = new Mutex();
            InitData();
        }

        /// <summary> 
        /// Basically a static version of the ServiceRegistrationBaseUrl property validating.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="errorText"></param>
        /// <returns></returns>
        public static bool ValidateBaseUrl(string url, out string errorText)
        {
            if (string.IsNullOrEmpty(url))
            {
                errorText = "Incorrect base url. Url cannot be null or empty.";
                return false;
            }
            UrlUtils.UrlParts urlParts;
            if (UrlUtils.ParseUrl(url, out urlParts))
            {
                // A non-short-circuit '&' is used, so both comparisons run; a null scheme would
                // throw here.
                if (urlParts.Scheme.ToLower() != "http" & urlParts.Scheme.ToLower() != "https")
                {
                    errorText = "Incorrect base url. Url scheme must be 'http' or 'https'.";
                    return false;
                }
                if (!string.IsNullOrEmpty(urlParts.FileName))
                {
                    errorText = "Incorrect base url. File name must be empty.";
                    return false;
                }
                if (!string.IsNullOrEmpty(urlParts.Extension))
                {
                    errorText = "Incorrect base url. File extension must be empty.";
                    return false;
                }
                if (!string.IsNullOrEmpty(urlParts.QueryString))
                {
                    errorText = "Incorrect base url. Query string must be empty.";
                    return false;
                }
                if (!string.IsNullOrEmpty(urlParts.FragmentID))
                {
                    errorText = "Incorrect base url. Fragment ID must be empty.";
                    return false;
                }
                errorText = null;
                return true;
            }
            errorText = "Invalid base url. Only a well formed url is accepted.";
            return false;
        }

        /// <summary>
        /// Initialize member variables.
        /// </summary>
        private void InitData()
        {
            _serviceUrls = new Dictionary<string, ServiceUrl>();
            _activeUrlIndex = 0;
            _lastWorkingServiceUrl = null;
            _serviceRegistrationBaseUrl = null;
            _allUrlsTested = false;
            GetRegisteredServiceChannelBaseUrls = null;
        }

        /// <summary>
        /// Increase the active url index. Don't lock, only called from a locked method.
        /// </summary>
        private void ShiftActiveUrl()
        {
            // With no URLs the index is left as is rather than dividing by zero.
            if (_serviceUrls.Count > 0)
            {
                // Rotation wraps: with 3 URLs, index 2 moves to 0.
                _activeUrlIndex = (_activeUrlIndex + 1) % _serviceUrls.Count;
            }
        }

        /// <summary>
        /// Get the "active" url from the list. Don't lock, only called from a locked method.
        /// </summary>
        /// <returns></returns>
        private string GetActiveUrl()
        {
            if (_serviceUrls.Count == 0)
            {
                throw new ServiceChannelException("There's no active url, Count is 0.");
            }
            // ElementAt relies on dictionary enumeration order, which stays stable only while no
            // entries are removed.
            return _serviceUrls.Values.ElementAt(_activeUrlIndex).Value;
        }

        /// <summary>
        /// check values and set not tested flag. Don't lock, only called from a locked method.
        /// </summary>
        /// <returns></returns>
        private bool CheckAllUrlsTested()
        {
            foreach (ServiceUrl serviceUrl in _serviceUrls.Values)
            {
                if (serviceUrl.Status == UrlStatus.NotTested)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This is the add method that does the actual work. Don't lock, only called from a locked method.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private bool AddNoLock(string url)
        {
            string errorText;
            if (ValidateBaseUrl(url, out errorText))
            {
                // Dictionary.Add throws on a duplicate URL instead of returning false.
                _serviceUrls.Add(url, new ServiceUrl(url));
                return true;
            }
            return false;
        }

        // Clears all member variables. Don't lock, only called from a locked method.
        private void ClearNoLock()
        {
            // The registration URL is kept; the AllUrlsTested flag is reset for the new list.
            _serviceUrls.Clear();
            _activeUrlIndex = 0;
            _lastWorkingServiceUrl = null;
            _allUrlsTested = false;
        }

        /// <summary>
        /// Closes/Frees everything.
        /// </summary>
        public void Close()
        {
            _dataLock.WaitOne();
            try
            {
                _serviceUrls.Clear();
                GetRegisteredServiceChannelBaseUrls = null;
                WriteToTextLog = null;
            }
            finally
            {
                // The mutex is released and disposed; any later call on this object fails because
                // _dataLock is null.
                _dataLock.ReleaseMutex();
                _dataLock.Close();
                _dataLock = null;
            }
        }

        /// <summary>
        /// Gets the URL last used by the active proxy 
        /// </summary>
        public string LastWorkingServiceUrl
        {
            get
            {
                _dataLock.WaitOne();
                try
                {
                    // Returns null if no URL has been marked working yet, since _lastWorkingServiceUrl
                    // is then null.
                    return _lastWorkingServiceUrl == null ? null : _lastWorkingServiceUrl.Value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Gets the number of URLs handled by the active proxy 
        /// </summary>
        public int Count
        {
            get
            {
                _dataLock.WaitOne();
                try
                {
                    return _serviceUrls.Count;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Get or set the base url for contacting the service registration service.
        /// When setting a new url, all urls are removed. Other clients/threads wishing to communicate with a different url race each other.
        /// </summary>
        public string ServiceRegistrationBaseUrl
        {
            get
            {
                _dataLock.WaitOne();
                try
                {
                    return _serviceRegistrationBaseUrl;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
            set
            {
                string errorText;
                // Validation happens before locking so an invalid value never clears the list.
                if (!ValidateBaseUrl(value, out errorText))
                {
                    throw new ServiceChannelException(errorText);
                }
                _dataLock.WaitOne();
                try
                {
                    // Only a different URL (ignoring case) clears the list; setting the same one
                    // keeps the URLs and their statuses.
                    if (!string.Equals(_serviceRegistrationBaseUrl, value, StringComparison.OrdinalIgnoreCase))
                    {
                        ClearNoLock();
                    }
                    _serviceRegistrationBaseUrl = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Has all urls been tested and given the status Working or NotWorking?
        /// </summary>
        public bool AllUrlsTested
        {
            get
            {
                _dataLock.WaitOne();
                try
                {
                    return _allUrlsTested;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Calcultates the next url to use for creating client proxies.
        /// </summary>
        /// <returns></returns>
        public string CalculateServerBaseUrl()
        {
            string serverBaseUrl;

            _dataLock.WaitOne();
            try
            {
                // If uris has NEVER been successfully fetched from the server
                // load them from the service registration
                if (_lastWorkingServiceUrl == null || _lastWorkingServiceUrl.Status != UrlStatus.Working)
                {


                        // The registration lookup runs only while the list is empty, so a list
                        // filled by Add is never replaced from the registry.
                        if (_serviceUrls.Count == 0)
                        {
                            if (GetRegisteredServiceChannelBaseUrls == null)
                            {
                                throw new ServiceChannelException("ServiceUrls.GetRegisteredServiceChannelBaseUrls delegate must not be null when ServiceRegistrationEnabled = true.");
                            }
                            bool anyInvalidBaseUrlsFound = false;
                            // The delegate is called with the mutex held, so a slow registry
                            // lookup blocks every other member of this class.
                            foreach (string serviceChannelRemoteBaseUrls in GetRegisteredServiceChannelBaseUrls(_serviceRegistrationBaseUrl))
                            {
                                if (AddNoLock(serviceChannelRemoteBaseUrls))
                                {
                                    if (WriteToTextLog != null)
                                    {
                                        WriteToTextLog(0, "Valid service url retrieved from server: '" + serviceChannelRemoteBaseUrls + "'.", LogType.Information);
                                    }
                                }
                                else
                                {
                                    anyInvalidBaseUrlsFound = true;
                                    if (WriteToTextLog != null)
                                    {
                                        WriteToTextLog(0, "Invalid service url retrieved from server: '" + serviceChannelRemoteBaseUrls + "'.", LogType.Warning);
                                    }
                                }
                            }
                            // An empty result distinguishes registrations with only bad URLs from
                            // no registrations at all.
                            if (_serviceUrls.Count == 0)
                            {
                                if (anyInvalidBaseUrlsFound)
                                {
                                    throw new NoValidRegisteredServiceUrlsFoundException("Service Channel service registrations were found, but none of them contained valid URL's.");
                                }
                                throw new NoRegisteredServiceUrlsFoundException("No Service Channel service registrations were found.");
                            }

                            // With 3 URLs the index becomes 2; the shift below wraps it to 0, so
                            // the first URL is tried first.
                            _activeUrlIndex = _serviceUrls.Count - 1; // Faking that the last url in the list was used to make sure that the first Url in the list will be tried first
                        }
                    

                    // Each call without a working URL advances one step, so repeated failures
                    // cycle through all URLs.
                    ShiftActiveUrl();

                    serverBaseUrl = GetActiveUrl();
                }
                else
                {
                    serverBaseUrl = _lastWorkingServiceUrl.Value;
                }
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }

            return serverBaseUrl;
        }

        /// <summary>
        /// Clears the list. Allows a client to force loading the Service url list before checking load-balancing.
        /// </summary>
        public void Clear()
        {
            _dataLock.WaitOne();
            try
            {
                ClearNoLock();
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Adds a Url. Allows a client to manually add Service urls to the list.
        /// Returns false if url is invalid.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool Add(string url)
        {
            _dataLock.WaitOne();
            try
            {
                return AddNoLock(url);
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Retrieves an exact copy of the url list, including statuses.
        /// </summary>
        /// <returns></returns>
        public List<ServiceUrl> GetLocalUrls()
        {
            List<ServiceUrl> result = new List<ServiceUrl>();
            _dataLock.WaitOne();
            try
            {
                foreach (ServiceUrl serviceUrl in _serviceUrls.Values)
                {
                    // Copies are returned so callers cannot change statuses without the lock.
                    result.Add(new ServiceUrl(serviceUrl.Value, serviceUrl.Status));
                }
                return result;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sets the status of a url (if it exists).
        /// </summary>
        /// <param name="url"></param>
        /// <param name="newStatus"></param>
        /// <returns></returns>
        public bool SetUrlStatus(string url, UrlStatus newStatus)
        {
            _dataLock.WaitOne();
            try
            {
                if (!string.IsNullOrEmpty(url) && _serviceUrls.ContainsKey(url))
                {
                    // Setting the same status again is a no-op, so the last working URL and the
                    // flag are not touched.
                    if (_serviceUrls[url].Status != newStatus)
                    {
                        _serviceUrls[url].Status = newStatus;
                        if (newStatus == UrlStatus.Working)
                        {
                            // A URL marked working becomes the sticky choice for
                            // CalculateServerBaseUrl.
                            _lastWorkingServiceUrl = _serviceUrls[url];
                        }
                        if (newStatus == UrlStatus.NotTested)
                        {
                            _allUrlsTested = false;
                        }
                        else
                        {
                            // The full scan runs only while the flag is still false; once every
                            // URL is Working or NotWorking the flag is set.
                            if (!_allUrlsTested && CheckAllUrlsTested())
                            {
                                _allUrlsTested = true;
                            }
                        }
                    }
                    return true;
                }
                // False means the URL is unknown, for example after the list was cleared.
                return false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Resets all invidual url status flags, and the "AllUrlsTested" flag.
        /// </summary>
        public void SetAllUrlsToNotTested()
        {
            _dataLock.WaitOne();
            try
            {
                foreach (ServiceUrl serviceUrl in _serviceUrls.Values)
                {
                    serviceUrl.Status = UrlStatus.NotTested;
                }
                // _lastWorkingServiceUrl keeps its reference, but since its status is now
                // NotTested, CalculateServerBaseUrl resumes rotating.
                _allUrlsTested = false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Contains Url and a status indicating whether the url has been tested(reachable or not) or is untested.
        /// </summary>
        public class ServiceUrl
        {
            public string Value { get; set; }
            public UrlStatus Status { get; set; }

            public ServiceUrl(string value, UrlStatus status)
            {
                Value = value;
                Status = status;
            }

            public ServiceUrl(string value)
                : this(value, UrlStatus.NotTested)
            {
            }

            public override string ToString()
            {
                return Value + " {" + Status + "}";
            }
        }

        /// <summary>
        /// Status flags for urls.
        /// </summary>
        public enum UrlStatus
        {
            /// <summary>
            /// Status flag for an untested url. Never tested for connectivity.
            /// </summary>
            NotTested = 0,

            /// <summary>
            /// Status flag for working urls. Proved to be possible to connect to.
            /// </summary>
            Working = 1,

            /// <summary>
            /// Status flag for non-working urls. Connecting to them failed.
            /// </summary>
            NotWorking = 2
        }

        public delegate List<string> GetRegisteredServiceChannelBaseUrlsDelegate(string serviceRegistrationBaseUrl);

        public delegate void WriteToTextLogDelegate(int errorNumber, string additionalInfo, LogType logType);
    }
}
