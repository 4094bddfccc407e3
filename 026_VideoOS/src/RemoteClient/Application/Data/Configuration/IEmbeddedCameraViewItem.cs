/*
 * Exposes a view item's embedded camera Guid and an event announcing its change.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public interface IEmbeddedCameraViewItem
    {
        Guid EmbeddedCameraId { get; }

        event EventHandler EmbeddedCameraIdChanged;
    }
}
