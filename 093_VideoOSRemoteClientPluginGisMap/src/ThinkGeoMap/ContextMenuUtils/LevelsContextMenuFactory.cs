/*
 * Checks the arguments for a levels context menu and creates one. The item must be a PointMapItem
 * and the content must implement IChangeableOpacity; a wrong type throws ArgumentException that
 * names the parameter, the expected type and the value.
 */
using System;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    internal static class LevelsContextMenuFactory
    {
        public static ILevelsContextMenu Create([NotNull] string header,
                                                [NotNull] MapItem item,
                                                [NotNull] object content,
                                                [NotNull] IGisMapViewModel mapViewModel)
        {
            // Empty headers are rejected here as well, while LevelsContextMenu only checks for
            // null.
            if (string.IsNullOrEmpty(header))
            {
                throw new ArgumentException("header must not be null or empty");
            }
            item.NullCheck();
            content.NullCheck();
            mapViewModel.NullCheck();
            var mapItem = ValidateCast<MapItem, PointMapItem>(item, nameof(item));
            var control = ValidateCast<object, IChangeableOpacity>(content, nameof(content));

            return new LevelsContextMenu(header, mapItem, control, mapViewModel);
        }

        /// <summary>
        /// Uses a type pattern instead of a cast, so a mismatch raises ArgumentException, not
        /// InvalidCastException, and a null value would also fail the test.
        /// </summary>
        private static TTo ValidateCast<TFrom, TTo>(TFrom val, string name)
            where TFrom : class
            where TTo : class
        {
            if (!(val is TTo newVal))
            {
                throw new ArgumentException($"{name} must be {typeof(TTo).Name}: {val}");
            }
            return newVal;
        }
    }
}
