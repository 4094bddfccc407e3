using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPRPlugin.Communication;

namespace VideoOS.LPR.Plugin.Client.Communication
{
	#region Licenseplate events

	/// <summary>
	/// Represents a single license plate event (matched or unmatched).
	/// </summary>
	public class LicensePlateEvent
	{
		/// <summary>
		/// Intializies a new instance of the <see cref="LicensePlateEvent"/> class
		/// </summary>
		/// <param name="eventLine">The <see cref="EventLine"/></param>
		/// <param name="licensePlateInfo"><see cref="LicensePlateInfo"/></param>
		/// <param name="licensePlateList"><see cref="LicensePlateList"/></param>
		/// <param name="analyticsEvent">The underlying <see cref="AnalyticsEvent"/></param>
		public LicensePlateEvent(VideoOS.Platform.Proxy.Alarm.EventLine eventLine, LicensePlateInfo licensePlateInfo, LicensePlateList licensePlateList, VideoOS.Platform.Data.AnalyticsEvent analyticsEvent)
		{
			EventLine = eventLine;
			LicensePlateInfo = licensePlateInfo;
			LicensePlateList = licensePlateList;
			AnalyticsEvent = analyticsEvent;
		}

		/// <summary>
		/// Gets the event line.
		/// </summary>
		public VideoOS.Platform.Proxy.Alarm.EventLine EventLine { get; private set; }

		/// <summary>
		/// Gets the license plate info.
		/// </summary>
		public LicensePlateInfo LicensePlateInfo { get; private set; }

		/// <summary>
		/// Gets the license plate list.
		/// </summary>
		public LicensePlateList LicensePlateList { get; private set; }

		/// <summary>
		/// Gets the analyits event.
		/// </summary>
		public VideoOS.Platform.Data.AnalyticsEvent AnalyticsEvent { get; private set; }
	}

	/// <summary>
	/// Represents search result with license plate events and sites info.
	/// </summary>
	public class GetLicensePlateEventsResult
	{
		/// <summary>
		/// Initialized a new instance of the <see cref="GetLicensePlateEventsResult"/> class.
		/// </summary>
		/// <param name="siteId">The <see cref="Guid"/> of the surveillance site that the <see cref="LicensePlateEvent"/>s belong to.</param>
		/// <param name="licensePlateEvents">A list of <see cref="LicensePlateEvent"/>.</param>
		/// <param name="errorOccurred">A value indicating whether an error has occurred while retrieving the <see cref="LicensePlateEvent"/>s</param>
		public GetLicensePlateEventsResult(Guid siteId, IEnumerable<LicensePlateEvent> licensePlateEvents, bool errorOccurred)
		{
			SiteId = siteId;
			// Copies into a new list, so later changes to the caller's sequence don't show up
			// here. A null sequence gives an empty list, never a null property.
			LicensePlateEvents = new List<LicensePlateEvent>(licensePlateEvents ?? new List<LicensePlateEvent>());
			ErrorOccurred = errorOccurred;
		}

		/// <summary>
		/// Gets the site id.
		/// </summary>
		public Guid SiteId { get; private set; }

		/// <summary>
		/// Gets a list of <see cref="LicensePlateEvent"/>.
		/// </summary>
		public IList<LicensePlateEvent> LicensePlateEvents { get; private set; }

		/// <summary>
		/// Gets a value indicating whether an error has occurred.
		/// </summary>
		public bool ErrorOccurred { get; private set; }
	}

	#endregion

	/// <summary>
	/// Provides a global cache of license plate list, country codes and video sources from the connected servers.
	/// </summary>
	public class ConfigurationSettingsCache
	{
		/// <summary>
		/// Event handler that informs subscribers whenever the cache is changed.
		/// </summary>
		public event EventHandler ConfigurationSettingsChangedEvent;

