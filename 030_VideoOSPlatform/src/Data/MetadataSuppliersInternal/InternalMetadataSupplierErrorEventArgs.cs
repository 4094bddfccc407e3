using System;

namespace VideoOS.Platform.Data.MetadataSuppliersInternal
{
    /// <summary>
    /// Delegate to inform that the supplier was unable to comply with a request.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="e">Event arguments.</param>
    internal delegate void InternalMetadataSupplierErrorEventHandler(object sender, InternalMetadataSupplierErrorEventArgs e);
}
