/*
 * The WPF image viewer control behind a camera view item, also a top-most overlay host through
 * ITopMostOverlayHost. Its life is covered by Create with an ImageViewerType, Initialize, Connect,
 * Disconnect, Close and Dispose. A set of Enable flags switches browse, setup, smart search, mouse
 * PTZ, scroll wheel, middle button and recorded-image events on or off. It also exposes the camera
 * and view item, the WpfPanel, selection and hiding, overlayed text, shape overlay updates,
 * top-most overlay controls, and the current image as a bitmap and a time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Automation;
using System.Windows.Media;
using System.Xml;
using System.Windows.Threading;
using System.Threading;
using System.Globalization;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Automation;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.Search;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.Config;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using Point = System.Windows.Point;
using Size = System.Drawing.Size;
using EventArgs = System.EventArgs;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// Implemented by <see cref="ImageViewerControl"/>.
    /// </summary>
    public interface IImageViewerControl : VideoOS.RemoteClient.Application.Data.ContentTypes.ITopMostOverlayHost
    {
        void Close();

        void Dispose();

        bool EnableBrowseMode { get; set; }

        bool EnableSetupMode { get; set; }

        /// <summary>
        /// EnableSmartSearch, EnableScrollWheel, EnableMiddleButtonClick,
        /// EnableRecordedImageDisplayedEvent and ReceiveLiveInformationStatePackages are set-only,
        /// so their state cannot be read back through this interface.
        /// </summary>
        bool EnableSmartSearch { set; }

        bool EnableMouseControlledPtz { get; set; }

        bool EnableScrollWheel { set; }

        bool EnableMiddleButtonClick { set; }

        bool EnableRecordedImageDisplayedEvent { set; }

        bool ReceiveLiveInformationStatePackages { set; }

        bool SuppressUpdateOnMotionOnly { get; set; }

        bool Selected { get; set; }

        bool Hidden { get; set; }

        Panel WpfPanel { get; }

        bool ShowImageViewer { get; set; }

        Camera CameraDevice { get; set; }

        CameraViewItem ViewItem { get; set; }

        void Create(ImageViewerType imageViewerType);

        void Initialize();

        void Connect();

        /// <summary>
        /// isClose is the only argument; the same flag appears on
        /// IImageViewerControlWithOverlay.RemoveOverlayedControls.
        /// </summary>
        void Disconnect(bool isClose);

        /// <summary>
        /// One overload switches the given OverlayedTextIds, and the other takes no ids.
        /// </summary>
        void EnableOverlayedText(OverlayedTextIds textIds, bool enable, bool blank);

        void EnableOverlayedText(bool enable, bool blank);

        /// <summary>
        /// Here shapes are only updated by Guid; ShapesOverlayAdd and ShapesOverlayRemove are
        /// declared on IImageViewerControlWithOverlay. Each overload returns bool.
        /// </summary>
        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes);

        bool ShapesOverlayUpdate(Guid id, VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters renderParameters);

        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters renderParameters);

        /// <summary>
        /// ImageSize is System.Drawing.Size through the Size alias, not the WPF Size.
        /// </summary>
        Size ImageSize { get; }

        System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly);

        /// <summary>
        /// Top-most overlays are WPF FrameworkElements, added and removed one element at a time.
        /// </summary>
        void AddTopMostOverlayControl(FrameworkElement element);

        void RemoveTopMostOverlayControl(FrameworkElement element);

        System.DateTime CurrentImageTime { get; }

        bool DisableBoundingBoxLayersFromDRARIVEL { get; set; }
    }
}