		/// <summary>
		/// Instance of this class
		/// </summary>
		private static ConfigurationSettingsCache _instance;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		public static ConfigurationSettingsCache Instance
		{
			get
			{
				// Created on first access, and created again after CloseInstance has cleared it.
				if (_instance == null)
				{
					_instance = new ConfigurationSettingsCache();
				}
				return _instance;
			}			
		}

        /// <summary>
        /// Closes the instance of the caceh settings object
        /// </summary>
	    public static void CloseInstance()
        {
            // The next Instance access builds a new, empty cache. Anyone still holding the old
            // reference keeps the old object and its event subscribers.
            _instance = null;
        }

		/// <summary>
		/// License plate lists to recorder mapping
		/// </summary>
		private Dictionary<Guid, ListModel> _licensePlateLists = new Dictionary<Guid, ListModel>();
        
		/// <summary>
		/// List of country cods
		/// </summary>
		private HashSet<string> _countryCodes = new HashSet<string>();

		/// <summary>
		/// List of video sources
		/// </summary>
		private Dictionary<Guid, VideoSourceInfo> _videoSources = new Dictionary<Guid, VideoSourceInfo>();

		/// <summary>
		/// Lock for thread safe operation
		/// </summary>
		private object _lock = new object();

		/// <summary>
		/// States whether all license plate lists have been received.
		/// </summary>
		private bool _listReceiveComplete;

		/// <summary>
		/// States whether all video sources have been received.
		/// </summary>
		private bool _videoSourcesComplete;

		/// <summary>
		/// States whether all country codes have been received.
		/// </summary>
		private bool _countryCodesComplete;

		/// <summary>
		/// Surveillance servers sites where there is at least a response for the video sources
		/// during retrieve cycle
		/// </summary>
		private List<Guid> _videoSourcesCompletedSites = new List<Guid>();

		/// <summary>
		/// Workaround for the fact this class is a singleton.
		/// </summary>
		public ConfigurationSettingsCache()
		{			
		}

		/// <summary>
		/// Update the license plate list cache with license plate lists.
		/// </summary>
		/// <param name="lists">The license plate lists.</param>
		/// <param name="complete">A value indicating whether all license plate lists have been retrieved.</param>
		/// <param name="siteId">The site id of the license plate lists.</param>
		public void UpdateLicensePlateLists(ICollection<LicensePlateList> lists, bool complete, Guid siteId)
		{
			lock (_lock)
			{				
				// A null collection throws here; the lock is still released when the exception
				// leaves the block.
				foreach (var licensePlateList in lists)
				{
					// The first entry for an Id is kept. A list arriving again with the same Id,
					// even from another site or under a new name, leaves the cached ListModel
					// unchanged.
					if (!_licensePlateLists.ContainsKey(licensePlateList.Id))
					{
						_licensePlateLists.Add(licensePlateList.Id, new ListModel
							                                            {
							                                            	ListId = licensePlateList.Id, 
																			ListName = licensePlateList.Name, 
																			SiteId = siteId, 
																			PropertyDefinition = licensePlateList.PropertyDefinitions
							                                            });
					}					
				}
				// The flag reflects only the most recent call, so a later call with complete false
				// sets it back to false.
				_listReceiveComplete = complete;
				_licensePlateLists.OrderBy(cc => cc.Value.ListName);
			}
            // Raised after the lock is released, so subscriber code never runs while the lock is
            // held. It fires on every call, even when nothing new was added.
            OnConfigurationSettingsChangedEvent();
		}

		/// <summary>
		/// Update the cache with country codes
		/// </summary>
		/// <param name="countryCodes">The country codes</param>
		/// <param name="complete">States whether al country codes have been retrieved.</param>
		public void UpdateCountryCodes(ICollection<string> countryCodes, bool complete)
		{
			lock (_lock)
			{
				foreach (var countryCode in countryCodes)
				{
					// The HashSet drops duplicates, so a code reported by several sites is stored
					// once. Matching uses the default string comparer and is case-sensitive, so
					// "dk" and "DK" are both kept.
					_countryCodes.Add(countryCode);
				}
				_countryCodesComplete = complete;
				_countryCodes.AsParallel().AsOrdered();			
			}
			OnConfigurationSettingsChangedEvent();			
		}

