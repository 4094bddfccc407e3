namespace VideoOS.EventServer.Communication.Rest
{
    /// <summary>
    /// Maps between platform device identifiers and web resources; GetRestResource and GetFqid
    /// convert in opposite directions, and GetKindFromRestResource reads a Guid from a resource's
    /// Uri string.
    /// </summary>
    public interface IRestResourceConverter
    {
        /// <summary>
        /// Get Rest-resource of a device
        /// </summary>
        RestResource GetRestResource(VideoOS.Platform.FQID deviceFqid);

        /// <summary>
        /// Get fqid of rest resource
        /// </summary>
        VideoOS.Platform.FQID GetFqid(RestResource restResource);

        /// <summary>
        /// Get guid from a rest object's Uri
        /// </summary>
        System.Guid GetKindFromRestResource(string restResource);
    }
}
