using System;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Shared identifiers, names and limits of the map plug-in. The element type ids and the display XML element names are
    /// the map data's own format: the same values as the mobile client's map items (VideoOS.Mobile.Portable.Maps.MapItemConstants)
    /// and the event server's VisualElementObjectTypes; the service type, limits, log name and server operation names are those
    /// of the camera navigator, which reads the same map service.
    /// </summary>
    internal static class Constants
    {
        /// <summary>Service type used to look up the map service registrations of a server.</summary>
        internal static readonly Guid ServiceTypeMapService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>Largest object graph that one map service reply may hold.</summary>
        internal const int MaxCommItems = 1000000;

        /// <summary>Send timeout of the map and status service calls, in milliseconds (the client configuration's MapCommSendTimeout).</summary>
        internal static int CommSendTimeout => ClientApplicationConfiguration.MapCommSendTimeout;

        internal const string LogClientLogName = "ClientLogger";

        /// <summary>
        /// The icon that an output element shows on the map. The display XML keeps it as a string (ConvertToOutputIconType and
        /// ConvertFromOutputIconType); these values are the plug-in's own.
        /// </summary>
        internal enum OutputIconType
        {
            NotOutput,
            Lamp,
            Door,
            Gate,
            Switch
        }

        #region Map Server Operations
        internal const string ServerOperationCreated = "created";
        internal const string ServerOperationRead = "read";
        internal const string ServerOperationUpdated = "updated";
        internal const string ServerOperationDeleted = "deleted";
        #endregion Map Server Operations

        #region Element type ids (string form of the map service's type Guids)
        internal const string objectTypeCamera = "b1e26e7d-2d8e-4ad0-93b1-7d19430d0e2c";
        internal const string objectTypeEvent = "0227e646-971c-44e0-9a1e-627b08abe8c6";
        internal const string objectTypeHotzone = "fb908a91-c777-4b52-8ebc-b529b44093c4";
        internal const string objectTypeInterconnectedHardware = "c55a0485-ffdf-46fa-8560-442148655b22";
        internal const string objectTypeMap = "da39f4ca-20fc-48ab-82cf-8508bbb7e67a";
        internal const string objectTypeMicrophone = "4f844d02-ca9f-4e09-a0c2-f4902a3311b3";
        internal const string objectTypeOutput = "42ac21f4-40dd-4d9a-b2b7-a189e79be1cb";
        internal const string objectTypePTZCamera = "9b936e2e-d2f4-4a25-a916-fd3ace512dc9";
        internal const string objectTypePTZPreset = "400fa107-d05b-4351-a41a-87906c4cb010";
        internal const string objectTypePlugIn = "a68dc519-b4ba-4c89-b9bb-e96b0c1ca264";
        internal const string objectTypeServer = "24d03365-3ab2-4429-a4e9-190472ae72ae";
        internal const string objectTypeSpeaker = "2453bc00-4d50-43c0-bf22-9f9eddd49e28";
        internal const string objectTypeText = "d813a612-a715-4728-9a1f-dea3c5f2b510";
        #endregion

        #region Display XML element names
        internal const string Outputiconelementname = "OutputIcon";
        internal const string CanvasPanXXMLElementName = "CanvasPanX";
        internal const string CanvasPanYXMLElementName = "CanvasPanY";
        internal const string CanvasZoomCenterXXMLElementName = "CanvasZoomCenterX";
        internal const string CanvasZoomCenterYXMLElementName = "CanvasZoomCenterY";
        internal const string CanvasZoomScaleXXMLElementName = "CanvasZoomScaleX";
        internal const string CanvasZoomScaleYXMLElementName = "CanvasZoomScaleY";
        internal const string ControlHeightXMLElementName = "ControlHeight";
        internal const string ControlRelocateXMLElementName = "RelocateControl";
        internal const string ControlWidthXMLElementName = "ControlWidth";
        internal const string DisplayXMLRootName = "DisplayXml";
        internal const string HotzoneFillXMLElementName = "HotzoneFill";
        internal const string HotzonePathXMLElementName = "HotzonePath";
        internal const string HotzoneStrokeDashArrayXMLElementName = "HotzoneStrokeDashArray";
        internal const string HotzoneStrokeDashCapXMLElementName = "HotzoneStrokeDashCap";
        internal const string HotzoneStrokeThicknessXMLElementName = "HotzoneStrokeThickness";
        internal const string HotzoneStrokeXMLElementName = "HotzoneStroke";
        internal const string HotzoneZIndexXMLElementName = "HotzoneZIndex";
        internal const string IconSizeIndexXMLElementName = "IconSizeIndex";
        internal const string LockedCanvasCornerXMLElementName = "LockedCorner";
        internal const string LockedCanvasHeightXMLElementName = "LockedHeight";
        internal const string LockedCanvasWidthXMLElementName = "LockedWidth";
        internal const string MapImageXMLElementName = "MapImage";
        internal const string PtZPresetFillXMLElementName = "PtzPresetFill";
        internal const string PtzPresetIsHomeXMLElementName = "PtzPresetIsHome";
        internal const string PtzPresetPathXMLElementName = "PtzPresetPath";
        internal const string TextblockAcceptsReturnXMLElementName = "TextBlockAcceptsReturn";
        internal const string TextblockAcceptsTabXMLElementName = "TextBlockAcceptsTab";
        internal const string TextblockBackgroundXMLElementName = "TextBlockBackground";
        internal const string TextblockBorderBrushXMLElementName = "TextBlockBorderBrush";
        internal const string TextblockBorderThicknessXMLElementName = "TextBlockBorderThickness";
        internal const string TextblockFontFamilyXMLElementName = "TextBlockFontFamily";
        internal const string TextblockFontSizeXMLElementName = "TextBlockFontSize";
        internal const string TextblockFontStyleXMLElementName = "TextBlockFontStyle";
        internal const string TextblockFontWeightXMLElementName = "TextBlockFontWeight";
        internal const string TextblockForegroundXMLElementName = "TextBlockForeground";
        internal const string TextblockIsHitTestVisibleXMLElementName = "TextBlockIsHitTestVisible";
        internal const string TextblockIsReadOnlyXMLElementName = "TextBlockIsReadOnly";
        internal const string TextblockIsUndoEnabledXMLElementName = "TextBlockIsUndoEnabled";
        internal const string TextblockTextDecorationsXMLElementName = "TextBlockTextDecorations";
        internal const string TextblockTextHasChangedXMLElementName = "TextBlockTextHasChanged";
        internal const string TextblockTextXMLElementName = "TextBlockText";
        internal const string ViewzoneFillXMLElementName = "ViewZoneFill";
        internal const string ViewzonePathXMLElementName = "ViewZonePath";
        internal const string ViewzoneStrokeThicknessXMLElementName = "ViewZoneStrokeThickness";
        internal const string ViewzoneVisibleXMLElementName = "ViewZoneVisible";
        #endregion
    }
}
