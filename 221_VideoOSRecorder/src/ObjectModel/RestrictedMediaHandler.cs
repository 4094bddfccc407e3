using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
	// This class is documented in <see cref="IRestrictedMediaHandler"/>
	internal sealed class RestrictedMediaHandler : IRestrictedMediaHandler
	{
		/// <summary>
		/// Container class that holds a device set of media restrictions.
		/// This allows instances of <see cref="RestrictedMediaHandler.RestrictedMediaSearch"/>
		/// to hold references to old media restrictions.
		/// </summary>
		private class RestrictedMedia
		{
			/// <summary>
			/// Holds the shifts in ascending time order, starting at DateTime.MinValue and ending
			/// at DateTime.MaxValue, so a lookup for any time finds a shift at or before it and one
			/// after it.
			/// </summary>
			public IEnumerable<RestrictedMediaShift> Restrictions { get; }
			public bool IsLiveRestricted { get; }

			public RestrictedMedia(IEnumerable<RestrictedMediaShift> restrictions, bool isLiveRestricted)
			{
				Restrictions = restrictions;
				IsLiveRestricted = isLiveRestricted;
			}
		}

		/// <summary>
		/// To be completely safe against concurrent access, the reference to <see cref="RestrictedMediaHandler._restrictedMedia"/>
		/// should not be used for anything more than copying its reference.
		/// Changes can be made to new instances of <see cref="RestrictedMedia"/>, they will be effective only when the new
		/// instance gets assigned to the field.
		/// </summary>
		private volatile RestrictedMedia _restrictedMedia;

		/// <summary>
		/// Based on the concurrency control used, for the methods below:
		/// <list type="table">
		/// <listheader>
		/// <term>Method</term>
		/// <description>Concurrency control used</description>
		/// </listheader>
		/// <item>
		/// <term><see cref="RestrictedMediaHandler.IsLiveRestricted"/></term>
		/// <description>No synchronization necessary</description>
		/// </item>
		/// <item>
		/// <term><see cref="RestrictedMediaHandler.Configure( IEnumerable{RestrictedMediaConfiguration} )"/></term>
		/// <description>Assigning the new instance of <see cref="RestrictedMedia"/> to the field is atomic.</description>
		/// </item>
		/// <item>
		/// <term><see cref="RestrictedMediaHandler.IsPlaybackRestricted(DateTime)"/></term>
		/// <description>-</description>
		/// </item>
		/// <item>
		/// <term><see cref="RestrictedMediaHandler.CreateSearch"/></term>
		/// <description>-</description>
		/// </item>
		/// </list>
		/// </summary>
		public bool IsLiveRestricted
		{
			// Reads the current snapshot without a lock; the volatile field makes a snapshot
			// assigned by Configure visible here.
			get { return _restrictedMedia.IsLiveRestricted; }
		}

		internal event EventHandler<LiveRestrictionChangedEventArgs> LiveRestrictionStateChanged;

		private Guid _deviceId;

		/// <summary>
		/// Creates a new restricted media handler that has no restrictions at the moment of creation.
		/// </summary>
		/// <param name="deviceId">
		/// The ID of the device with which event notifications will be associated.
		/// </param>
		public RestrictedMediaHandler( Guid deviceId)
		{
			_deviceId = deviceId;

			// Two unrestricted boundary shifts cover the whole time range. The search depends on
			// these sentinels being present.
			var defaultMediaState = new RestrictedMediaShift[] { new RestrictedMediaShift(DateTime.MinValue, false), new RestrictedMediaShift(DateTime.MaxValue, false) };
			_restrictedMedia = new RestrictedMedia( defaultMediaState, false );
		}

		internal void OnLiveRestrictionStateChanged(bool isLiveRestricted)
		{
			LiveRestrictionStateChanged?.Invoke(this, new LiveRestrictionChangedEventArgs(_deviceId, isLiveRestricted));
		}

		public void Configure(IEnumerable<RestrictedMediaConfiguration> rawRestrictions)
		{
			if (rawRestrictions == null)
			{
				throw new ArgumentNullException(nameof(rawRestrictions));
			}

			// Each end time is made exclusive by adding one tick, so that an inclusive end of
			// 10:00:00 becomes a shift at 10:00:00 plus one tick. An open end becomes
			// DateTime.MaxValue, meaning restricted forever. The list is sorted by start time so
			// the merge below can work in one pass.
			List<RestrictedMediaConfiguration> restrictions = (from rawRestriction in rawRestrictions
															   select new RestrictedMediaConfiguration(rawRestriction.StartTime, rawRestriction.EndTime == null ? DateTime.MaxValue : rawRestriction.EndTime.Value + TimeSpan.FromTicks(1L))
																into restriction
															   orderby restriction.StartTime
															   select restriction).ToList();

			List<RestrictedMediaConfiguration> mergedRestrictions = new List<RestrictedMediaConfiguration>();
			foreach (RestrictedMediaConfiguration newEntry in restrictions)
			{
				// Because entries arrive sorted by start, an entry that starts at or before an
				// existing entry's end overlaps or touches it, and extends that entry instead of
				// being added. For example, 1-5 and 3-8 become 1-8. The merge changes the EndTime
				// of the configuration objects created by the projection above, not the caller's
				// objects.
				RestrictedMediaConfiguration firstRestriction = mergedRestrictions.FirstOrDefault((RestrictedMediaConfiguration fr) => newEntry.StartTime <= fr.EndTime);
				if (firstRestriction != null)
				{
					if (firstRestriction.EndTime < newEntry.EndTime)
					{
						firstRestriction.EndTime = newEntry.EndTime;
					}
				}
				else
				{
					mergedRestrictions.Add(newEntry);
				}
			}

			bool previousLiveRestriction = _restrictedMedia.IsLiveRestricted;
			bool currentLiveRestriction = false;

			List<RestrictedMediaShift> restrictedMedia = new List<RestrictedMediaShift>();
			restrictedMedia.Add(new RestrictedMediaShift(DateTime.MinValue, false));

			foreach (RestrictedMediaConfiguration restriction in mergedRestrictions)
			{
				restrictedMedia.Add(new RestrictedMediaShift(restriction.StartTime, true));
				restrictedMedia.Add(new RestrictedMediaShift(restriction.EndTime.Value, false));
			}

			// If the last restriction is open ended, its end shift already sits at MaxValue and
			// acts as the closing sentinel. Live video counts as restricted only in this case.
			if (restrictedMedia.Last().Time == DateTime.MaxValue)
			{
				currentLiveRestriction = true;
			}
			else
			{
				restrictedMedia.Add(new RestrictedMediaShift(DateTime.MaxValue, false));
			}

			// Publishes a new snapshot with a single reference write. Searches created earlier
			// keep using the old snapshot.
			_restrictedMedia = new RestrictedMedia( restrictedMedia, currentLiveRestriction );

			// The event fires after the new snapshot is published, and only when the live state
			// actually changed.
			if (currentLiveRestriction != previousLiveRestriction)
			{
				OnLiveRestrictionStateChanged(currentLiveRestriction);
			}
		}

		public IRestrictedMediaSearch CreateSearch()
		{
			// The search holds a fixed snapshot, so a Configure call made later does not affect
			// it.
			return new RestrictedMediaSearch(_restrictedMedia);
		}

		public bool IsPlaybackRestricted(DateTime time)
		{
			IRestrictedMediaSearch search = CreateSearch();
			return search.IsPlaybackRestricted(time);
		}

		private class RestrictedMediaSearch : IRestrictedMediaSearch
		{
			public bool IsLiveRestricted { get; private set; }

			private bool _isPlaybackRestricted;
			private DateTime _currentTime;
			private DateTime _nextTime;
			private readonly IEnumerable<RestrictedMediaShift> _restrictions;

			public RestrictedMediaSearch(RestrictedMedia restrictedMedia)
			{
				if (restrictedMedia == null)
				{
					throw new ArgumentNullException(nameof(restrictedMedia));
				}

				_isPlaybackRestricted = false;
				// The current window starts out empty (current is MaxValue and next is MinValue),
				// so the first lookup always performs the search.
				_currentTime = DateTime.MaxValue;
				_nextTime = DateTime.MinValue;

				_restrictions = restrictedMedia.Restrictions;
				IsLiveRestricted = restrictedMedia.IsLiveRestricted;
			}

			public bool IsPlaybackRestricted(DateTime time)
			{
				lock (_restrictions)
				{
					// The last result is cached for the half open window from _currentTime up to
					// _nextTime. Repeated lookups inside that window skip the scan.
					if (time < _currentTime || _nextTime <= time)
					{
						// The MinValue sentinel guarantees a match here. For First below, the
						// MaxValue sentinel guarantees a later shift exists, except when time is
						// DateTime.MaxValue itself.
						RestrictedMediaShift restriction = _restrictions.Last(r => (r.Time <= time));
						_isPlaybackRestricted = restriction.IsRestricted;
						_currentTime = restriction.Time;
						_nextTime = _restrictions.First(r => restriction.Time < r.Time).Time;
					}

					return _isPlaybackRestricted;
				}
			}
		}
	}
}
