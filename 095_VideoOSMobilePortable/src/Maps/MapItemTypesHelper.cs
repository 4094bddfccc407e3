/*
 * Converts between map item type representations through three static lookup tables: type Guid to
 * MapItemTypes, MapItemTypes to SerializableItemTypes, and the reverse of that second table.
 * GetMapItemType reads the first table and falls back to Unknown for any Guid without an entry.
 * The reverse table is built from the forward one when the class initializes, so the two hold the
 * same pairs and only the forward table needs editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Portable.Maps
{
    public class MapItemTypesHelper
    {
        /// <summary>
        /// Because this field is named MapItemTypes, the simple name MapItemTypes inside the class
        /// binds to the field, so the enum members are written with their full namespace. Unknown
        /// has no entry here, so no Guid maps to it through this table.
        /// </summary>
        public static readonly Dictionary<Guid, MapItemTypes> MapItemTypes = new Dictionary<Guid, MapItemTypes>()
        {
            { MapItemConstants.TypeMap, VideoOS.Mobile.Portable.Maps.MapItemTypes.Map },
            { MapItemConstants.TypeHotzone, VideoOS.Mobile.Portable.Maps.MapItemTypes.Hotzone },
            { MapItemConstants.TypeText, VideoOS.Mobile.Portable.Maps.MapItemTypes.Text },
            { MapItemConstants.TypeCamera, VideoOS.Mobile.Portable.Maps.MapItemTypes.Camera },
            { MapItemConstants.TypeMicrophone, VideoOS.Mobile.Portable.Maps.MapItemTypes.Microphone },
            { MapItemConstants.TypeSpeaker, VideoOS.Mobile.Portable.Maps.MapItemTypes.Speaker },
            { MapItemConstants.TypeEvent, VideoOS.Mobile.Portable.Maps.MapItemTypes.Event },
            { MapItemConstants.TypeOutput, VideoOS.Mobile.Portable.Maps.MapItemTypes.Output },
            { MapItemConstants.TypePtzPreset, VideoOS.Mobile.Portable.Maps.MapItemTypes.PtzPreset },
            { MapItemConstants.TypePtzCamera, VideoOS.Mobile.Portable.Maps.MapItemTypes.PtzCamera },
            { MapItemConstants.TypeServer, VideoOS.Mobile.Portable.Maps.MapItemTypes.Server },
            { MapItemConstants.TypePlugIn, VideoOS.Mobile.Portable.Maps.MapItemTypes.Plugin },
            { MapItemConstants.TypeInterconnectedHardware, VideoOS.Mobile.Portable.Maps.MapItemTypes.InterconnectedHw }
        };

        /// <summary>
        /// Each MapItemTypes value maps to a distinct SerializableItemTypes value, and that must
        /// hold because the reverse table below uses these values as its keys.
        /// </summary>
        public static readonly Dictionary<MapItemTypes, SerializableItemTypes> MapToSerializedItemDict = new Dictionary<MapItemTypes, SerializableItemTypes>()
        {
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Map, SerializableItemTypes.Map },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Hotzone, SerializableItemTypes.Hotzone },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Text, SerializableItemTypes.Text },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Camera, SerializableItemTypes.Camera },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Microphone, SerializableItemTypes.Microphone },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Speaker, SerializableItemTypes.Speaker },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Event, SerializableItemTypes.Event },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Output, SerializableItemTypes.Output },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.PtzPreset, SerializableItemTypes.PtzPreset },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.PtzCamera, SerializableItemTypes.PtzCamera },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Server, SerializableItemTypes.Server },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.Plugin, SerializableItemTypes.Plugin },
            { VideoOS.Mobile.Portable.Maps.MapItemTypes.InterconnectedHw, SerializableItemTypes.InterconnectedHw }
        };

        /// <summary>
        /// Static field initializers run in textual order, so this line must stay below
        /// MapToSerializedItemDict or it would read null and throw. ToDictionary throws on a
        /// repeated key, so a duplicated SerializableItemTypes value above would fail type
        /// initialization.
        /// </summary>
        public static readonly Dictionary<SerializableItemTypes, MapItemTypes> SerializedItemToMapDict = MapToSerializedItemDict.ToDictionary(el => el.Value, el => el.Key);

        /// <summary>
        /// Example: MapItemConstants.TypeText gives MapItemTypes.Text, while Guid.Empty or any
        /// other Guid missing from the table gives Unknown.
        /// </summary>
        public static MapItemTypes GetMapItemType(Guid typeString)
        {
            if (MapItemTypes.ContainsKey(typeString))
            {
                return MapItemTypes[typeString];
            }
            else
            {
                return VideoOS.Mobile.Portable.Maps.MapItemTypes.Unknown;
            }
        }
    }

}
