/*
 * Provides fixed item kind Guids as static properties, maps event type names to their .NET types,
 * and converts kind Guids and type-name strings into ItemType values. The kind values are read
 * once from Kind into static fields when the type initializes and are returned from there. The
 * access-control id set is built the same way. The two name maps differ only in their keys, full
 * or short type names, and each is rebuilt on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Utils
{
    public class EventServerTypes : IEventServerTypes
    {
        /// <summary>
        /// A HashSet gives constant-time lookups for IsAccessControlType; duplicates in the source
        /// list collapse into one entry.
        /// </summary>
        private static HashSet<Guid> _allAccessControlTypeIds = new HashSet<Guid>(VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlElementTypeIds.AllAccessControlTypeIds);

        /// <summary>
        /// Copied from Kind when the type initializes; the properties below return these copies.
        /// </summary>
        private static Guid _camera = Kind.Camera;
        private static Guid _folder = Kind.Folder;
        private static Guid _inputEvent = Kind.InputEvent;
        private static Guid _matrix = Kind.Matrix;
        private static Guid _microphone = Kind.Microphone;
        private static Guid _output = Kind.Output;
        private static Guid _playbackController = Kind.PlaybackController;
        private static Guid _preset = Kind.Preset;
        private static Guid _role = Kind.Role;
        private static Guid _screen = Kind.Screen;
        private static Guid _server = Kind.Server;
        private static Guid _smartWall = Kind.SmartWall;
        private static Guid _smartWallPreset = Kind.SmartWallPreset;
        private static Guid _speaker = Kind.Speaker;
        private static Guid _transactSource = Kind.TransactSource;
        private static Guid _triggerEvent = Kind.TriggerEvent;
        private static Guid _user = Kind.User;
        private static Guid _view = Kind.View;
        private static Guid _viewItemInstance = Kind.ViewItemInstance;
        private static Guid _window = Kind.Window;

        public static Guid Camera
        {
            get { return _camera; }
        }

        public static Guid Folder
        {
            get { return _folder; }
        }

        public static Guid InputEvent
        {
            get { return _inputEvent; }
        }

        public static Guid Matrix
        {
            get { return _matrix; }
        }

        public static Guid Microphone
        {
            get { return _microphone; }
        }

        public static Guid Output
        {
            get { return _output; }
        }

        public static Guid PlaybackController
        {
            get { return _playbackController; }
        }

        public static Guid Preset
        {
            get { return _preset; }
        }

        public static Guid Role
        {
            get { return _role; }
        }

        public static Guid Screen
        {
            get { return _screen; }
        }

        public static Guid Server
        {
            get { return _server; }
        }

        public static Guid SmartWall
        {
            get { return _smartWall; }
        }

        public static Guid SmartWallPreset
        {
            get { return _smartWallPreset; }
        }

        public static Guid Speaker
        {
            get { return _speaker; }
        }

        public static Guid TransactSource
        {
            get { return _transactSource; }
        }

        public static Guid TriggerEvent
        {
            get { return _triggerEvent; }
        }

        public static Guid User
        {
            get { return _user; }
        }

        public static Guid View
        {
            get { return _view; }
        }

        public static Guid ViewItemInstance
        {
            get { return _viewItemInstance; }
        }

        public static Guid Window
        {
            get { return _window; }
        }

        /// <summary>
        /// This is an instance member, so it can be reached through IEventServerTypes, and its keys
        /// are namespace-qualified names. Each get builds a new dictionary, so callers that read it
        /// often should keep the result. A short key such as "BaseEvent" is not found here.
        /// </summary>
        public ReadOnlyDictionary<string, Type> KnownTypesFullName
        {
            get
            {
                return new ReadOnlyDictionary<string, Type>(new Dictionary<string, Type>()
                {
                    { "VideoOS.Platform.Data.BaseEvent",                typeof(VideoOS.Platform.Data.BaseEvent       )},
                    { "VideoOS.Platform.Data.EventData",                typeof(VideoOS.Platform.Data.EventData       )},
                    { "VideoOS.Platform.Data.AccessControlEvent",       typeof(VideoOS.Platform.Data.AccessControlEvent) },
                    { "VideoOS.Platform.Data.AnalyticsEvent",           typeof(VideoOS.Platform.Data.AnalyticsEvent) },
                    { "VideoOS.Platform.Data.FreeFormBaseEvent",        typeof(VideoOS.Platform.Data.FreeFormBaseEvent) }
            });
            }
        }

        /// <summary>
        /// Holds the same five types as KnownTypesFullName, keyed by the short name:
        /// "AnalyticsEvent" maps to VideoOS.Platform.Data.AnalyticsEvent. It is static and is also
        /// rebuilt on each get.
        /// </summary>
        public static ReadOnlyDictionary<string, Type> KnownTypes
        {
            get
            {
                return new ReadOnlyDictionary<string, Type>(new Dictionary<string, Type>()
                {
                    { "BaseEvent",                typeof(VideoOS.Platform.Data.BaseEvent       )},
                    { "EventData",                typeof(VideoOS.Platform.Data.EventData       )},
                    { "AccessControlEvent",       typeof(VideoOS.Platform.Data.AccessControlEvent) },
                    { "AnalyticsEvent",           typeof(VideoOS.Platform.Data.AnalyticsEvent) },
                    { "FreeFormBaseEvent",        typeof(VideoOS.Platform.Data.FreeFormBaseEvent) }
            });
            }
        }

        /// <summary>
        /// Checks run in order and the first match returns. Server maps to ItemType.Recorder.
        /// TriggerEvent and InputEvent both map to ItemType.InputEvent and differ only in the
        /// second item, 1 versus 0. A Guid that matches none of the seven checks returns (Unknown,
        /// 0); kinds such as Folder or View have no branch here.
        /// </summary>
        public static Tuple<ItemType, int> EventServerTypeToItemType(Guid eventServerType)
        {
            if (eventServerType == Camera)
            {
                return Tuple.Create(ItemType.Camera, 0);
            }
            if (eventServerType == InputEvent)
            {
                return Tuple.Create(ItemType.InputEvent, 0);
            }
            if (eventServerType == Microphone)
            {
                return Tuple.Create(ItemType.Microphone, 0);
            }
            if (eventServerType == Output)
            {
                return Tuple.Create(ItemType.Output, 0);
            }
            if (eventServerType == Server)
            {
                return Tuple.Create(ItemType.Recorder, 0);
            }
            if (eventServerType == Speaker)
            {
                return Tuple.Create(ItemType.Speaker, 0);
            }
            if (eventServerType == TriggerEvent)
            {
                return Tuple.Create(ItemType.InputEvent, 1);
            }
            return Tuple.Create(ItemType.Unknown, 0);
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so "camera" or null returns Unknown. "Input"
        /// maps to InputEvent. "Hardware" has a mapping here but no counterpart in
        /// EventServerTypeToItemType.
        /// </summary>
        public static ItemType XpcoTypeToItemType(string xpcoType)
        {
            if (xpcoType == "Camera")
            {
                return ItemType.Camera;
            }
            if (xpcoType == "Input")
            {
                return ItemType.InputEvent;
            }
            if (xpcoType == "Microphone")
            {
                return ItemType.Microphone;
            }
            if (xpcoType == "Output")
            {
                return ItemType.Output;
            }
            if (xpcoType == "Speaker")
            {
                return ItemType.Speaker;
            }
            if (xpcoType == "Hardware")
            {
                return ItemType.Hardware;
            }
            return ItemType.Unknown;
        }

        /// <summary>
        /// True only for Guids in the access-control type id set captured when the type
        /// initializes.
        /// </summary>
        public static bool IsAccessControlType(Guid type)
        {
            return _allAccessControlTypeIds.Contains(type);
        }
    }
}
