/*
 * Defines a workroom-level digital zoom controller. It offers events for relative digital-zoom
 * moves and rectangle changes, an on/off setting for the selected item, and setters for a given
 * content holder's setting and a camera item's current rectangle.
 */
using System;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public interface IDigitalZoomController
    {
        event EventHandler<DigitalZoomPtzEventArgs> DigitalZoomPtzEvent;

        event EventHandler<CurrentDigitalZoomRectangleChangedEventArgs> CurrentDigitalZoomRectangleChangedEvent;

        bool SelectedDigitalZoomEnabled { get; set; }

        void DigitalZoomPtz(PtzMoveRelativeTypes ptzMoveRelativeType);

        void SetDigitalZoomEnabled(ContentHolderBase contentHolder, bool digitalZoomEnabled);

        void SetCurrentDigitalZoomRectangle(CameraViewItem cameraViewItem, DigitalZoomRectangle digitalZoomRectangle);
    }
}
