/*
 * Keeps the cached wall configuration in step with server-side changes and turns those changes
 * into Smart Wall indications. Init connects a service channel client, hooks its event and error
 * callbacks, registers watches for monitor-view, video-wall, monitor and recording-server changes,
 * and listens for the configuration-available event. When the configuration becomes available,
 * each cached monitor is announced once on a background task. After that, each batch of change
 * events updates ConfigurationManager's dictionaries under its lock, fetches fresh details through
 * ViewerClientManager and reports the result through WallChangeManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.RemoteClient.Application.Data.Configuration;
using Action=VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient.Action;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport
{
	public class ServiceChannelManager
	{
		private readonly WallManager _wallManager;
		private ServiceChannelWallClient.ServiceChannelWallClient _serviceChannelWallClient;

		/// <summary>
		/// The wall manager supplies the ConfigurationManager, ViewerClientManager and
		/// WallChangeManager that every handler here uses.
		/// </summary>
		public ServiceChannelManager(WallManager wallManager)
		{
			this._wallManager = wallManager;
		}

		public void Init()
		{
			// Requires login settings for the master site. The client connects before the handlers
			// and watches are attached, and the configuration event is subscribed last.
			LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite);

		    _serviceChannelWallClient = new ServiceChannelWallClient.ServiceChannelWallClient();
		    
            _serviceChannelWallClient.Connect(EnvironmentManager.Instance.LoginNetworkCredential, loginSettings.Uri.ToString(), 6);
		    _serviceChannelWallClient.ServiceChannelEventRecieved += ServiceChannelCommandServiceServiceChannelEventRecieved;
		    _serviceChannelWallClient.ErrorRecievedEvent += ServiceChannelCommandServiceErrorRecievedEvent;

		    _serviceChannelWallClient.AddWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.MonitorViewChanged);
            _serviceChannelWallClient.AddWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.VideoWallChanged);
            _serviceChannelWallClient.AddWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.MonitorChanged);
            _serviceChannelWallClient.AddWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.RecordingServerActivated);
            
			_wallManager.ConfigurationManager.WallConfigurationAvailableEvent += ConfigurationManager_WallConfigurationAvailableEvent;
		}

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void ConfigurationManager_WallConfigurationAvailableEvent(object sender, EventArgs e)
		{
			Task.Factory.StartNew(() =>
			                      	{
			                      		try
			                      		{
			                      			// GetWalls and GetMonitorsOnWall return copies, so
			                      			// these loops do not hold the configuration lock while
			                      			// each monitor and view is queried.
			                      			foreach (Guid wall in _wallManager.ConfigurationManager.GetWalls())
			                      			{
			                      				foreach (Guid m in _wallManager.ConfigurationManager.GetMonitorsOnWall(wall))
			                      				{
			                      					// Empty ids are skipped. A monitor whose info cannot
			                      					// be fetched is not announced, and one whose view
			                      					// cannot be fetched is announced without a view
			                      					// update.
			                      					if (m != Guid.Empty)
			                      					{
			                      						MonitorInfo monitorInfo = _wallManager.ViewerClientManager.GetMonitorInfo(m.ToString());
			                      						if (monitorInfo != null)
			                      						{
			                      							_wallManager.WallChangeManager.MonitorAdded(wall, m, monitorInfo.Name);
			                      							View v = _wallManager.ViewerClientManager.GetView(monitorInfo.ViewId);
			                      							if (v != null)
			                      								_wallManager.WallChangeManager.UpdateFromView(m, v);
			                      						}
			                      					}
			                      				}
			                      			}
			                      		}
			                      		catch (Exception ex)
			                      		{
			                      			// Any failure ends the whole pass and is passed to the
			                      			// environment's exception handler; the pass is not
			                      			// retried.
			                      			EnvironmentManager.Instance.ExceptionHandler("ServiceChannelManager", ex);
			                      		}
			                      	});
		}

		public void Close()
		{
			// Acts only once Init has created the client. It sets the field to null, so a second
			// Close does nothing.
			if (_serviceChannelWallClient != null)
			{
				_wallManager.ConfigurationManager.WallConfigurationAvailableEvent -= ConfigurationManager_WallConfigurationAvailableEvent;
                _serviceChannelWallClient.ServiceChannelEventRecieved -= ServiceChannelCommandServiceServiceChannelEventRecieved;
                _serviceChannelWallClient.ErrorRecievedEvent -= ServiceChannelCommandServiceErrorRecievedEvent;

                _serviceChannelWallClient.RemoveWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.MonitorViewChanged);
                _serviceChannelWallClient.RemoveWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.MonitorChanged);
                _serviceChannelWallClient.RemoveWatch(ServiceChannelWallClient.ServiceChannelWallClient.Watches.RecordingServerActivated);
				_serviceChannelWallClient.Disconnect();
				_serviceChannelWallClient = null;
			}
		}

        void ServiceChannelCommandServiceErrorRecievedEvent(object sender, ErrorRecievedEventArgs e)
		{
			EnvironmentManager.Instance.Log(true, "ErrorReceivedEvent: ", e.RecievedMessage.TypeOfError.ToString());
		}

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        void ServiceChannelCommandServiceServiceChannelEventRecieved(object sender, AllServiceChannelData e)
		{
			if (!_wallManager.ConfigurationManager.WallConfigurationAvailable)
				return;

			// This keeps the dictionary that was current on entry. A reload by ViewerClientManager
			// can replace ConfigurationManager.MonitorInfos while this handler runs, and writes
			// made through the property below go to the current dictionary.
			Dictionary<Guid, VideoOS.Management.VmoClient.Proxy.MonitorInfo> monitorInfos = _wallManager.ConfigurationManager.MonitorInfos;

			if (!_wallManager.ConfigurationManager.WallConfigurationAvailable)
				return;

			foreach (VideoWallChangedData changes in e.VideoWallChanges)
			{
				// A wall is stored and announced only if the server returns it and it is not
				// already cached, so a repeated add produces one indication.
				if (changes.Action == Action.Added)
				{
					Management.VmoClient.Proxy.VideoWallInfo wallInfo = _wallManager.ViewerClientManager.GetWallInfo(changes.Id.ToString());
					lock (_wallManager.ConfigurationManager)
					{
						if (wallInfo != null && !_wallManager.ConfigurationManager.VideoWallInfos.ContainsKey(changes.Id))
						{
							_wallManager.ConfigurationManager.VideoWallInfos[changes.Id] = wallInfo;
							_wallManager.WallChangeManager.WallAdded(changes.Id, wallInfo.Name);
						}
					}
				}
				else if (changes.Action == Action.Deleted)
				{
					// The copy is taken before locking, which lets RemoveMonitor change the wall's
					// list during the loop. Each monitor is reported deleted, when its name is
					// known, before the wall itself.
					List<Guid> guidsToRemove = _wallManager.ConfigurationManager.GetMonitorsOnWall(changes.Id);
					lock (_wallManager.ConfigurationManager)
					{
						if (_wallManager.ConfigurationManager.VideoWallInfos.ContainsKey(changes.Id))
						{
							foreach (Guid m in guidsToRemove)
							{
								if (monitorInfos.ContainsKey(m))
									_wallManager.WallChangeManager.MonitorDeleted(changes.Id, m, monitorInfos[m].Name);

								_wallManager.ConfigurationManager.RemoveMonitor(changes.Id, m);
							}
							Management.VmoClient.Proxy.VideoWallInfo wi = _wallManager.ConfigurationManager.VideoWallInfos[changes.Id];
							_wallManager.ConfigurationManager.VideoWallInfos.Remove(changes.Id);
							_wallManager.WallChangeManager.WallDeleted(changes.Id, wi.Name);
						}
					}
				}
				else if (changes.Action == Action.Updated)
				{
					// The cached info is overwritten and an update is sent whenever the server
					// returns the wall, even if nothing visible changed.
					Management.VmoClient.Proxy.VideoWallInfo changedInfo = _wallManager.ViewerClientManager.GetWallInfo(changes.Id.ToString());
					if (changedInfo != null)
					{
						lock (_wallManager.ConfigurationManager)
						{
							_wallManager.ConfigurationManager.VideoWallInfos[changes.Id] = changedInfo;
							_wallManager.WallChangeManager.WallUpdated(changes.Id, changedInfo.Name);
						}
					}
				}
			}

			foreach (MonitorChangedData changes in e.MonitorChanges)
			{
				// Deleted and Updated apply only to monitors that are already cached; Added is
				// checked separately below.
				if (monitorInfos.ContainsKey(changes.Id))
				{
					if (changes.Action == Action.Deleted)
					{
						lock (_wallManager.ConfigurationManager)
						{
							_wallManager.WallChangeManager.MonitorDeleted(changes.ParentId, changes.Id, monitorInfos[changes.Id].Name);
							_wallManager.ConfigurationManager.RemoveMonitor(changes.ParentId, changes.Id);
						}
					}
					
					if (changes.Action == Action.Updated)
					{
						Management.VmoClient.Proxy.MonitorInfo changedInfo = _wallManager.ViewerClientManager.GetMonitorInfo(changes.Id.ToString());
						lock (_wallManager.ConfigurationManager)
						{
							// Only a name change sends a rename indication and refreshes the
							// cache; other changes to the monitor info are not stored.
							if (changedInfo != null && monitorInfos[changes.Id].Name != changedInfo.Name)
							{
								_wallManager.WallChangeManager.MonitorRenamed(changes.ParentId, changes.Id, monitorInfos[changes.Id].Name, changedInfo.Name);
								_wallManager.ConfigurationManager.MonitorInfos[changes.Id] = changedInfo;
							}
						}
					}
				}
				// Example: an Added for an uncached monitor M under wall W fetches M's info,
				// stores it, adds M to W's list and announces it. If M is already cached, only a
				// log entry is written.
				if (changes.Action == Action.Added)
				{
					if (_wallManager.ConfigurationManager.MonitorInfos.ContainsKey(changes.Id))
					{
						EnvironmentManager.Instance.Log(false, "ServiceChannelManager", "Duplicate add?");
					}
					else
					{
						Management.VmoClient.Proxy.MonitorInfo changedInfo = _wallManager.ViewerClientManager.GetMonitorInfo(changes.Id.ToString());
						lock (_wallManager.ConfigurationManager)
						{
							if (changedInfo != null)
							{
								_wallManager.ConfigurationManager.MonitorInfos[changes.Id] = changedInfo;
								_wallManager.ConfigurationManager.EnsureMonitorOnWallList(changes.ParentId, changes.Id);
								_wallManager.WallChangeManager.MonitorAdded(changes.ParentId, changes.Id, changedInfo.Name);
							}
						}
					}
				}
			}

			foreach (MonitorViewChangedData changes in e.MonitorViewChanges)
			{
				// Here the change id is a view id. The view is re-read and cached, then the
				// monitor showing it is found by a linear scan over the monitors' ViewId values.
				View v = _wallManager.ViewerClientManager.GetView(changes.Id.ToString());
				if (v != null)
				{
					_wallManager.ConfigurationManager.Views[v.Id] = v;

					Management.VmoClient.Proxy.MonitorInfo monitorInfo = null;
					foreach (Management.VmoClient.Proxy.MonitorInfo mi in monitorInfos.Values)
					{
						if (mi.ViewId != null)
						{
							// The Guid constructor throws on a ViewId that is not a Guid string,
							// and the exception leaves this handler.
							Guid g = new Guid(mi.ViewId);
							if (g == changes.Id)
							{
								monitorInfo = mi;
								break;
							}
						}
					}
					// A view that no cached monitor shows is still cached but is not forwarded.
					if (monitorInfo == null)
					{
						EnvironmentManager.Instance.Log(true, "ServiceChannelManager", "View update, but Monitor id not found - update not done");
					}
					else
						_wallManager.WallChangeManager.UpdateFromView(new Guid(monitorInfo.Id), v);
				}
			}
		}
	}
}
