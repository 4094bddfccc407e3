/*
 * Defines exception types for site-hierarchy and licensing problems, plus integer codes for site
 * synchronisation faults. Every exception here derives from VmoException, so a handler for
 * VmoException catches them all. Each is marked serializable and has the protected constructor
 * taking SerializationInfo and StreamingContext, so it can be rebuilt after serialization. The
 * codes are plain constants grouped by hundreds, one hundred per fault kind.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    #region Client software site manager related exceptions

    /// <summary>
    /// The four constructors follow the usual exception pattern: none, a message, a message with an
    /// inner exception, and the serialization constructor; each only forwards to VmoException.
    /// </summary>
    [SerializableAttribute()]
    public class SiteAlreadyAttachedException : VmoException
    {
        public SiteAlreadyAttachedException()
            : base()
        {
        }

        public SiteAlreadyAttachedException(string message)
            : base(message)
        {
        }

        public SiteAlreadyAttachedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SiteAlreadyAttachedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

    }

    /// <summary>
    /// Has the same constructor set as SiteAlreadyAttachedException and no extra state, so only its
    /// type tells it apart.
    /// </summary>
    [SerializableAttribute()]
    public class SiteRemoteSiteHasMasterException : VmoException
    {
        public SiteRemoteSiteHasMasterException()
            : base()
        {
        }

        public SiteRemoteSiteHasMasterException(string message)
            : base(message)
        {
        }

        public SiteRemoteSiteHasMasterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SiteRemoteSiteHasMasterException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }


    /// <summary>
    /// Holds only const fields; const values are compiled into callers, so callers must be rebuilt
    /// to see a changed number.
    /// </summary>
    public class SiteErrorCodes
    {
        #region Parameters of SiteHomeSyncFault Exception
        /// <summary>
        /// The 100 range, 101 to 103, belongs to the home sync fault.
        /// </summary>
        public const int SiteHomeSyncErrorConnection = 101;
        public const int SiteHomeSyncErrorVersion = 102;
        public const int SiteHomeSyncErrorServerInformation = 103;
        #endregion

        #region Parameters of SiteSlaveSyncFault Exception
        /// <summary>
        /// The 200 range holds the slave sync fault codes, 201 through 210, with no gaps.
        /// </summary>
        public const int SiteSlaveSyncErrorSlaveConnection = 201;
        public const int SiteSlaveSyncErrorHomeConnection = 202;
        public const int SiteSlaveSyncErrorHomeVersion = 203;
        public const int SiteSlaveSyncErrorSlaveVersion = 204;
        public const int SiteSlaveSyncErrorVersionMismatch = 205;
        public const int SiteSlaveSyncErrorHomeServerInformation = 206;
        public const int SiteSlaveSyncErrorSlaveServerInformation = 207;
        public const int SiteSlaveSyncErrorSlaveAccountOnHome = 208;
        public const int SiteSlaveSyncErrorHomeAccountOnSlave = 209;
        public const int SiteSlaveSyncErrorNoMaster = 210;
        #endregion

        #region Parameters of SiteMasterSyncFault Exception
        /// <summary>
        /// The 300 range holds master sync fault codes 301 through 309; equal last digits line up
        /// with the slave range, such as 205 and 305 for a version mismatch.
        /// </summary>
        public const int SiteMasterSyncErrorMasterConnection = 301;
        public const int SiteMasterSyncErrorHomeConnection = 302;
        public const int SiteMasterSyncErrorHomeVersion = 303;
        public const int SiteMasterSyncErrorMasterVersion = 304;
        public const int SiteMasterSyncErrorVersionMismatch = 305;
        public const int SiteMasterSyncErrorHomeServerInformation = 306;
        public const int SiteMasterSyncErrorMasterServerInformation = 307;
        public const int SiteMasterSyncErrorMasterAccountOnHome = 308;
        public const int SiteMasterSyncErrorHomeAccountOnMaster = 309;
        #endregion
    }
    #endregion

    /// <summary>
    /// The licensing exceptions use the same four constructors in a compact form; the serialization
    /// constructor stays protected, so only deserialization or a derived class reaches it.
    /// </summary>
    [Serializable]
    public class ConfigurationContainsUnlicensedFeaturesException : VmoException
    {
        public ConfigurationContainsUnlicensedFeaturesException() : base() { }
        protected ConfigurationContainsUnlicensedFeaturesException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ConfigurationContainsUnlicensedFeaturesException(string message) : base(message) { }
        public ConfigurationContainsUnlicensedFeaturesException(string message, Exception ex) : base(message, ex) { }
    }

    /// <summary>
    /// Carries no data beyond the message and inner exception, and catching VmoException also
    /// catches it.
    /// </summary>
    [Serializable]
    public class UnlicensedArchiveReducedFramerateFeatureException : VmoException
    {
        public UnlicensedArchiveReducedFramerateFeatureException() : base() { }
        protected UnlicensedArchiveReducedFramerateFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public UnlicensedArchiveReducedFramerateFeatureException(string message) : base(message) { }
        public UnlicensedArchiveReducedFramerateFeatureException(string message, Exception ex) : base(message, ex) { }
    }

    [Serializable]
    public class UnlicensedTimeControlledAccessRightsFeatureException : VmoException
    {
        public UnlicensedTimeControlledAccessRightsFeatureException() : base() { }
        protected UnlicensedTimeControlledAccessRightsFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public UnlicensedTimeControlledAccessRightsFeatureException(string message) : base(message) { }
        public UnlicensedTimeControlledAccessRightsFeatureException(string message, Exception ex) : base(message, ex) { }
    }

    /// <summary>
    /// Like the other licensing exceptions, it adds no members, so callers tell it apart by type
    /// alone.
    /// </summary>
    [Serializable]
    public class UnlicensedAxisOneClickFeatureException : VmoException
    {
        public UnlicensedAxisOneClickFeatureException() : base() { }
        protected UnlicensedAxisOneClickFeatureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public UnlicensedAxisOneClickFeatureException(string message) : base(message) { }
        public UnlicensedAxisOneClickFeatureException(string message, Exception ex) : base(message, ex) { }
    }
}
