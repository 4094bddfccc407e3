/*
 * Shared names and ids for map items: Guid keys identifying each map item type, string keys naming
 * XML elements and property entries, and a few integer sizes. The Guid fields feed
 * MapItemTypesHelper.MapItemTypes, which turns a type Guid into a MapItemTypes value. Several
 * string constants carry the same text under two names, so they address the same element or key,
 * and editing one without its twin makes them diverge. The class holds only constants and static
 * readonly fields and has no behaviour.
 */
using System;

namespace VideoOS.Mobile.Portable.Maps
{
    public class MapItemConstants
    {
        /// <summary>
        /// const strings are copied into calling assemblies at compile time, so a changed value
        /// only takes effect in code that is rebuilt against it.
        /// </summary>
        public const string DisplayXmlRootName = "DisplayXml";
        /// <summary>
        /// Each type Guid is parsed from its string when the class is first used, so a malformed
        /// string would make new Guid throw during type initialization. These are static readonly
        /// rather than const because a Guid cannot be a C# constant.
        /// </summary>
        public static readonly Guid TypeCamera = new Guid("b1e26e7d-2d8e-4ad0-93b1-7d19430d0e2c");
        public static readonly Guid TypeHotzone = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");
        public static readonly Guid TypeMap = new Guid("da39f4ca-20fc-48ab-82cf-8508bbb7e67a");
        public static readonly Guid TypeMicrophone = new Guid("4f844d02-ca9f-4e09-a0c2-f4902a3311b3");
        public static readonly Guid TypePtzPreset = new Guid("400fa107-d05b-4351-a41a-87906c4cb010");
        public static readonly Guid TypePtzCamera = new Guid("9b936e2e-d2f4-4a25-a916-fd3ace512dc9");
        public static readonly Guid TypeServer = new Guid("24d03365-3ab2-4429-a4e9-190472ae72ae");
        public static readonly Guid TypeText = new Guid("d813a612-a715-4728-9a1f-dea3c5f2b510");
        public static readonly Guid TypeEvent = new Guid("0227e646-971c-44e0-9a1e-627b08abe8c6");
        public static readonly Guid TypeOutput = new Guid("42ac21f4-40dd-4d9a-b2b7-a189e79be1cb");
        public static readonly Guid TypeSpeaker = new Guid("2453bc00-4d50-43c0-bf22-9f9eddd49e28");
        public static readonly Guid TypePlugIn = new Guid("a68dc519-b4ba-4c89-b9bb-e96b0c1ca264");
        /// <summary>
        /// This Guid and the twelve above each appear as a key in MapItemTypesHelper.MapItemTypes.
        /// A new type Guid needs an entry there too, or GetMapItemType returns Unknown for it.
        /// </summary>
        public static readonly Guid TypeInterconnectedHardware = new Guid("c55a0485-ffdf-46fa-8560-442148655b22");

        public const string OutputiconXmlelementname = "OutputIcon";

        /// <summary>
        /// These three ViewZone element names share their text with CameraViewZoneVisible,
        /// CameraViewZonePath and CameraViewZoneFill further down, so each pair addresses the same
        /// element.
        /// </summary>
        public const string ViewzoneVisibleXmlelementname = "ViewZoneVisible";
        public const string ViewzonePathXmlElementName = "ViewZonePath";
        public const string ViewzoneFillXmlElementName = "ViewZoneFill";
        public const string ViewzoneStrokeThicknessXmlElementName = "ViewZoneStrokeThickness";

        public const string PtZPresetPathXmlElementName = "PtzPresetPath";
        public const string PtZPresetFillXmlElementName = "PtzPresetFill";
        public const string PtZPresetIsHomeXmlElementName = "PtzPresetIsHome";
        public const string PtZPresetPositionXmlElementNameX = "PtzPresetPositionX";
        public const string PtZPresetPositionXmlElementNameY = "PtzPresetPositionY";
        public const string PtZPresetAngleXmlElementName = "PtzPresetAngle";
        public const string PtzPresetParentCameraXmlElementName = "ParentPtzCamera";

        public const string IconSizeIndexXmlElementName = "IconSizeIndex"; // double

        /// <summary>
        /// Same text as ItemControlWidth and ItemControlHeight below.
        /// </summary>
        public const string ControlWidthXmlElementName = "ControlWidth";
        public const string ControlHeightXmlElementName = "ControlHeight";
        public const string ControlRelocateXmlElementName = "RelocateControl";

