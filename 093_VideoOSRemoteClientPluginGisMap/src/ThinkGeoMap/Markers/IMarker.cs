/*
 * Declares the marker contract: IMarker carries an optional id, the non-null list of point map
 * items it represents, capability flags, and z-index handling with Init and Close.
 * ISelectableMarker adds full or partial selection state and Select and Deselect calls taking
 * SelectionOptions.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;

using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    public interface IMarker
    {
        /// <summary>
        /// A string, the same type IItemsMapLayerOverlay.MoveToTop takes, and marked CanBeNull, so
        /// callers must handle a missing id.
        /// </summary>
        [CanBeNull] string Id { get; }

        bool IsClusterMarker { get; }

        [NotNull] List<IPointMapItem> MapItems { get; }

        bool IsPermanentMarker { get; }

        bool IsBuildingAware { get; }

        bool SupportsDragDrop { get; }

        bool SupportsDoubleClick { get; }

        bool SupportsLongPressing { get; }
        
        int ZIndex { get; }

        int SetZIndex(int zIndexValue);
        void Init();
        void Close();
    }

    public interface ISelectableMarker : IMarker
    {
        bool IsSelected { get; }

        bool IsPartiallySelected { get; }

        bool Select(SelectionOptions options);
        bool Deselect(SelectionOptions options);
    }
}
