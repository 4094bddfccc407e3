namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// The kinds of metadata that a metadata device can be asked for.
    /// </summary>
    public enum MetadataTypeType
    {
        BoundingBox,
    }
}
