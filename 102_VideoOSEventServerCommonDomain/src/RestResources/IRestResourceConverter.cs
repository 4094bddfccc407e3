using VideoOS.EventServer.Communication.Rest;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.RestResources
{
    /// <summary>
    /// Extends the communication-layer converter of the same name with FQID conversions.
    /// </summary>
    public interface IRestResourceConverter : VideoOS.EventServer.Communication.Rest.IRestResourceConverter
    {
        /// <summary>
        /// Converts an existing fqid to a device REST resource path.
        /// </summary>
        /// <param name="deviceFqid"></param>
        string GetRestResourcePath(FQID deviceFqid);

        /// <summary>
        /// Retrieves an fqid from the specified REST resource path. If the specified 
        /// parameter returns null, the REST resource cannot be converted to an fqid.
        /// </summary>
        /// <param name="restResourcePath"></param>
        FQID GetFQID(string restResourcePath);

        /// <summary>
        /// Takes a RestResource object instead of a path string.
        /// </summary>
        FQID GetFqidGeneric(RestResource restResource);
    }
}
