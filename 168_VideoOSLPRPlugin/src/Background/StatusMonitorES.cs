/*
 * Runs in the service environment as a background plug-in that keeps one server manager per
 * registered LPR service and forwards their status changes through a single event. Init adds the
 * message ids to the platform list, subscribes to service changes and reconciles once against the
 * current services, then starts the message listener and the plug-in web service. Close stops
 * these and closes the managers. The manager dictionary is shared between service change callbacks
 * and Close, and both touch it only under _serverManagerLock. A static flag, set by a reflection
 * probe in the constructor, records whether event headers have an expire timestamp.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Reflection;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;

namespace VideoOS.LPR.Plugin.Background
{
	/// <summary>
    /// LPR Status Monitor plug-in for Event Servers.
	/// </summary>
	public class StatusMonitorES : VideoOS.Platform.Background.BackgroundPlugin, IStatusMonitor, IDisposable
	{
		/// <summary>
		/// Starting with an empty handler lets _statusChangeEvent be invoked without a null check,
		/// even when nobody has subscribed.
		/// </summary>
		private event EventHandler<StatusReceivedEventArgs> _statusChangeEvent = delegate{/*init with empty to simplify call logic*/};

	    /// <summary>
	    /// Keyed by the Instance id from ServiceURIInfo; each value has already been subscribed to
	    /// OnStatusChangeEvent and initialized.
	    /// </summary>
	    private Dictionary<Guid, LPRServerManager> _lprServerManagers = new Dictionary<Guid, LPRServerManager>();
	    
	    private object _serverManagerLock = new object();
	    
	    private WebService.PluginWebService _lprPluginWebService;
	    
	    private PlateLists.DBLicensePlateLists _licensePlateListFeature;
	    
	    private DRARIVELMessageListener _drarivelMessageListener;

        private WebService.ServerCommandClientManager _commandClientManager;

	    private IServiceMonitor _serviceMonitor;

	    /// <summary>
	    /// Static, so the result of the latest CheckFeatures call is shared by all instances and
	    /// readable through EventExpireFeature without an instance.
	    /// </summary>
	    private static bool _eventExpireFeature;
	    public event EventHandler<StatusReceivedEventArgs> StatusChangeEvent
        {
            add { _statusChangeEvent += value; }
            remove { _statusChangeEvent -= value; }
        }
	    
	    public StatusMonitorES(WebService.ServerCommandClientManager commandClientManager, IServiceMonitor serviceMonitor, PlateLists.DBLicensePlateLists licensePlateListFeature)
        {
            // Runs the reflection probe first, so EventExpireFeature is set as soon as a monitor
            // is constructed.
            CheckFeatures();
            _licensePlateListFeature = licensePlateListFeature;
            _drarivelMessageListener = new DRARIVELMessageListener(_licensePlateListFeature);
            _commandClientManager = commandClientManager;
            _serviceMonitor = serviceMonitor;
        }
	    
	    public override Guid Id
        {
            get { return new Guid("9642ff84-844e-422b-94b9-dd914bcfb92d");}
        }
        public override string Name
        {
            get { return "LPR Status Monitor (Event Server)"; }
        }
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<EnvironmentType> TargetEnvironments
        {
            // Returns a new list each time, containing only the service environment.
            get { return new List<EnvironmentType>() { VideoOS.Platform.EnvironmentType.Service }; }
        }

        public static bool EventExpireFeature
	    {
	        get { return _eventExpireFeature; }
	    }

        
        public override void Init()
        {
            RegisterDRARIVELListMessages();
            _serviceMonitor.ServiceChangeEvent += OnServiceChangeEvent;
            // Reconciles once against the services registered now, instead of waiting for the
            // first change event.
            OnServiceChangeEvent(this, new ServiceChangeEventArgs(_serviceMonitor.RegisteredServices));
            
            _drarivelMessageListener.Init();
            // The web service is created here rather than in the constructor, so it stays null
            // until Init runs; Dispose checks for that.
            _lprPluginWebService = new WebService.PluginWebService(_licensePlateListFeature, _commandClientManager);
            _lprPluginWebService.Open();
        }

        public override void Close()
        {
            _drarivelMessageListener.Close();
            _lprPluginWebService.Close();
            
            // Unsubscribing before the loop keeps this handler from being entered by later service
            // changes while the managers are being closed.
            _serviceMonitor.ServiceChangeEvent -= OnServiceChangeEvent;
            lock (_serverManagerLock)
            {
                foreach (var lprServerManager in _lprServerManagers.Values)
                {
                    // Each manager is unsubscribed before its Close, so status raised during its
                    // shutdown is not forwarded.
                    lprServerManager.StatusChangeEvent -= OnStatusChangeEvent;
                    lprServerManager.Close();
                }
            }
        }

        /// <summary>
        /// Always throws here, so callers of this IStatusMonitor must not use GetStatus on this
        /// implementation.
        /// </summary>
        public VideoOS.LPR.Common.WCF.DataContracts.GetStatusResp GetStatus(Guid serverId)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Reconciles _lprServerManagers with e.RegisteredServices. Every current id starts as a
        /// removal candidate, ids that are still registered are kept and struck off, and unknown
        /// ids get a new manager; the leftover candidates are closed and dropped. For example, with
        /// managers for A and B and registered services B and C, B is kept, C is created and A is
        /// closed.
        /// </summary>
        private void OnServiceChangeEvent(object sender, ServiceChangeEventArgs e)
        {
            lock (_serverManagerLock)
            {
                // Clears the command client manager on every service change, under the lock and
                // before any manager is created.
                _commandClientManager.Clear();

                HashSet<Guid> idsToRemove = new HashSet<Guid>(_lprServerManagers.Keys);
                EnvironmentManager.Instance.Log(false, "LPR.StatusMonitorES", "Reading registered services to update LPR services");
                
                foreach (ServiceURIInfo lprService in e.RegisteredServices)
                {
                    // A kept service keeps its existing manager; only the Instance id is compared,
                    // not the URIs.
                    if (idsToRemove.Contains(lprService.Instance))
                    {
                        idsToRemove.Remove(lprService.Instance);
                        
                        if (lprService.UriArray != null && lprService.UriArray.Count > 0)
                        {
                            EnvironmentManager.Instance.Log(false, "LPR.StatusMonitorES", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Removing LPR server with name = {0}, URI = {1}, Id = {2} ", lprService.Name, lprService.UriArray[0], lprService.Instance));
                        }
                    }
                    else
                    {
                        // The manager is subscribed before Init, so status raised during Init
                        // reaches OnStatusChangeEvent. Add needs each Instance to appear only once
                        // in RegisteredServices, since it throws on a repeated key.
                        LPRServerManager lprServerManager = new LPRServerManager(lprService, _commandClientManager, _licensePlateListFeature);
                        lprServerManager.StatusChangeEvent += OnStatusChangeEvent;
                        lprServerManager.Init();
                        _lprServerManagers.Add(lprService.Instance, lprServerManager);
                        if (lprService.UriArray != null && lprService.UriArray.Count > 0)
                        {
                            EnvironmentManager.Instance.Log(false, "LPR.StatusMonitorES", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Starting LPR server with name = {0}, URI = {1}, Id = {2} ", lprService.Name, lprService.UriArray[0], lprService.Instance));
                        }
                    }
                }
                // idsToRemove now holds only ids that were in the dictionary but are absent from
                // the registered list.
                foreach (Guid id in idsToRemove)
                {
                    _lprServerManagers[id].StatusChangeEvent -= OnStatusChangeEvent;
                    _lprServerManagers[id].Close();
                    _lprServerManagers.Remove(id);
                }
            }
        }

        /// <summary>
        /// Re-raises a manager's status with this monitor as the sender, so subscribers see one
        /// source whichever server reported.
        /// </summary>
        private void OnStatusChangeEvent(object sender, StatusReceivedEventArgs args)
        {
            _statusChangeEvent(this, args);
        }
        
        /// <summary>
        /// Adds each of the eight LPR message ids to the platform MessageIdList only when absent,
        /// so repeated calls leave no duplicates.
        /// </summary>
        private static void RegisterDRARIVELListMessages()
        {
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.AddLicensePlateListCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.AddLicensePlateListCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.DeleteLicensePlateListCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.DeleteLicensePlateListCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.RenameLicensePlateListCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.RenameLicensePlateListCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.AddLicensePlatesCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.AddLicensePlatesCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.DeleteLicensePlatesCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.DeleteLicensePlatesCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.GetLicensePlatesCommand"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.GetLicensePlatesCommand");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.LookupLicensePlateRequest"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.LookupLicensePlateRequest");
            }
            if (!EnvironmentManager.Instance.MessageIdList.Contains("LPR.LookupLicensePlatesRequest"))
            {
                EnvironmentManager.Instance.MessageIdList.Add("LPR.LookupLicensePlatesRequest");
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification=
            "Being lazy: All reflextion exceptions are handled the same way.")]
        private static void CheckFeatures()
        {
            // Probes by reflection whether the platform EventHeader type has an ExpireTimestamp
            // property, and stores the answer in _eventExpireFeature.
            try
            {
                Assembly assembly = Assembly.Load("VideoOS.Platform");
                // If the type cannot be created, CreateInstance returns null and GetType then
                // throws. The catch turns that, and any load failure, into a disabled feature.
                object eheadItem = assembly.CreateInstance("VideoOS.Platform.Data.EventHeader");
                PropertyInfo propertyInfo = eheadItem.GetType().GetProperty("ExpireTimestamp");
                if(propertyInfo == null)
                {
                    EnvironmentManager.Instance.Log(false, "LPR.StatusMonitorES", "LPR Event expire feature not supported on system.");
                    _eventExpireFeature = false;
                }
                else
                {
                    _eventExpireFeature = true;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.StatusMonitorES", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to check event expire feature - feature dropped. Exception: {0}", ex.Message));
                _eventExpireFeature = false;
            }
        }

        /// <summary>
        /// Dispose releases only the web service and does not call Close, so the listener and
        /// managers are released only through Close.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The null check covers a monitor that is disposed before Init has created the web
            // service.
            if (disposing && _lprPluginWebService != null)
            {
                _lprPluginWebService.Dispose();
            }

        }
    }
}
