/*
 * Represents one licence plate recognition hit in search results, keyed by the event Id passed to
 * the base class. The plate, country, list and vehicle fields are set from outside and turned into
 * display properties on request, with country and plate style resolved through helper lookups.
 * Bounding shapes are fetched on demand: the event with this Id is requested from the alarm client
 * with a timeout, and the first detected object's polygon is reduced to a clamped rectangle.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.Platestyles;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Results;
using VideoOS.SearchAgents.LPR;
using VideoOS.SearchAgents.LPR.Properties;

namespace VideoOS.SearchAgents.LPR
{
	public class LPRSearchResultData : SearchResultData
	{
		#region Private Fields
		/// <summary>
		/// Used only to request this result's own event when bounding shapes are asked for.
		/// </summary>
		private readonly AlarmClient _alarmClient;
		/// <summary>
		/// Turns a raw plate style into its alias for display.
		/// </summary>
		private readonly IPlateStyleAliasProvider _plateStyleAliasProvider;
		#endregion

		public string CountryCode { get; set; }

		public string LicencePlate { get; set; }

		public string MatchList { get; set; }

		/// <summary>
		/// A null style is shown as "-" rather than looked up.
		/// </summary>
		public string PlateStyle { get; set; }

		public string VehicleType { get; set; }

		public string VehicleMake { get; set; }

		public string VehicleModel { get; set; }

		public string VehicleColor { get; set; }

		public string VehicleSide { get; set; }

		public LPRSearchResultData(Guid id, AlarmClient alarmClient, IPlateStyleAliasProvider plateStyleAliasProvider)
			: base(id)
		{
			_alarmClient = alarmClient;
			this._plateStyleAliasProvider = plateStyleAliasProvider;
		}

		/// <summary>
		/// Runs synchronously and wraps the list in a completed task, so the cancellation token is
		/// not consulted. The nine properties always come in the same order, and null field values
		/// are passed through unchanged.
		/// </summary>
		protected override Task<System.Collections.Generic.ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
		{
			// Despite the local names, the returned value is the (possibly reverse-mapped) country
			// code and the out value is the localized country name, so the label gets code first
			// and name second, the same order the countries filter uses for its entries.
			var countryName = SearchAgent.CountryNameProvider.GetCountryName(CountryCode, out string reversedCountryCode);
			var licensePlateStyle = PlateStyle == null ? "-" : this._plateStyleAliasProvider.GetAliasOrStyle(PlateStyle);

			return Task.FromResult<System.Collections.Generic.ICollection<ResultProperty>>(new Collection<ResultProperty>()
			{
				new ResultProperty(Properties.Strings.LicensePlateCountriesSearchAttributeName, string.Format(Strings.Culture,Properties.Strings.LPRLicensePlateCountriesFilterLabel, countryName, reversedCountryCode)),
				new ResultProperty(VideoOS.Platform.Search.FilterCategories.VehicleSearchFilterCategory.LicensePlateSearchFilterName, LicencePlate),
				new ResultProperty(Properties.Strings.LicensePlateMatchListsSearchAttributeName, MatchList),
				new ResultProperty(Properties.Strings.LicensePlateStyleAliasSearchAttributeName, licensePlateStyle),
				new ResultProperty(Properties.Strings.LicensePlateVehiclePropertyTypeSearchAttributeName, VehicleType),
				new ResultProperty(Properties.Strings.LicensePlateVehiclePropertyMakeSearchAttributeName, VehicleMake),
				new ResultProperty(Properties.Strings.LicensePlateVehiclePropertyModelSearchAttributeName, VehicleModel),
				new ResultProperty(Properties.Strings.LicensePlateVehiclePropertyColorSearchAttributeName, VehicleColor),
				new ResultProperty(Properties.Strings.LicensePlateVehiclePropertySideSearchAttributeName, VehicleSide)
			});
		}

		/// <summary>
		/// Shapes exist only for the exact trigger time; any other frame gets an empty list without
		/// contacting the server. Each matching call fetches the event again, since nothing is
		/// cached.
		/// </summary>
		protected override async Task<System.Collections.Generic.ICollection<BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
		{
			if (time != TriggerTime)
			{
				return new System.Collections.Generic.List<BoundingShape>();
			}

			var analyticsEvent = await GetAnalyticsEventAsync(cancellationToken);
			var boundingShape = GetBoundingShape(analyticsEvent);
			return boundingShape == null ? new System.Collections.Generic.List<BoundingShape>() : new System.Collections.Generic.List<BoundingShape> { boundingShape };
		}

		/// <summary>
		/// Wraps the Begin/End alarm client calls in a task and races it against a 15 second delay.
		/// Timeout, cancellation (which ends the delay early) and any exception all yield null
		/// instead of throwing, so callers just see no shape.
		/// </summary>
		private async Task<AnalyticsEvent> GetAnalyticsEventAsync(CancellationToken cancellationToken)
		{
			GetEventsResp c;

			try
			{
				var getEvents = Task<GetEventsResp>.Factory.FromAsync(_alarmClient.BeginGetEvents, _alarmClient.EndGetEvents, new GetEventsParams { EventIds = new[] { Id } }, null);
				if (await Task.WhenAny(getEvents, Task.Delay(TimeSpan.FromMilliseconds(15000), cancellationToken)) != getEvents)
				{
					return null;
				}
				c = await getEvents;
			}
			catch (System.Net.Sockets.SocketException sx)
			{
				return null;
			}
			catch (Exception exception)
			{
				return null;
			}

			// A null response, a null event list or a list with no analytics events gives null.
			if (c?.Events == null || !c.Events.OfType<AnalyticsEvent>().Any())
			{
				return null;
			}

			// If several analytics events use division by EventHeader.ID
			return c.Events.OfType<AnalyticsEvent>().FirstOrDefault(e => e.EventHeader.ID == Id);
		}

		/// <summary>
		/// Only the first object in the list is used; its polygon becomes the smallest axis-aligned
		/// box around all points. Example: points (0.2,0.3), (0.6,0.1), (1.2,0.5) give min X 0.2,
		/// max X 1.2 clamped to 1, min Y 0.1, max Y 0.5, so X 0.2, Y 0.1, Width 0.8, Height 0.4.
		/// </summary>
		private static RectangleBoundingShape GetBoundingShape(AnalyticsEvent analyticsEvent)
		{
			if (analyticsEvent?.ObjectList == null || analyticsEvent.ObjectList.Count == 0)
			{
				return null;
			}

			var analyticsObject = analyticsEvent.ObjectList[0];

			// Extreme seeds make the first point set both the minimum and the maximum.
			var minX = double.MaxValue;
			var maxX = double.MinValue;
			var minY = double.MaxValue;
			var maxY = double.MinValue;

			foreach (var point in analyticsObject.Polygon.PointList)
			{
				minX = Math.Min(point.X, minX);
				maxX = Math.Max(point.X, maxX);
				minY = Math.Min(point.Y, minY);
				maxY = Math.Max(point.Y, maxY);
			}

			// Clamps every edge into the 0 to 1 range so the box never extends past the frame.
			minX = Math.Min(1, Math.Max(0, minX));
			maxX = Math.Min(1, Math.Max(0, maxX));
			minY = Math.Min(1, Math.Max(0, minY));
			maxY = Math.Min(1, Math.Max(0, maxY));

			return new RectangleBoundingShape
			{
				X = minX,
				Y = minY,
				Width = maxX - minX,
				Height = maxY - minY
			};
		}
	}
}
