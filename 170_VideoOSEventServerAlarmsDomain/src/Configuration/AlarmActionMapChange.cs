/*
 * Converts a map-change alarm action to and from a small XML fragment, and finds or builds that
 * action in a list of alarm actions. SaveToXml writes a mapChange element with serverId, mapId and
 * mapName, and LoadFromXml reads that shape back. AlarmActionsExtensions keeps the XML in the Data
 * of an action whose ActionType is the map-change constant. AlarmActionMapExtractor forwards to
 * those static methods through an interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
	public class AlarmActionMapChange
	{
		public Guid ServerId { get; set; }

		public Guid MapId { get; set; }

		public string MapName { get; set; }

		public void LoadFromXml(string xml)
		{
			using (StringReader sr = new StringReader(xml))
			{
				using (XmlReader xr = XmlReader.Create(sr, SecureXmlReaderSettings.Settings))
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(xr);
					// doc["mapChange"] finds the root only when it has that name; any other root
					// leaves all three properties unchanged.
					var mapChangeElement = doc["mapChange"];
					if (mapChangeElement == null)
						return;

					// A missing or empty element yields Guid.Empty or null; malformed Guid text
					// makes Guid.Parse throw.
					ServerId = ParseNode(mapChangeElement["serverId"], Guid.Parse);
					MapId = ParseNode(mapChangeElement["mapId"], Guid.Parse);
					MapName = ParseNode(mapChangeElement["mapName"], str => str);
				}
			}
		}

		/// <summary>
		/// An empty element such as &lt;mapName/&gt; has no child nodes, so it reads back as null,
		/// not an empty string.
		/// </summary>
		public static T ParseNode<T>(XmlNode node, Func<string, T> parser)
		{
			if (node == null || !node.HasChildNodes)
			{
				return default;
			}

			return parser.Invoke(node.InnerText);
		}

		public string SaveToXml()
		{
			string retVal = null;
			using (MemoryStream stream = new MemoryStream())
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = Encoding.UTF8;
				settings.OmitXmlDeclaration = true;
				using (XmlWriter xw = XmlWriter.Create(stream, settings))
				{
					xw.WriteStartElement("mapChange");
					xw.WriteElementString("serverId", ServerId.ToString());
					xw.WriteElementString("mapId", MapId.ToString());
					xw.WriteElementString("mapName", MapName);
					xw.WriteEndElement();
					// The flush moves buffered output into the stream before it is rewound and
					// read; without it the string could be partial or empty.
					xw.Flush();

					stream.Seek(0, SeekOrigin.Begin);
					retVal = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
				}
			}
			return retVal;
		}

		/// <summary>
		/// If the root is not mapChange, the instance comes back with Guid.Empty ids and a null
		/// name.
		/// </summary>
		public static AlarmActionMapChange Create(string xml)
		{
			AlarmActionMapChange retVal = new AlarmActionMapChange();
			retVal.LoadFromXml(xml);
			return retVal;
		}
	}

    //this class wraps a static class AlarmActionsExtensions, it's easier then generate stubs around extension methods
	public class AlarmActionMapExtractor : IAlarmActionMapExtractor
	{
		public Guid GetMapId(System.Collections.Generic.IList<AlarmAction> actions) {return AlarmActionsExtensions.GetMapId(actions);}
		public System.Collections.Generic.List<AlarmAction> Create(Guid mapId, Guid serverId) {return AlarmActionsExtensions.Create(mapId, serverId);}
	}

	/// <summary>
	/// This class contains helper extension methods for dealing with <see cref="AlarmAction"/>s.
	/// </summary>
	/// <remarks>
	/// Contained outside of the class so users of the metadata API don't need to conform with
	/// strange hybrid usage where you need to call extension methods on instances.
	/// </remarks>
	public static class AlarmActionsExtensions
	{
		public static Guid GetMapId(this IList<AlarmAction> actions)
		{
			return GetMapId(actions, mapActionData => AlarmActionMapChange.Create(mapActionData).MapId);
		}

		/// <summary>
		/// Only the first map-change action counts, and later ones are ignored; a null list or no
		/// such action gives Guid.Empty.
		/// </summary>
		public static Guid GetMapId(this IList<AlarmAction> actions, Func<string, Guid> mapActionDataToMapId)
		{
			if (actions == null)
				return Guid.Empty;

			AlarmAction action = actions.FirstOrDefault(a => a.ActionType == AlarmActionConstants.AlarmActionMapChange);
			if (action == null)
				return Guid.Empty; //no map, nothing to do

			return mapActionDataToMapId(action.Data);
		}

		/// <summary>
		/// An empty mapId gives an empty list, never null; otherwise one action with a fresh id is
		/// added, and GetMapId on that list returns mapId again.
		/// </summary>
		public static List<AlarmAction> Create(Guid mapId, Guid serverId)
		{
			List<AlarmAction> retVal = new List<AlarmAction>();
			if (mapId == Guid.Empty)
				return retVal; //nothing to do

			retVal.Add(new AlarmAction(
				Guid.NewGuid(),
				AlarmActionConstants.AlarmActionMapChange,
				new AlarmActionMapChange { MapId = mapId, ServerId = serverId }.SaveToXml()));

			return retVal;
		}

		/// <summary>
		/// The caller's function supplies the Data string, so reading it back needs the matching
		/// parser in the two-argument GetMapId.
		/// </summary>
		public static List<AlarmAction> Create(Guid mapId, Guid serverId, Func<Guid, Guid, string> mapIdAndServerIdToMapActionData)
		{
			List<AlarmAction> retVal = new List<AlarmAction>();
			if (mapId == Guid.Empty)
				return retVal; //nothing to do

			retVal.Add(new AlarmAction(
				Guid.NewGuid(),
				AlarmActionConstants.AlarmActionMapChange,
				mapIdAndServerIdToMapActionData(mapId, serverId)));

			return retVal;
		}
	}
}
