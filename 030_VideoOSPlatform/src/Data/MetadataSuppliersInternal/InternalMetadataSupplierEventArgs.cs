namespace VideoOS.Platform.Data.MetadataSuppliersInternal
{
    /// <summary>
    /// Delegate to inform about an event from the supplier.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="e">Event arguments.</param>
    internal delegate void InternalMetadataSupplierEventHandler(object sender, InternalMetadataSupplierEventArgs e);
}