        public const string CanvasZoomScaleXXmlElementName = "CanvasZoomScaleX";
        public const string CanvasZoomScaleYXmlElementName = "CanvasZoomScaleY";
        public const string CanvasZoomCenterXXmlElementName = "CanvasZoomCenterX";
        public const string CanvasZoomCenterYXmlElementName = "CanvasZoomCenterY";
        public const string CanvasPanXXmlElementName = "CanvasPanX";
        public const string CanvasPanYXmlElementName = "CanvasPanY";

        /// <summary>
        /// Same text as MapImageContent, so both name one element.
        /// </summary>
        public const string MapImageXmlElementName = "MapImage";

        public const string TextblockIsReadOnlyXmlElementName = "TextBlockIsReadOnly";
        public const string TextblockAcceptsReturnXmlElementName = "TextBlockAcceptsReturn";
        public const string TextblockAcceptsTabXmlElementName = "TextBlockAcceptsTab";
        public const string TextblockIsUndoEnabledXmlElementName = "TextBlockIsUndoEnabled";
        public const string TextblockBorderBrushXmlElementName = "TextBlockBorderBrush";
        public const string TextblockBorderThicknessXmlElementName = "TextBlockBorderThickness";
        public const string TextblockFontFamilyXmlElementName = "TextBlockFontFamily";
        public const string TextblockFontSizeXmlElementName = "TextBlockFontSize";
        public const string TextblockFontStyleXmlElementName = "TextBlockFontStyle";
        public const string TextblockFontWeightXmlElementName = "TextBlockFontWeight";
        public const string TextblockIsHitTestVisibleXmlElementName = "TextBlockIsHitTestVisible";
        public const string TextblockTextDecorationsXmlElementName = "TextBlockTextDecorations";
        public const string TextblockBackgroundXmlElementName = "TextBlockBackground";
        public const string TextblockForegroundXmlElementName = "TextBlockForeground";
        public const string TextblockTextXmlElementName = "TextBlockText";
        public const string TextblockTextHasChangedXmlElementName = "TextBlockTextHasChanged";

        public const string LockedCanvasCornerXmlElementName = "LockedCorner";
        public const string LockedCanvasHeightXmlElementName = "LockedHeight";
        public const string LockedCanvasWidthXmlElementName = "LockedWidth";

        /// <summary>
        /// The HotzonePath and HotzoneFill text also appears as HotZonePath and HotZoneFill further
        /// down.
        /// </summary>
        public const string HotzonePathXmlElementName = "HotzonePath";
        public const string HotzoneFillXmlElementName = "HotzoneFill";
        public const string HotzoneStrokeXmlElementName = "HotzoneStroke";
        public const string HotzoneStrokeThicknessXmlElementName = "HotzoneStrokeThickness";
        public const string HotzoneStrokeDashCapXmlElementName = "HotzoneStrokeDashCap";
        public const string HotzoneStrokeDashArrayXmlElementName = "HotzoneStrokeDashArray";
        public const string HotzoneZIndexXmlElementName = "HotzoneZIndex";
        public const string HotzoneMapGuidXmlElementName = "HotzoneMapGuid";




        public const string ItemUpperLeftPointX = "UpperLeftPointX";
        public const string ItemUpperLeftPointY = "UpperLeftPointY";
        public const string ItemRotationAngle = "RotationAngle";

        public const string MapImageContent = "MapImage";

        public const string HotZonePath = "HotzonePath";
        public const string HotZoneFill = "HotzoneFill";

        /// <summary>
        /// CameraVideoZonePath and CameraViewZonePath both hold the same text as
        /// ViewzonePathXmlElementName, so all three are the same key.
        /// </summary>
        public const string CameraVideoZonePath = "ViewZonePath";
        public const string DefaultViewZonePath = "28,0L52,0L120,80L-40,80";
        public const string CameraViewZonePath = "ViewZonePath";
        public const string CameraViewZoneFill = "ViewZoneFill";
        public const string CameraViewZoneVisible = "ViewZoneVisible";

        public const string DefaultCameraViewZoneFill = "#B287CEEB";


        public const string ItemControlHeight = "ControlHeight";
        public const string ItemControlWidth = "ControlWidth";

        public const string Timestamp = "Timestamp";


        public const int ItemControlDefaultSize = 64;
        public const int ViewZoneInitialWidth = 24;
        public const int ResolutionDimentionMaxLength = 3840;
        public const int DefaultOffset = 8;
    }
}
