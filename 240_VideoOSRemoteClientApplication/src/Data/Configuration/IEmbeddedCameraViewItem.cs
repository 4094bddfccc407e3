/*
 * A view item exposing an embedded camera id and an event for changes to it.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration;

public interface IEmbeddedCameraViewItem
{
    event EventHandler EmbeddedCameraIdChanged;

    Guid EmbeddedCameraId { get; }
}
