/*
 * Talks to the server through a ServerConnection built from ConfigurationManager's address and
 * port. It performs the initial full load of walls, monitors and views, and answers the
 * single-item queries that ServiceChannelManager uses. Init connects and starts a background
 * thread that calls LoadWall every 5 seconds until one load succeeds or Close clears the running
 * flag. A successful load replaces ConfigurationManager's dictionaries as a set and then marks the
 * configuration available. The query methods pass any error to the environment's exception handler
 * and return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient;
using VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Management.Client.Proxy;
using ViewInfo = VideoOS.Management.VmoClient.Proxy.ViewInfo;
using ViewItemInfo = VideoOS.Management.VmoClient.Proxy.ViewItemInfo;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport
{
	public class ViewerClientManager
	{
		private WallManager _applicationManager;
		bool running = false;
		private Thread _thread;
		private ServerConnection serverConnection;

		public ViewerClientManager(WallManager applicationManager)
		{
			this._applicationManager = applicationManager;
		}

		/// <summary>
		/// ConfigurationManager.Init must already have set the address and port. The running flag
		/// is set before the thread starts so the loop's first check passes.
		/// </summary>
		public void Init()
		{
			serverConnection = new ServerConnection(_applicationManager.ConfigurationManager.ServiceChannelAddress, _applicationManager.ConfigurationManager.ServiceChannelPort);
			serverConnection.Connect();
			running = true;
			_thread = new Thread(Run);
			_thread.Name = "SmartWall ViewerClient Thread";
			_thread.Start();
		}

		/// <summary>
		/// Clearing the running flag stops further retries; an attempt already in progress still
		/// finishes.
		/// </summary>
		public void Close()
		{
			if (serverConnection != null)
				serverConnection.Disconnect();
			running = false;
		}
		
		private void Run()
		{
			try
			{
				// Loops only while LoadWall reports failure; after the first success the thread
				// ends.
				while (running && !LoadWall())
				{
					Thread.Sleep(5000);
				}
			}
			catch (Exception ex)
			{
                EnvironmentManager.Instance.ExceptionHandler("ViewClientManager:Run", ex);
            }
		}

		private bool LoadWall()
		{
			try
			{
				// All results are collected into new dictionaries first, so any exception part-way
				// through returns false and leaves the shared configuration untouched.
				Dictionary<Guid, VideoWallInfo> newWallsInfo = new Dictionary<Guid, VideoWallInfo>();
				Dictionary<Guid, MonitorInfo> newMonitorsInfo = new Dictionary<Guid, MonitorInfo>();
				Dictionary<Guid, View> newViews = new Dictionary<Guid, View>();
				Dictionary<Guid, List<Guid>> newVideoWallMonitorList = new Dictionary<Guid, List<Guid>>();
				ViewerClientWallClient.ViewerClientWallClient viewerClientWallClient = serverConnection.GetClientProxy<ViewerClientWallClient.ViewerClientWallClient>();
				VideoWallInfo[] wallArray = viewerClientWallClient.QueryVideoWalls();
				foreach (VideoWallInfo videoWallInfo in wallArray)
				{
					Guid wallId = new Guid(videoWallInfo.Id);
					newWallsInfo.Add(wallId, videoWallInfo);
					newVideoWallMonitorList[wallId] = new List<Guid>();
					MonitorInfo[] monitorArray = viewerClientWallClient.QueryMonitors(videoWallInfo.Id);
					foreach (MonitorInfo monitorInfo in monitorArray)
					{
						Guid monitorId = new Guid(monitorInfo.Id);
						// GetView returns null when the view cannot be read. Such a monitor is
						// still recorded, just without a cached view.
						View view = GetView(monitorInfo.ViewId);
						if (view != null)
							newViews.Add(new Guid(monitorInfo.ViewId), view);

						newMonitorsInfo.Add(monitorId, monitorInfo);
						newVideoWallMonitorList[wallId].Add(monitorId);
					}
				}

				// The five references are swapped together under the configuration lock, so
				// readers that lock see a consistent set. The old monitor dictionary is kept as
				// MonitorInfosPrevious.
				lock (_applicationManager.ConfigurationManager)
				{
					_applicationManager.ConfigurationManager.MonitorInfosPrevious = _applicationManager.ConfigurationManager.MonitorInfos;
					_applicationManager.ConfigurationManager.VideoWallInfos = newWallsInfo;
					_applicationManager.ConfigurationManager.MonitorInfos = newMonitorsInfo;
					_applicationManager.ConfigurationManager.Views = newViews;
					_applicationManager.ConfigurationManager.VideoWallMonitorList = newVideoWallMonitorList;
				}

				// The flag is set only on a false-to-true change, so each successful reload does
				// not raise the available event again.
				if (!_applicationManager.ConfigurationManager.WallConfigurationAvailable)
					_applicationManager.ConfigurationManager.WallConfigurationAvailable = true;
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("ViewerClientManager.LoadWall", ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Queries a single wall by its id string.
		/// </summary>
		public VideoWallInfo GetWallInfo(string wallId)
		{
			try
			{
				ViewerClientWallClient.ViewerClientWallClient viewerClientWallClient = serverConnection.GetClientProxy<ViewerClientWallClient.ViewerClientWallClient>();
				return viewerClientWallClient.QueryVideoWallById(wallId);
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("ViewerClientManager.GetWallInfo", ex);
				return null;
			}
		}

		/// <summary>
		/// Queries a single monitor by its id string.
		/// </summary>
		public MonitorInfo GetMonitorInfo(string monitorId)
		{
			try
			{
				ViewerClientWallClient.ViewerClientWallClient viewerClientWallClient = serverConnection.GetClientProxy<ViewerClientWallClient.ViewerClientWallClient>();
				return viewerClientWallClient.QueryMonitorById(monitorId);
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("ViewerClientManager.GetMonitorInfo", ex);
				return null;
			}
		}

		/// <summary>
		/// Builds a View from the first node of the view's definition XML, sized to the number of
		/// view items. It then fills one AnyViewItem per item in the order the server returns them.
		/// Any failure, including missing or malformed XML, yields null.
		/// </summary>
		public View GetView(string viewId)
		{
			try
			{
				ViewerClientWallClient.ViewerClientWallClient viewerClientWallClient = serverConnection.GetClientProxy<ViewerClientWallClient.ViewerClientWallClient>();
				ViewInfo viewInfo = viewerClientWallClient.QueryViewById(viewId);

				XmlDocument viewDocument = new XmlDocument();
				viewDocument.LoadXml(viewInfo.DefinitionXml);

				XmlNode viewInfoXml = viewDocument.FirstChild;
				ViewItemInfo[] viewItemInfoArray = viewerClientWallClient.QueryViewItems(viewId);
				int length = viewItemInfoArray.Length;
				View v = new View(viewInfoXml, length);
				for (int i = 0; i < length; i++)
				{
					XmlDocument viewItemDocument = new XmlDocument();
					viewItemDocument.LoadXml(viewItemInfoArray[i].DefinitionXml);

					XmlNode viewItemInfoXml = viewItemDocument.FirstChild;
					v.ViewItems[i] = new SmartClientCopies.AnyViewItem(viewItemInfoXml);
				}
				return v;
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("ViewerClientManager.GetView", ex);
				return null;
			}
		}
	}
}
