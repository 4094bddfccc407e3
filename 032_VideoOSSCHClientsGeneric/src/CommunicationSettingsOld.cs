/*
 * Holds the connection settings for reaching a service channel and decides which base URL a client
 * uses. When service registration is enabled, the URL list kept in _serviceUrls chooses the
 * server. That list calls back into this object to fetch registered base URLs from the
 * registration service and to write log lines. When registration is off, the fixed
 * ServiceChannelBaseUrl is used. The security mode can be toggled between the two Windows modes,
 * and each toggle marks every URL untested again so the list can be retried under the new mode.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Security;
using VideoOS.SCH.Base;
using System.IdentityModel.Selectors;
using VideoOS.SCH.Clients.Generic.Old;
using VideoOS.SCH.Clients.Generic.Contracts;
using SVC = VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
	public class CommunicationSettingsOld
	{
        public delegate void WriteToTextLogDelegate(int errorNumber, string additionalInfo, LogType logType);

		/// <summary>
		/// Number of toggles after which AllCommSecurityModesShifted reports true.
		/// ShiftCommSecurityMode alternates between two modes, so two toggles have tried each mode
		/// once.
		/// </summary>
		private const int NoofCommSecurityModes = 2;

		private int NoofCommSecurityModeShifts { get; set; }
        
        private int _maxClockSkewInMinutes;
		private string _serviceChannelBaseUrl;
		/// <summary>
		/// Stays null until set. The setter stores a value only after
		/// ServiceUrlsOld.ValidateBaseUrl accepts it; otherwise it throws with the validator's
		/// message and keeps the old value.
		/// </summary>
		public string ServiceChannelBaseUrl 
        {
            get
            {
                return _serviceChannelBaseUrl;
            }
            set
            {
                string message;
                if (!ServiceUrlsOld.ValidateBaseUrl(value, out message))
                {
                    throw new ServiceChannelException(message);
                }
                _serviceChannelBaseUrl = value;
            }
        }
        
        public bool ServiceRegistrationEnabled { get; set; }

        private ServiceUrlsOld _serviceUrls;
        /// <summary>
        /// The value lives in _serviceUrls rather than here, so it relies on the constructor having
        /// created that object.
        /// </summary>
        public string ServiceRegistrationBaseUrl
        {
            get
            {
                return _serviceUrls.ServiceRegistrationBaseUrl;
            }
            set
            {
                _serviceUrls.ServiceRegistrationBaseUrl = value;
            }
        }
        
        /// <summary>
        /// Each read builds a new Guid with the same value. GetRegisteredServiceChannelBaseUrls
        /// compares registration entries against it by value.
        /// </summary>
        public static Guid ServiceChannelRegistrationType
        {
            get
            {
                return new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21");
            }
        }
        
        /// <summary>
        /// Negative values throw and leave the old value unchanged; zero is accepted. The
        /// constructor sets 1440 minutes, which is 24 hours.
        /// </summary>
        public int MaxClockSkewInMinutes
		{
			get
			{
                return _maxClockSkewInMinutes;
			}
			set
			{
                if (value < 0)
                {
                    throw new ServiceChannelException("MaxClockSkew property must be a positive 32 bit integer.");
                }
                _maxClockSkewInMinutes = value;
			}
		}

        public string IdentityToken { get; set; }
        
        public bool UseServiceChannelLogicalAddress { get; set; }
              
        public CommSecurityMode SecurityMode { get; set; }

        public string ConnectAsUserName { get; set; }
        public SecureString ConnectAsPassword { get; set; }
        public bool ConnectAsAnonymous { get; set; }
        public int TimeoutInSeconds { get; set; }

        public bool IsWindows { get; set; }
        
		/// <summary>
		/// Public field that may be null. Every call site checks it first, and Close sets it back
		/// to null.
		/// </summary>
		public WriteToTextLogDelegate WriteToTextLog;
		
		/// <summary>
		/// Sets the defaults: a 50-second timeout, a 1440-minute clock skew, logical addressing on
		/// and a shift count of zero. The two callbacks handed to _serviceUrls point at this
		/// instance. The URL list can therefore fetch registrations with this object's credentials
		/// and log through whatever WriteToTextLog holds at call time.
		/// </summary>
		internal CommunicationSettingsOld(CommSecurityMode securityMode, string identityToken, bool isWindows)
		{
            IsWindows = isWindows;
			IdentityToken = identityToken;
            SecurityMode = securityMode;
            NoofCommSecurityModeShifts = 0;
            TimeoutInSeconds = 50;
            MaxClockSkewInMinutes = 1440;
            UseServiceChannelLogicalAddress = true;
            WriteToTextLog = null;
            _serviceUrls = new ServiceUrlsOld();
            _serviceUrls.GetRegisteredServiceChannelBaseUrls = GetRegisteredServiceChannelBaseUrls;
            _serviceUrls.WriteToTextLog = HandleWriteToTextLog;
        }

        /// <summary>
        /// The logger is cleared first, so any log call _serviceUrls makes while closing is dropped
        /// by HandleWriteToTextLog.
        /// </summary>
        public void Close()
        {
            WriteToTextLog = null;
            _serviceUrls.Close();
        }

        /// <summary>
        /// With registration enabled the choice is delegated to _serviceUrls. Otherwise
        /// ServiceChannelBaseUrl is returned as is, which is null if it was never set.
        /// </summary>
        public string CalculateServerBaseUrl()
        {
            if (ServiceRegistrationEnabled)
            {
                return _serviceUrls.CalculateServerBaseUrl();
            }
            else
            {
                return ServiceChannelBaseUrl;
            }
        }

        public List<ServiceUrlsOld.ServiceUrl> GetLocalServiceUrls()
        {
            return _serviceUrls.GetLocalUrls();
        }

        public void ClearServiceUrls()
        {
            _serviceUrls.Clear();
        }

        public int ServiceUrlCount
        {
            get
            {
                return _serviceUrls.Count;
            }
        }

        /// <summary>
        /// Does nothing when registration is disabled. A false result from SetUrlStatus is logged
        /// as an Error with number 0, but only if a logger is set.
        /// </summary>
        internal void SetRegisteredUrlStatus(string url, ServiceUrlsOld.UrlStatus urlStatus)
        {
            if (ServiceRegistrationEnabled)
            {
                if (!_serviceUrls.SetUrlStatus(url, urlStatus))
                {
                    if (WriteToTextLog != null)
                    {
                        WriteToTextLog(0, "SetUrlStatus to '" + urlStatus.ToString() + "' failed for url '" + url + "'.", LogType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Any mode other than WindowsViaMessage becomes WindowsViaMessage. Starting from
        /// WindowsViaTransport, the first call gives WindowsViaMessage and count 1, and the second
        /// gives WindowsViaTransport and count 2, after which AllCommSecurityModesShifted is true.
        /// Resetting the URL status lets AllUrlsTested go false again.
        /// </summary>
        internal void ShiftCommSecurityMode()
        {
            if (SecurityMode == CommSecurityMode.WindowsViaMessage)
            {
                SecurityMode = CommSecurityMode.WindowsViaTransport;
            }
            else
            {
                SecurityMode = CommSecurityMode.WindowsViaMessage;
            }
            _serviceUrls.SetAllUrlsToNotTested();
            NoofCommSecurityModeShifts++;
        }

        internal bool AllCommSecurityModesShifted
        {
            get
            {
                return NoofCommSecurityModeShifts >= NoofCommSecurityModes;
            }
        }

        internal bool AllUrlsTested
        {
            get
            {
                return _serviceUrls.AllUrlsTested;
            }
        }

        /// <summary>
        /// Handed to _serviceUrls in the constructor. Picks the Windows or Basic registration proxy
        /// by IsWindows, then keeps only entries whose type equals ServiceChannelRegistrationType,
        /// adding all of each kept entry's uri values. A null result from the proxy yields an empty
        /// list, and proxy failures propagate as ServiceChannelException.
        /// </summary>
        internal List<string> GetRegisteredServiceChannelBaseUrls(string serviceRegistrationBaseUrl)
        {
            VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo[] services = null;
            if (IsWindows)
            {
                services = GetRegisteredServiceChannelBaseUrls_Windows(serviceRegistrationBaseUrl);
            }
            else
            {
                services = GetRegisteredServiceChannelBaseUrls_Basic(serviceRegistrationBaseUrl);
            }
            List<string> urls = new List<string>();
            if (services != null)
            {
                foreach (VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo si in services)
                {
                    if (si.type == ServiceChannelRegistrationType)
                    {
                        urls.AddRange(si.uri);
                    }
                }
            }
            return urls;
        }

        internal VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo[] GetRegisteredServiceChannelBaseUrls_Windows(string serviceRegistrationBaseUrl)
        {
            // Throws before any network call when the ServiceRegistrationBaseUrl property is null
            // or empty.
            if (string.IsNullOrEmpty(ServiceRegistrationBaseUrl))
            {
                throw new ServiceChannelException("ServiceRegistrationBaseUrl cannot be null or empty when retrieving service registrations.");
            }

            ServiceRegistrationProxyAsmxOld srProxy = ProxyUtilOld.GetServiceRegistrationProxy_Windows(serviceRegistrationBaseUrl, ConnectAsUserName, ConnectAsPassword, ConnectAsAnonymous, TimeoutInSeconds);
            VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo[] services = null;
            // Close sits inside the try, so a failure while closing is handled the same way as a
            // failed GetServices. A channel that is not already Closed is aborted, and the error
            // is rethrown wrapped with the original as the inner exception.
            try
            {
                services = srProxy.GetServices();
                srProxy.Close();
            }
            catch (Exception e)
            {
                if ((srProxy != null) && (srProxy.State != CommunicationState.Closed))
                {
                    srProxy.Abort();
                }
                throw new ServiceChannelException(0, "Error when retrieving service registrations. See inner exception.", e);
            }
            return services;
        }

        /// <summary>
        /// Same flow as the Windows variant, except that the proxy is built without
        /// ConnectAsAnonymous and GetServices receives IsWindows.
        /// </summary>
        internal VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo[] GetRegisteredServiceChannelBaseUrls_Basic(string serviceRegistrationBaseUrl)
        {
            if (string.IsNullOrEmpty(ServiceRegistrationBaseUrl))
            {
                throw new ServiceChannelException("ServiceRegistrationBaseUrl cannot be null or empty when retrieving service registrations.");
            }

            ServiceRegistrationProxySvcOld srProxy = ProxyUtilOld.GetServiceRegistrationProxy_Basic(serviceRegistrationBaseUrl, ConnectAsUserName, ConnectAsPassword, TimeoutInSeconds);
            VideoOS.SCH.Clients.Generic.Contracts.ServiceInfo[] services = null;
            try
            {
                services = srProxy.GetServices(IsWindows);
                srProxy.Close();
            }
            catch (Exception e)
            {
                if ((srProxy != null) && (srProxy.State != CommunicationState.Closed))
                {
                    srProxy.Abort();
                }
                throw new ServiceChannelException(0, "Error when retrieving service registrations. See inner exception.", e);
            }
            return services;
        }

        /// <summary>
        /// Given to _serviceUrls as a fixed callback. It reads WriteToTextLog on each call, so
        /// replacing or nulling that field later takes effect without rewiring _serviceUrls.
        /// </summary>
        private void HandleWriteToTextLog(int errorNumber, string additionalInfo, LogType logType)
        {
            if (WriteToTextLog != null)
            {
                WriteToTextLog(errorNumber, additionalInfo, logType);
            }
        }
    }



}
