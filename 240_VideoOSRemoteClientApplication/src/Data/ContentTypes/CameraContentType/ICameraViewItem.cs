/*
 * Camera view item exposing its current, default and alternative camera ids, plus a change event.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

public interface ICameraViewItem
{
    Guid CameraId { get; }
    Guid DefaultCameraId { get; }
    event EventHandler CameraIdChangedEvent;
    IEnumerable<Guid> AlternativeCameraIds { get; }
}
