/*
 * Describes what fires a rule: an event type id, an event generator type and a set of source
 * conditions read from XML. InitializeSources walks the children of the sources node, turning each
 * SourceList into a ListSourceCondition of explicit Guids and each GroupList into a
 * GroupSourceCondition that looks up devices through DeviceGroupConfiguration. GetSources flattens
 * the sources of every condition into one array, while GetSourceDeviceGroupIds returns only the
 * raw group ids. SourceConditions must be assigned, by InitializeSources or its setter, before
 * either getter runs, because both iterate the array directly.
 */
using System;
using System.Collections;
using System.Globalization;

using System.Xml;
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Rule
{
	public class RuleTrigger
	{
		#region Private fields
		private Guid _eventTypeId;
		private EventGeneratorType _eventGeneratorType;
		private SourceCondition[] _sourceConditions;
		#endregion

		public RuleTrigger(Guid eventTypeId, EventGeneratorType eventGeneratorType)
		{
			this._eventTypeId = eventTypeId;
			this._eventGeneratorType = eventGeneratorType;
		}

		#region Public methods and properties
		public void InitializeSources(XmlNode sourcesNode, DeviceGroupConfiguration deviceGroupConfiguration)
		{
			// A missing sources node yields an empty array, so both getters then return empty
			// arrays.
			if (sourcesNode == null)
			{
				this.SourceConditions = new SourceCondition[0];
				return;
			}

			ArrayList sourceConditions = new ArrayList();
			// Every child node goes through the switch, including non-element nodes such as
			// comments (named #comment), so anything but SourceList or GroupList throws.
			foreach (XmlNode sourceConditionTypeNode in sourcesNode.ChildNodes)
			{
				ArrayList sourceList;
				switch (sourceConditionTypeNode.Name)
				{
					case "SourceList":
						sourceList = new ArrayList();
						foreach (XmlNode node in sourceConditionTypeNode.ChildNodes)
						{
							// Unlike the outer loop, the inner loop silently skips non-element
							// nodes and unexpected element names.
							if ((node.NodeType != XmlNodeType.Element) || (node.Name != "SourceId"))
							{
								continue;
							}
							// new Guid throws on malformed text, which aborts the whole call and
							// leaves the previous SourceConditions in place.
							sourceList.Add(new Guid(node.InnerText));
						}
						// Empty lists add no condition; for example, one SourceList with two
						// SourceId elements plus one empty SourceList gives a single condition.
						if (sourceList.Count > 0)
						{
							sourceConditions.Add(new ListSourceCondition((Guid[])sourceList.ToArray(typeof(Guid))));
						}
						continue;
					case "GroupList":
						ArrayList deviceGroupList = new ArrayList();
						foreach (XmlNode node in sourceConditionTypeNode.ChildNodes)
						{
							if ((node.NodeType != XmlNodeType.Element) || (node.Name != "GroupId"))
							{
								continue;
							}
							deviceGroupList.Add(new Guid(node.InnerText));
						}
						if (deviceGroupList.Count > 0)
						{
							sourceConditions.Add(new GroupSourceCondition((Guid[])deviceGroupList.ToArray(typeof(Guid)), deviceGroupConfiguration));
						}
						continue;
					default:
						throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "Unexpected condition node name in rule source xml. Node name: '{0}'", sourceConditionTypeNode.Name));
				}
			}
			// The property is replaced only after every child has parsed.
			this.SourceConditions = (SourceCondition[])sourceConditions.ToArray(typeof (SourceCondition));
		}

		#region Public properties
		public Guid EventTypeId
		{
			get { return _eventTypeId; }
		}

		public EventGeneratorType EventGeneratorType
		{
			get { return _eventGeneratorType; }
		}

		public SourceCondition[] SourceConditions
		{
			get { return this._sourceConditions; }
			set { this._sourceConditions = value; }
		}

		public Guid[] GetSources()
		{
			ArrayList sources = new ArrayList();

			// Sources are appended in condition order without removing duplicates, so a device
			// listed directly and also inside a group appears twice.
			foreach (SourceCondition sourceCondition in this._sourceConditions)
			{
				sources.AddRange(sourceCondition.GetSources());
			}

			return (Guid[])sources.ToArray(typeof(Guid));
		}

		public Guid[] GetSourceDeviceGroupIds()
		{
			ArrayList sources = new ArrayList();

			foreach (SourceCondition sourceCondition in this._sourceConditions)
			{
				// The as-cast keeps only group conditions; list conditions contribute nothing
				// here.
				GroupSourceCondition groupSourceCondition = sourceCondition as GroupSourceCondition;
				if (groupSourceCondition != null)
				{
					sources.AddRange(groupSourceCondition.DeviceGroupIds);
				}
			}

			return (Guid[])sources.ToArray(typeof(Guid));
		}
		#endregion
		#endregion
	}

	public abstract class SourceCondition
	{
		#region Public methods and properties
		public abstract Guid[] GetSources();
		#endregion
	}

	public class ListSourceCondition : SourceCondition
	{
		private Guid[] _sourceList;

		public ListSourceCondition(Guid[] sourceList)
		{
			this._sourceList = sourceList;
		}

		#region Public methods and properties
		public override Guid[] GetSources()
		{
			return this._sourceList;
		}
		#endregion
	}

	public class GroupSourceCondition : SourceCondition
	{
		private Guid[] _deviceGroupList;
		private DeviceGroupConfiguration _deviceGroupConfiguration;

		public GroupSourceCondition(Guid[] deviceGroupList, DeviceGroupConfiguration deviceGroupConfiguration)
		{
			this._deviceGroupList = deviceGroupList;
			this._deviceGroupConfiguration = deviceGroupConfiguration;
		}

		#region Public methods and properties
		public Guid[] DeviceGroupIds
		{
			get { return this._deviceGroupList; }
		}

		public override Guid[] GetSources()
		{
			ArrayList sources = new ArrayList();

			// Group members are resolved on every call, so the result follows the device group
			// configuration at call time.
			foreach (Guid deviceGroupId in this._deviceGroupList)
			{
				sources.AddRange(this._deviceGroupConfiguration.FindAllDescendantDevicesByGroup(deviceGroupId));
			}

			return (Guid[])sources.ToArray(typeof(Guid));
		}
		#endregion
	}
}
