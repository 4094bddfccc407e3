/*
 * Supplies WPF cursors for map interaction states, loading .cur files from this assembly's pack
 * resources. Each lookup first checks a per-kind dictionary, so a file is read at most once per
 * state. Device-selector cursors take their file name from the state name, while general states go
 * through a fixed switch with the arrow cursor as the fallback. The drag-drop cursor is loaded
 * lazily, and a few lookups return system cursors without loading anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using VideoOS.RemoteClient.GisMapData.Common;
using DeviceSelectorInteractionState = VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors.InteractionState;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    using Application = System.Windows.Application;
    public class CursorHelper
    {
        private const string AcUnitDropCursorPath = "pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/cursors/DoorAddCursor32x32.cur";

        /// <summary>
        /// Builds the cursor with DPI scaling on and disposes the stream afterwards; returns null
        /// when no resource stream is obtained.
        /// </summary>
        private static Cursor LoadCursor(string cursorPath)
        {
            var uri = new Uri(cursorPath);
            var streamResource = Application.GetResourceStream(uri);

            if (streamResource != null)
            {
                using (var cursorStream = streamResource.Stream)
                {
                    return new Cursor(cursorStream, true);
                }
            }
            return null;
        }

        /// <summary>
        /// Holds whatever LoadCursor returned for each state, including null, and later calls
        /// return that stored value.
        /// </summary>
        private static readonly Dictionary<InteractionState, Cursor> _cursorCache =
            new Dictionary<InteractionState, Cursor>();

        public static Cursor GetInteractionCursor(InteractionState state)
        {
            Cursor cursor = null;
            if (!_cursorCache.TryGetValue(state, out cursor))

            {
                string cursorFolderPath = "pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/cursors/";
                string cursorPath = "";
                // PreparingToDrawLink and DrawingLink share one file; any state not listed leaves
                // the path empty.
                switch (state)
                {
                    case InteractionState.AddingBuilding:
                        cursorPath = cursorFolderPath + "Add_building_cursor_32x32.cur";
                        break;
                    case InteractionState.AddingGisPoint:
                        cursorPath = cursorFolderPath + "Add_plugin_cursor_32x32.cur";
                        break;
                    case InteractionState.AddingLocation:
                        cursorPath = cursorFolderPath + "Add_location_cursor_32x32.cur";
                        break;
                    case InteractionState.AddingOverlayLayer:
                        cursorPath = cursorFolderPath + "Add_layer_cursor_32x32.cur";
                        break;
                    case InteractionState.PreparingToDrawLink:
                    case InteractionState.DrawingLink:
                        cursorPath = cursorFolderPath + "Add_link_cursor2_32x32.cur";
                        break;
                    case InteractionState.ObjectSelection:
                        cursorPath = cursorFolderPath + "Marquee_cursor_32x32.cur";
                        break; 
                }

                // Only states that have a file are cached; other states fall through to the arrow
                // cursor on every call without being stored.
                if (!string.IsNullOrEmpty(cursorPath))
                {
                    cursor = LoadCursor(cursorPath);
                    _cursorCache.Add(state, cursor);

                    return cursor;
                }
            }
            else
            {
                return cursor;
            }

            return Cursors.Arrow;
        }

        private static readonly string _cursorPackUri = "pack://application:,,,/VideoOS.RemoteClient.Plugin.GisMap;component/resources/cursors/device_selector/";
        private static readonly string _cursorSuffix = "_cursor_32x32.cur";
        private static readonly Dictionary<DeviceSelectorInteractionState, Cursor> _deviceSelectorCursorCache =
         new Dictionary<DeviceSelectorInteractionState, Cursor>();

        public static Cursor GetDeviceSelectorInteractionCursor(DeviceSelectorInteractionState state)
        {
            Cursor cursor;
            if (!_deviceSelectorCursorCache.TryGetValue(state, out cursor))
            {
                // The G format gives the enum member name, so a state named Foo loads
                // device_selector/Foo_cursor_32x32.cur. Every state is tried, with no fallback
                // cursor.
                var cursorPath = FormattableString.Invariant($"{_cursorPackUri}{state:G}{_cursorSuffix}");
                cursor = LoadCursor(cursorPath);
                _deviceSelectorCursorCache.Add(state, cursor);

                return cursor;
            }

            return cursor;
        }

        /// <summary>
        /// Lazy loads the file on the first call only and returns the same cursor on later calls.
        /// </summary>
        private static readonly Lazy<Cursor> _acUnitDragDropCursor = new Lazy<Cursor>(() => { return LoadCursor(AcUnitDropCursorPath); });
        public static Cursor GetAcUnitDragDropCursor()
        {
            return _acUnitDragDropCursor.Value;
        }

        /// <summary>
        /// Location clicks and link clicks both use the system hand cursor.
        /// </summary>
        internal static Cursor GetLocationClickCursor()
        {
            return Cursors.Hand;
        }

        public static Cursor GetLinkClickCursor()
        {
            return Cursors.Hand;
        }

        public static Cursor GetDefaultCursor()
        {
            return Cursors.Arrow;
        }
    }
}
