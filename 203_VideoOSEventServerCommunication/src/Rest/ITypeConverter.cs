namespace VideoOS.EventServer.Communication.Rest
{
    /// <summary>
    /// Builds a platform identifier from a bare Guid, without a web resource.
    /// </summary>
    public interface ITypeConverter
    {
        /// <summary>
        /// Get fqid from a guid
        /// </summary>
        VideoOS.Platform.FQID GetFQID(System.Guid id);
    }
}
