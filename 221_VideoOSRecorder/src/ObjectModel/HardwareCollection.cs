/*
 * Looks up hardware by id, defines an exception for hardware that is read-only, and tracks privacy
 * masks over time. The privacy mask handler keeps a time-sorted list with sentinel entries at
 * DateTime.MinValue and DateTime.MaxValue, and each search built from it keeps its own cursor
 * window so it returns a mask only when the queried time leaves that window. Configure swaps in a
 * new list rather than editing the old one, so searches created earlier keep working on the list
 * they were given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Recorder.ObjectModel
{
	/// <summary>
	/// Collection of hardware keyed by hardware id
	/// </summary>
	internal sealed class HardwareCollection : KeyedCollection<Guid, Hardware>
	{
		public HardwareCollection()
		{
		}

		/// <summary>
		/// Items are rejected when null because their key is read from the item itself.
		/// </summary>
		protected override Guid GetKeyForItem(Hardware hardware)
		{
			if (hardware == null)
			{
				throw new ArgumentNullException(nameof(hardware));
			}

			return hardware.Id;
		}

		public bool TryGet(Guid id, out Hardware hardware)
		{
			// KeyedCollection builds its lookup dictionary only when the first item is added, so
			// an empty collection reports not found instead of failing.
			if (this.Dictionary == null)
			{
				hardware = null;
				return false;
			}

			return this.Dictionary.TryGetValue(id, out hardware);
		}

		public Hardware[] ToArray()
		{
			Hardware[] result = new Hardware[this.Items.Count];

			this.Items.CopyTo(result, 0);

			return result;
		}
	}

	/// <summary>
	/// Represents an exception thrown when the hardware or a property on the hardware is read-only according to the underlying device
	/// </summary>
	[Serializable]
	public class HardwareReadOnlyException : Exception
	{
		public HardwareReadOnlyException()
		{
		}

		public HardwareReadOnlyException(string message) : base(message)
		{
		}

		public HardwareReadOnlyException(string message, Exception inner) : base(message, inner)
		{
		}

		protected HardwareReadOnlyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}

	internal sealed class PrivacyMaskHandler : IPrivacyMaskHandler
	{
		/// <summary>
		/// Marked volatile so that a search created after Configure sees the newly assigned list.
		/// </summary>
		private volatile List<PrivacyMaskConfiguration> masks;
		public PrivacyMaskConfiguration ActivePrivacyMask { get; private set; }

		public PrivacyMaskHandler()
		{
			ActivePrivacyMask = new PrivacyMaskConfiguration(DateTime.MinValue, false, string.Empty);
			masks = new List<PrivacyMaskConfiguration>
				{
					ActivePrivacyMask,
					new PrivacyMaskConfiguration(DateTime.MaxValue, false, string.Empty),
				};
		}

		public void Configure(IEnumerable<PrivacyMaskConfiguration> privacyMasks)
		{
			var configs = new List<PrivacyMaskConfiguration>(privacyMasks);
			configs.Insert(0, new PrivacyMaskConfiguration(DateTime.MinValue, false, string.Empty));
			configs.Add(new PrivacyMaskConfiguration(DateTime.MaxValue, false, string.Empty));
			// Sentinels at MinValue and MaxValue bracket every configured time, so searches never
			// run off either end. OrderBy is stable, so a configured mask at MinValue stays after
			// the added sentinel.
			masks = configs.OrderBy(m => m.Time).ToList();
			// Picks the latest entry before the MaxValue sentinel. For masks at 10:00 and 12:00
			// this is the 12:00 mask, and with none configured it is the MinValue sentinel.
			ActivePrivacyMask = masks.Where(config => config.Time != DateTime.MaxValue).Last();
		}

		public IPrivacyMaskSearch CreateSearch()
		{
			return new PrivacyMaskSearch(masks);
		}

		public PrivacyMaskConfiguration FindMaskForTime(DateTime time)
		{
			// A new search starts with an empty window, so this call always returns a mask and
			// never null.
			var search = CreateSearch();
			return search.FindMaskIfChanged(time);
		}
	}

	internal sealed class PrivacyMaskSearch : IPrivacyMaskSearch
	{
		public PrivacyMaskSearch(IEnumerable<PrivacyMaskConfiguration> masks)
		{
			// A start later than the end makes the window empty, which forces the first lookup to
			// search.
			currentTime = DateTime.MaxValue;
			nextTime = DateTime.MinValue;
			emptyMaskUsed = false;
			this.masks = masks;
		}

		public PrivacyMaskConfiguration FindMaskIfChanged(DateTime time)
		{
			// The lock is on the list object itself, so searches sharing one list also share the
			// lock.
			lock (masks)
			{
				// With masks at 10:00, a query at 11:00 returns the 10:00 mask and sets the window
				// to [10:00, MaxValue). A query at 11:30 then returns null, and one at 9:00
				// returns the MinValue sentinel.
				if (time < currentTime || nextTime <= time || emptyMaskUsed)
				{
					var mask = masks.Last(m => m.Time <= time);
					currentTime = mask.Time;
					nextTime = masks.First(m => mask.Time < m.Time).Time;
					emptyMaskUsed = false;
					return mask;
				}
				else
				{
					return null;
				}
			}
		}

		public PrivacyMaskConfiguration FindEmptyMask()
		{
			lock (masks)
			{
				// Returns the empty mask once, and null on repeat calls. The flag also makes the
				// next FindMaskIfChanged search again.
				var mask = emptyMaskUsed ? null : emptyMask;
				emptyMaskUsed = true;
				return mask;
			}
		}

		private static PrivacyMaskConfiguration emptyMask = new PrivacyMaskConfiguration(DateTime.MinValue, false, string.Empty);

		private DateTime currentTime;
		private DateTime nextTime;
		private bool emptyMaskUsed;
		private IEnumerable<PrivacyMaskConfiguration> masks;
	}

	internal sealed class AdaptiveStreaming
	{
		public AdaptiveStreamingType AdaptiveStreamingType { get; private set; }
		public Size Size { get; private set; }

		public AdaptiveStreaming(AdaptiveStreamingType adaptiveStreamingType, int width, int height)
		{
			AdaptiveStreamingType = adaptiveStreamingType;
			Size = new Size(width, height);
		}

		public AdaptiveStreaming(AdaptiveStreamingType adaptiveStreamingType)
		{
			AdaptiveStreamingType = adaptiveStreamingType;
			Size = new Size(-1, -1);
		}
	}

	internal sealed class AdaptiveStreamInfo
	{
		public Guid Id { get; set; }
		public StreamHwid StreamHwid { get; set; }
		public string Name { get; set; }
		public int Height { get; set; }
		public int Width { get; set; }
		public bool LiveStream { get; set; }
		public bool LiveStreamDefault { get; set; }
		public Guid? TrackDefinition { get; set; }
	}
}
