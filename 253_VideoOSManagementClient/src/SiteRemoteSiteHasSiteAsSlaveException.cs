/*
 * Declares a serializable exception derived from VmoException that adds no fields or behaviour, so
 * it differs from its base only by type and lets catch blocks single it out; every constructor
 * forwards its arguments unchanged to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Raised when a remote site already has this site as a slave.
    /// </summary>   
    /// <seealso cref="VmoException"/>
    [Serializable]
    public class SiteRemoteSiteHasSiteAsSlaveException : VmoException
    {
        public SiteRemoteSiteHasSiteAsSlaveException()
        {
        }

        public SiteRemoteSiteHasSiteAsSlaveException(string message)
            : base(message)
        {
        }

        public SiteRemoteSiteHasSiteAsSlaveException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Used by the runtime when rebuilding a serialized instance; it restores only base state.
        /// </summary>
        protected SiteRemoteSiteHasSiteAsSlaveException(SerializationInfo serializationInfo,
                                                        StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
