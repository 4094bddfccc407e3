/*
 * Builds alarm client query trees from search selections. Each element pairs a target, an operator
 * and a value; camera and country filters each combine their elements with OR into one group, and
 * the composite filter ANDs those groups together, so a result must match one camera and one
 * country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
	/// <summary>
	/// A null group means the filter places no restriction and is left out by the composite filter.
	/// </summary>
	public interface IFilter
	{
		SearchGroup Group { get; }
	}

	public static class Filter
	{
		/// <summary>
		/// The target is sent as the enum member's name, for example "CameraId".
		/// </summary>
		public static SearchElement CreateElement(Target target, SearchOperator searchOperator, object value)
		{
			return new SearchElement
			{
				SearchOperator = searchOperator,
				SearchTarget = Enum.GetName(typeof(Target), target),
				SearchValue = value
			};
		}

		public static SearchElement CreateElement(string target, SearchOperator searchOperator, object value)
		{
			return new SearchElement
			{
				SearchOperator = searchOperator,
				SearchTarget = target,
				SearchValue = value
			};
		}

		/// <summary>
		/// The elements array is stored as passed, not copied.
		/// </summary>
		public static SearchGroup CreateGroup(LogicalOperator logicalOperator, params SearchElement[] searchElements)
		{
			return new SearchGroup
			{
				GroupOperator = logicalOperator,
				SearchElements = searchElements
			};
		}
	}

	public class CamerasFilter : IFilter
	{
		public SearchGroup Group { get; }

		/// <summary>
		/// Adds one Equals element per camera ObjectId string. An empty camera collection still
		/// yields a group, but with no elements.
		/// </summary>
		public CamerasFilter(ICollection<Item> cameras)
		{
			var searchElements = new List<SearchElement>();
			cameras.ToList().ForEach(camera =>
			{
				searchElements.Add(Filter.CreateElement(Target.CameraId, SearchOperator.Equals, camera.FQID.ObjectId.ToString()));
			});
			Group = Filter.CreateGroup(LogicalOperator.Or, searchElements.ToArray());
		}
	}

	public class CompositeFilter : IFilter
	{
		private readonly List<SearchGroup> _groups;

		public CompositeFilter()
		{
			_groups = new List<SearchGroup>();
		}

		/// <summary>
		/// Filters with a null group are skipped, so an empty country selection adds no condition.
		/// </summary>
		public void Add(IFilter filter)
		{
			if (filter.Group != null)
			{
				_groups.Add(filter.Group);
			}
		}

		/// <summary>
		/// Builds a new AND group on every read from the groups added so far; it holds only nested
		/// groups, never elements of its own.
		/// </summary>
		public SearchGroup Group
		{
			get
			{
				var group = new SearchGroup
				{
					GroupOperator = LogicalOperator.And,
					SearchGroups = _groups.ToArray()
				};
				return group;
			}
		}
	}

	/// <summary>
	/// Countries
	/// </summary>
	public class CountryCodesFilter : IFilter
	{
		public SearchGroup Group { get; }

		/// <summary>
		/// Create
		/// </summary>
		/// <param name="countryCodes">Country list</param>
		public CountryCodesFilter(IList<string> countryCodes)
		{
			var searchElements = new List<SearchElement>();
			countryCodes.ToList().ForEach(
				countryCode =>
				{
					// Country codes are matched against the CustomTag target.
					searchElements.Add(Filter.CreateElement(Target.CustomTag, SearchOperator.Equals, countryCode));
				});

			// With no codes, Group stays null and the filter restricts nothing.
			if (searchElements.Count != 0)
			{
				Group = Filter.CreateGroup(LogicalOperator.Or, searchElements.ToArray());
			}
		}
	}
}