		/// <summary>
		/// Update the cache with video sources
		/// </summary>
		/// <param name="videoSources">Video source information </param>
		/// <param name="siteId">The site id of the video source</param>
		/// <param name="complete">States whether all video sources have been retrieved.</param>
		public void UpdateVideoSources(ICollection<VideoSourceInfo> videoSources, Guid siteId, bool complete)
		{
			lock (_lock)
			{
				foreach (var videoSourceInfo in videoSources)
				{
					// As with the lists, the first VideoSourceInfo seen for an Id is kept and
					// later ones are ignored.
					if (!_videoSources.ContainsKey(videoSourceInfo.Id))
					{
						_videoSources.Add(videoSourceInfo.Id, videoSourceInfo);
					}
				}
				_videoSourcesComplete = complete;
				_videoSources.OrderBy(cc => cc.Value.Name);
				// The site is recorded on every call, whether or not complete is true, and may be
				// recorded more than once. IsVideoSourcesSiteComplete is therefore true after the
				// first response from that site.
				_videoSourcesCompletedSites.Add(siteId);
			}
			OnConfigurationSettingsChangedEvent();
		}
		
		/// <summary>
		/// License plate list to recorder mapping
		/// </summary>
		public ICollection<ListModel> LicensePlateLists
		{
			get
			{
				ICollection<ListModel> values;
				lock (_lock)
				{
					values = _licensePlateLists.Values;
				}
				return values;
			}
		}

		/// <summary>
		/// Gets the collection of country codes.
		/// </summary>
		public ICollection<string> CountryCodes
		{
			get
			{
				ICollection<string> values;
				lock (_lock)
				{
					// ToArray takes a snapshot under the lock, so callers can enumerate it while
					// other threads add codes.
					values = _countryCodes.ToArray();
				}
				return values;
			}			
		}

		/// <summary>
		/// Gets a collection of video sources.
		/// </summary>
		public ICollection<VideoSourceInfo> VideoSources
		{
			get
			{
				ICollection <VideoSourceInfo> values;
				lock (_lock)
				{
					values = _videoSources.Values;
				}
				return values;
			}	
		}

		/// <summary>
		/// Gets a value indicating whether all license plate lists have been retrieved.
		/// </summary>
		public bool LicensePlateListsComplete
		{
			get
			{
				bool value;
				lock (_lock)
				{
					value = _listReceiveComplete;
				}
				return value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether all <see cref="VideoSourceInfo"/>s have been retrieved.
		/// </summary>
		public bool VideoSourcesComplete
		{
			get
			{
				bool value;
				lock (_lock)
				{
					value = _videoSourcesComplete;
				}
				return value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether all country codes have been retrieved.
		/// </summary>
		public bool CountryCodesComplete
		{
			get
			{
				bool value;
				lock (_lock)
				{
					value = _countryCodesComplete;
				}
				return value;
			}
		}

        /// <summary>
        /// Determines whether the surveillance site's video sources has completed gathering.
        /// </summary>
        /// <param name="siteId"></param>
        /// <returns></returns>
	    public bool IsVideoSourcesSiteComplete(Guid siteId)
	    {
            return _videoSourcesCompletedSites.Contains(siteId);
	    }

        /// <summary>
        /// Invokes the ConfigurationSettingsChanged event.
        /// </summary>
        private void OnConfigurationSettingsChangedEvent()
        {
            // The event field is null while nobody is subscribed.
            if (ConfigurationSettingsChangedEvent != null)
            {
                ConfigurationSettingsChangedEvent(this, new EventArgs());
            }
        }
	}
}
