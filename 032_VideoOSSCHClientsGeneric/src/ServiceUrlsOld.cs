/*
 * Holds the candidate service base URLs for a client, each with a tested status, and chooses which
 * one to use next. When no URL is known to work, CalculateServerBaseUrl fills an empty list
 * through the registration delegate and then steps through the list in turn. After a caller
 * reports a URL as Working through SetUrlStatus, that URL is returned until its status changes.
 * Assigning a different registration base URL discards the list so it is fetched again. The
 * properties and methods that touch the list take an unnamed mutex first, and the NoLock helpers
 * expect the caller to already hold it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.Generic
{
    public class ServiceUrlsOld
    {
        #region Class data
        /// <summary>
        /// Supplies the URLs registered under a registration base URL; CalculateServerBaseUrl calls
        /// it only when the list is empty.
        /// </summary>
        public delegate List<string> GetRegisteredServiceChannelBaseUrlsDelegate(string serviceRegistrationBaseUrl);
        public delegate void WriteToTextLogDelegate(int errorNumber, string additionalInfo, VideoOS.SCH.Base.LogType logType);

        /// <summary>
        /// Guards every field below; a Mutex can be re-entered by its owning thread and must be
        /// released by the thread that took it.
        /// </summary>
        private System.Threading.Mutex _dataLock;
        /// <summary>
        /// Keyed by the URL text with the default case-sensitive comparer, so SetUrlStatus must be
        /// given exactly the string that was added.
        /// </summary>
        private Dictionary<string, ServiceUrl> _serviceUrls;
        /// <summary>
        /// Position in the dictionary's value sequence of the URL handed out when none is known to
        /// work; it stays below Count whenever the list is not empty.
        /// </summary>
        private int _activeUrlIndex;
        /// <summary>
        /// Refers to the same object stored in the dictionary, so status changes made through
        /// SetUrlStatus show here too; CalculateServerBaseUrl returns it only while its status is
        /// Working.
        /// </summary>
        private ServiceUrl _lastWorkingServiceUrl;
        /// <summary>
        /// Cached result of CheckAllUrlsTested, refreshed by SetUrlStatus and reset when a URL
        /// returns to NotTested or the list is cleared.
        /// </summary>
        private bool _allUrlsTested;
        string _serviceRegistrationBaseUrl;

        /// <summary>
        /// Public fields assigned directly by the owner; InitData resets the first of them and
        /// Close resets both.
        /// </summary>
        public GetRegisteredServiceChannelBaseUrlsDelegate GetRegisteredServiceChannelBaseUrls = null;
        public WriteToTextLogDelegate WriteToTextLog = null;

        public enum UrlStatus
        {
            NotTested,
            Working,
            NotWorking,
        }
        #endregion

        #region Construction
        public ServiceUrlsOld()
        {
            _dataLock = new System.Threading.Mutex(false);

            InitData();
        }

        /// <summary>
        /// Checks a URL before it is stored or used as a registration base. The URL must be
        /// non-empty, parse through UrlUtils.ParseUrl, use http or https in any letter case, and
        /// have no file name, extension, query string or fragment as ParseUrl splits it. The first
        /// rule that fails sets errorText and returns false; on success errorText is null.
        /// </summary>
        public static bool ValidateBaseUrl(string url, out string errorText)
        {
            if (String.IsNullOrEmpty(url))
            {
                errorText = "Incorrect base url. Url cannot be null or empty.";
                return false;
            }

            UrlUtils.UrlParts urlParts;
            if (UrlUtils.ParseUrl(url, out urlParts))
            {
                if ((urlParts.Scheme.ToLower(CultureInfo.InvariantCulture) != Uri.UriSchemeHttp) &
                        (urlParts.Scheme.ToLower(CultureInfo.InvariantCulture) != Uri.UriSchemeHttps))
                {
                    errorText = "Incorrect base url. Url scheme must be 'http' or 'https'.";
                    return false;
                }

                if (!String.IsNullOrEmpty(urlParts.FileName))
                {
                    errorText = "Incorrect base url. File name must be empty.";
                    return false;
                }
                if (!String.IsNullOrEmpty(urlParts.Extension))
                {
                    errorText = "Incorrect base url. File extension must be empty.";
                    return false;
                }
                if (!String.IsNullOrEmpty(urlParts.QueryString))
                {
                    errorText = "Incorrect base url. Query string must be empty.";
                    return false;
                }
                if (!String.IsNullOrEmpty(urlParts.FragmentID))
                {
                    errorText = "Incorrect base url. Fragment ID must be empty.";
                    return false;
                }
                errorText = null;
                return true;
            }
            else
            {
                errorText = "Invalid base url. Only a well formed url is accepted.";
                return false;
            }
        }

        void InitData()
        {
            _serviceUrls = new Dictionary<string, ServiceUrl>();
            _activeUrlIndex = 0;
            _lastWorkingServiceUrl = null;
            _serviceRegistrationBaseUrl = null;
            _allUrlsTested = false;
            GetRegisteredServiceChannelBaseUrls = null;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Moves round-robin, so with three URLs the index runs 0, 1, 2, 0; an empty list leaves
        /// the index unchanged and avoids a modulo by zero.
        /// </summary>
        void ShiftActiveUrl()
        {
            if (_serviceUrls.Count > 0)
                _activeUrlIndex = (_activeUrlIndex + 1) % _serviceUrls.Count;
        }

        /// <summary>
        /// Throws instead of returning null when the list is empty; ElementAt walks the values up
        /// to the current index.
        /// </summary>
        string GetActiveUrl()
        {
            if (_serviceUrls.Count == 0)
                throw new ServiceChannelException("There's no active url, Count is 0.");

            return _serviceUrls.Values.ElementAt(_activeUrlIndex).Value;
        }

        /// <summary>
        /// An empty list counts as all tested, since it holds no NotTested entry.
        /// </summary>
        bool CheckAllUrlsTested()
        {
            foreach (ServiceUrl url in _serviceUrls.Values)
            {
                if (url.Status == UrlStatus.NotTested)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// An invalid URL is refused with false and is not logged here; a URL already present makes
        /// Dictionary.Add throw ArgumentException instead.
        /// </summary>
        bool AddNoLock(string url)
        {
            string errorText;
            if (ValidateBaseUrl(url, out errorText))
            {
                _serviceUrls.Add(url, new ServiceUrl(url));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Caller must hold _dataLock. _allUrlsTested is reset for the new list.
        /// </summary>
        void ClearNoLock()
        {
            _serviceUrls.Clear();
            _activeUrlIndex = 0;
            _lastWorkingServiceUrl = null;
            _allUrlsTested = false;
        }
        #endregion

        #region Class for the exposed properties and methods
        /// <summary>
        /// Must be the last call on the instance: the mutex is released, closed and set to null, so
        /// any later member that locks dereferences a null _dataLock.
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
                _dataLock.ReleaseMutex();
                _dataLock.Close();
                _dataLock = null;
            }
        }

        public string LastWorkingServiceUrl
        {
            get
            {
                _dataLock.WaitOne();
                try
                {
                    // Null when no URL has been reported Working since the list was last cleared.
                    return _lastWorkingServiceUrl?.Value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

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
            // Validation runs before the lock, so an invalid value throws ServiceChannelException
            // and changes nothing. A value differing only in letter case keeps the list; any other
            // change clears it so the next CalculateServerBaseUrl fetches URLs for the new base.
            set
            {
                string errorText;
                if (!ValidateBaseUrl(value, out errorText))
                    throw new ServiceChannelException(errorText);

                _dataLock.WaitOne();
                try
                {
                    if (!String.Equals(_serviceRegistrationBaseUrl, value, StringComparison.OrdinalIgnoreCase))
                        ClearNoLock();

                    _serviceRegistrationBaseUrl = value;
                }
                finally
                {
                    _dataLock.ReleaseMutex();
                }
            }
        }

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
        /// Example: registration returns A, B and C, the index is set to 2, the shift wraps it to
        /// 0, and A is returned. If A is then marked NotWorking, the next call shifts to 1 and
        /// returns B. Once B is marked Working, every call returns B until its status changes. Each
        /// call made without a working URL advances the index, even if no status was reported for
        /// the previous URL.
        /// </summary>
        public string CalculateServerBaseUrl()
        {
            _dataLock.WaitOne();
            try
            {
                // If we don't have a working URL, we fetch the URLs from service registration
                if (_lastWorkingServiceUrl == null || _lastWorkingServiceUrl.Status != UrlStatus.Working)
                {
                    if (_serviceUrls.Count == 0)
                    {
                        if (GetRegisteredServiceChannelBaseUrls == null)
                            throw new ServiceChannelException("ServiceUrls.GetRegisteredServiceChannelBaseUrls delegate must not be null when ServiceRegistrationEnabled = true.");

                        bool isNoValidRegisteredServiceUrlsFound = false;
                        foreach (string url in GetRegisteredServiceChannelBaseUrls(_serviceRegistrationBaseUrl))
                        {
                            if (AddNoLock(url))
                            {
                                if (WriteToTextLog != null)
                                    WriteToTextLog(0, "Valid service url retrieved from server: '" + url + "'.", LogType.Information);
                            }
                            else
                            {
                                isNoValidRegisteredServiceUrlsFound = true;
                                if (WriteToTextLog != null)
                                    WriteToTextLog(0, "Invalid service url retrieved from server: '" + url + "'.", LogType.Warning);
                            }
                        }

                        if (_serviceUrls.Count == 0)
                        {
                            // The two exception types separate registrations that exist but hold
                            // only invalid URLs from there being no registrations at all.
                            if (isNoValidRegisteredServiceUrlsFound)
                                throw new NoValidRegisteredServiceUrlsFoundException("Service Channel service registrations were found, but none of them contained valid URL's.");
                            else
                                throw new NoRegisteredServiceUrlsFoundException("No Service Channel service registrations were found.");
                        }

                        _activeUrlIndex = _serviceUrls.Count - 1; // Start at end of list, since ShiftActiveUrl() is called next
                    }

                    ShiftActiveUrl();

                    return GetActiveUrl();
                }

                // Return last successful url
                return _lastWorkingServiceUrl.Value;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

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
        /// Returns copies, so callers can read statuses without touching the stored objects; only
        /// SetUrlStatus and SetAllUrlsToNotTested change those.
        /// </summary>
        public List<ServiceUrl> GetLocalUrls()
        {
            List<ServiceUrl> urls = new List<ServiceUrl>();

            _dataLock.WaitOne();
            try
            {
                foreach (ServiceUrl url in _serviceUrls.Values)
                {
                    urls.Add(new ServiceUrl(url.Value, url.Status));
                }

                return urls;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns true for any known URL, even when its status already equals newStatus, and false
        /// for null, empty or unknown URLs. Example with A and B: marking A NotWorking leaves B
        /// NotTested, so the flag stays false; marking B Working then records B as last working and
        /// sets the flag. A last working URL later marked NotWorking stays referenced, but
        /// CalculateServerBaseUrl sees its status and rotates.
        /// </summary>
        public bool SetUrlStatus(string url, UrlStatus newStatus)
        {
            _dataLock.WaitOne();
            try
            {
                if (!String.IsNullOrEmpty(url) && _serviceUrls.ContainsKey(url))
                {
                    if (_serviceUrls[url].Status != newStatus)
                    {
                        _serviceUrls[url].Status = newStatus;

                        if (newStatus == UrlStatus.Working)
                            _lastWorkingServiceUrl = _serviceUrls[url];

                        if (newStatus == UrlStatus.NotTested)
                            _allUrlsTested = false;
                        else if (!_allUrlsTested && CheckAllUrlsTested())
                            _allUrlsTested = true;
                    }

                    return true;
                }
                else
                    return false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }

        /// <summary>
        /// Resets every entry, including the object held as last working, so the next
        /// CalculateServerBaseUrl rotates instead of reusing it.
        /// </summary>
        public void SetAllUrlsToNotTested()
        {
            _dataLock.WaitOne();
            try
            {
                foreach (ServiceUrl url in _serviceUrls.Values)
                {
                    url.Status = UrlStatus.NotTested;
                }
                _allUrlsTested = false;
            }
            finally
            {
                _dataLock.ReleaseMutex();
            }
        }
        #endregion

        #region Service url class
        /// <summary>
        /// Mutable holder of one URL and its status; the instances in the dictionary are shared
        /// with _lastWorkingServiceUrl.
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
            { }

            public override string ToString()
            {
                return Value + " {" + Status.ToString() + "}";
            }
        }
        #endregion
    }
}
