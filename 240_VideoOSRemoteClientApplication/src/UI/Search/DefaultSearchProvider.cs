/*
 * Produces search keywords for views and cameras through GenerateKeywords, a lazy iterator. For a
 * view it yields keywords mapped from its item and plugin type names, the segments of its dotted
 * full name and the names of the cameras it shows. For a camera it yields names, server,
 * description and feature keywords. Both branches share _cameraInViewDictionary: each view records
 * the cameras it shows, and a camera enumerated later also gets those view names, so this only
 * happens after the caller has iterated that view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.UI.Search.resources;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Search
{
	internal class DefaultSearchProvider : ISearchKeywordProvider
	{
		/// <summary>
		/// Each value must equal the simple class name returned by GetType().Name of a view item or
		/// plugin to match an entry in _searchKeywords.
		/// </summary>
		public static class Constants
		{
			public static readonly string MatrixViewItem = "MatrixViewItem";
			public static readonly string MapViewItem = "MapViewItem";
			public static readonly string HtmlViewItem = "HtmlViewItem";
			public static readonly string VideoWallViewItem = "VideoWallViewItem";
			public static readonly string AlarmViewItemPlugin = "AlarmViewItemPlugin";
			public static readonly string AlarmPreViewItemPlugin = "AlarmPreViewItemPlugin";
			public static readonly string AccessMonitorViewItemPlugin = "AccessMonitorViewItemPlugin";
			public static readonly string HotspotViewItem = "HotspotViewItem";
			public static readonly string CarrouselViewItem = "CarrouselViewItem";
		}

		/// <summary>
		/// Maps an item type name to the localized keywords it adds to a view; the static
		/// initializer runs once, so the smart wall name is read from OemResourceController only at
		/// that time.
		/// </summary>
		private static readonly Dictionary<string, IEnumerable<string>> _searchKeywords = new Dictionary<string, IEnumerable<string>>()
		{
			{ Constants.MatrixViewItem, new string[] { Strings.SearchKeywordMatrix } },
			{ Constants.MapViewItem, new string[] { Strings.SearchKeywordMap } },
			{ Constants.HtmlViewItem, new string[] { Strings.SearchKeywordHtml } },
			{ Constants.VideoWallViewItem, new string[] { OemResourceController.Instance.SmartWallName } },
			{ Constants.AlarmViewItemPlugin, new string[] { Strings.SearchKeywordAlarm, Strings.SearchKeywordEvent } },
			{ Constants.AlarmPreViewItemPlugin, new string[] { Strings.SearchKeywordAlarm, Strings.SearchKeywordEvent } },
			{ Constants.AccessMonitorViewItemPlugin, new string[] { Strings.SearchKeywordAccessControl } },
			{ Constants.HotspotViewItem, new string[] { Strings.SearchKeywordHotspot } },
			{ Constants.CarrouselViewItem, new string[] { Strings.SearchKeywordCarousel } },
		};

		/// <summary>
		/// Camera id to the last name segments of the views that show it; entries accumulate, so a
		/// view enumerated twice adds its name twice.
		/// </summary>
		private readonly Dictionary<Guid, List<string>> _cameraInViewDictionary = new Dictionary<Guid, List<string>>();

		public IEnumerable<KeywordData> GenerateKeywords(IServerConfiguration serverConfiguration, object item)
		{
			if (item is Data.Configuration.View view)
			{
				// Item type names without an entry in _searchKeywords are skipped below; repeated
				// item types repeat their keywords, e.g. two matrix items yield the matrix keyword
				// twice.
				List<string> viewItemKeys = new List<string>();
				foreach (object si in view.ViewItems)
				{
					if (si is ViewItemBase viewItem)
					{
						viewItemKeys.Add(viewItem.GetType().Name);
						if (viewItem is PlatformViewItem platformViewItem && platformViewItem.ViewItemPlugin != null)
						{
							viewItemKeys.Add(platformViewItem.ViewItemPlugin.GetType().Name);
						}
					}
				}

				foreach (string key in viewItemKeys)
				{
					if (_searchKeywords.TryGetValue(key, out IEnumerable<string> keywordCollection))
					{
						foreach (string keyword in keywordCollection)
						{
							yield return new KeywordData(keyword, true);
						}
					}
				}

				// Example: "Site.Lobby.Doors" yields "Site" and "Lobby" with true and "Doors" with
				// false; an undotted name gives one segment with false.
				string[] viewNameSegments = view.FullDisplayName.Split('.');
				for (int index = 0; index < viewNameSegments.Length; index++)
				{
					yield return new KeywordData(viewNameSegments[index], index < viewNameSegments.Length - 1);
				}

				foreach (CameraViewItem cameraViewItem in view.ViewItems.OfType<CameraViewItem>())
				{
					Guid cameraId = cameraViewItem.CameraId;
					// A camera item still on its default camera uses the stored name without a
					// lookup; otherwise a null configuration or a missing device yields no name
					// keyword.
					if (cameraId == cameraViewItem.DefaultCameraId)
					{
						yield return new KeywordData(cameraViewItem.LastKnownDefaultCameraDisplayName);
					}
					else
					{
						Device cameraDevice = serverConfiguration?.GetDevice(cameraId);
						if (cameraDevice != null)
						{
							yield return new KeywordData(cameraDevice.Name);
						}
					}

					if (!_cameraInViewDictionary.TryGetValue(cameraViewItem.CameraId, out List<string> viewNameCollection))
					{
						viewNameCollection = new List<string>();
						_cameraInViewDictionary.Add(cameraViewItem.CameraId, viewNameCollection);
					}

					viewNameCollection.Add(viewNameSegments.Last());
				}
			}
			else if (item is Camera camera && camera != null)
			{
				yield return new KeywordData(camera.Name);

				if (camera.Hardware != null)
				{
					yield return new KeywordData(camera.Hardware.Name, true);
					yield return new KeywordData(camera.Hardware.ServerConfig.MasterServerName, true);

					if (camera.Hardware.Microphones.Count > 0)
						yield return new KeywordData(Strings.SearchKeywordMicrophone, true);

					if (camera.Hardware.Speakers.Count > 0)
						yield return new KeywordData(Strings.SearchKeywordSpeaker, true);
				}

				yield return new KeywordData(camera.Description, true);
				yield return new KeywordData(camera.Recorder.Name, true);

				if (camera.MulticastEnabled)
					yield return new KeywordData(Strings.SearchKeywordMulticast, true);

				if (camera.EdgeStorageSupported)
					yield return new KeywordData(Strings.SearchKeywordEdge, true);

				if (camera.EdgeStoragePlayback)
					yield return new KeywordData(Strings.SearchKeywordEdgeRemotePlayback, true);

				if (camera.PtzSettings.PtzEnabled)
					yield return new KeywordData(Strings.SearchKeywordPtz, true);

				if (camera.PanoramicLensSettings.PanoramicLensEnabled)
					yield return new KeywordData(Strings.SearchKeyword360, true);

				// DeviceId is matched against the CameraId keys the view branch stored.
				if (_cameraInViewDictionary.TryGetValue(camera.DeviceId, out List<string> viewNameCollection))
				{
					foreach (string viewName in viewNameCollection)
					{
						yield return new KeywordData(viewName);
					}
				}
			}
		}
	}
}
