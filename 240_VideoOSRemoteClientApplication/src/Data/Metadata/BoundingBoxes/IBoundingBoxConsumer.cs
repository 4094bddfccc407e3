using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Shows the bounding boxes that a <see cref="BoundingBoxProvider"/> reads from a metadata device.
    /// </summary>
    internal interface IBoundingBoxConsumer
    {
        void BoundingBoxesUpdated(List<BoundingBox> boundingBoxes, Guid boundingBoxDeviceId);
    }
}
