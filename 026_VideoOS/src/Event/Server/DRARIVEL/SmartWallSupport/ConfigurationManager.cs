/*
 * Holds the in-memory Smart Wall configuration: walls, monitors, views, and each wall's list of
 * monitor ids, plus the server address and port taken from the master site's login settings. Other
 * managers read these dictionaries and replace them, using this object as the lock. Code that
 * locks on the instance and then calls these methods takes the same monitor, which is reentrant,
 * so it does not block itself. Setting WallConfigurationAvailable raises an event that signals a
 * finished load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport
{
	public class ConfigurationManager
	{
		private bool _wallConfigurationAvailable;
		public Dictionary<Guid, VideoWallInfo> VideoWallInfos = new Dictionary<Guid, VideoWallInfo>();
		public Dictionary<Guid, MonitorInfo> MonitorInfos = new Dictionary<Guid, MonitorInfo>();
		public Dictionary<Guid, MonitorInfo> MonitorInfosPrevious = new Dictionary<Guid, MonitorInfo>();
		public Dictionary<Guid, View> Views = new Dictionary<Guid, View>();
		public Dictionary<Guid, List<Guid>> VideoWallMonitorList = new Dictionary<Guid, List<Guid>>();

		/// <summary>
		/// Reads host and port from the master site's cached login settings. When none are found it
		/// logs and returns, which leaves ServiceChannelAddress null and ServiceChannelPort at 0.
		/// </summary>
		public void Init()
		{
		    LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.MasterSite);
		    if (loginSettings == null)
			{
				EnvironmentManager.Instance.Log(true,"BarcoWall.Init()","LoginSettings not found - plugin not started.");
                return;
			}
			ServiceChannelAddress = loginSettings.Uri.DnsSafeHost;
			ServiceChannelPort = loginSettings.Uri.Port;
		}

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void Close()
		{
		}

		public string ServiceChannelAddress {get; set;}
		public int ServiceChannelPort { get; set; }

		public bool WallConfigurationAvailable
		{
			get { return _wallConfigurationAvailable; }
			// The event is raised on every set, including a set to false or to an unchanged value.
			set 	{
				_wallConfigurationAvailable = value;
				if (WallConfigurationAvailableEvent != null)
					WallConfigurationAvailableEvent(this, new EventArgs());
			}
		}

        public event EventHandler WallConfigurationAvailableEvent;

        /// <summary>
        /// Creates the wall's list on first use and skips a monitor id that is already present, so
        /// repeated calls leave a single entry.
        /// </summary>
        public void EnsureMonitorOnWallList(Guid wallId, Guid monitorId)
		{
		    lock (this)
		    {
		        if (!VideoWallMonitorList.ContainsKey(wallId))
		            VideoWallMonitorList[wallId] = new List<Guid>();

		        if (!VideoWallMonitorList[wallId].Contains(monitorId))
		            VideoWallMonitorList[wallId].Add(monitorId);
		    }
		}

		/// <summary>
		/// Removes the monitor from both the wall's list and MonitorInfos; keys that are absent are
		/// ignored.
		/// </summary>
		public void RemoveMonitor(Guid wallId, Guid monitorId)
		{
		    lock (this)
		    {
		        if (VideoWallMonitorList.ContainsKey(wallId) && VideoWallMonitorList[wallId].Contains(monitorId))
		            VideoWallMonitorList[wallId].Remove(monitorId);

		        if (MonitorInfos.ContainsKey(monitorId))
		            MonitorInfos.Remove(monitorId);
		    }
		}

		/// <summary>
		/// Returns a copy, so callers can iterate it while the shared list changes; an unknown wall
		/// yields an empty list.
		/// </summary>
		public List<Guid> GetMonitorsOnWall(Guid wallId)
		{
            lock (this)
		    {
                if (VideoWallMonitorList.ContainsKey(wallId))
                    return new List<Guid>(VideoWallMonitorList[wallId]);
		    }

		    return new List<Guid>();
		}
		
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public ReadOnlyCollection<Guid> GetWalls()
		{
            lock (this)
            {
                List<Guid> list = new List<Guid>();
                foreach (Guid videoWallInfo in VideoWallInfos.Keys)
                {
                    list.Add(videoWallInfo);
                }
                return new ReadOnlyCollection<Guid>(list);
            }
		}
	}
}
