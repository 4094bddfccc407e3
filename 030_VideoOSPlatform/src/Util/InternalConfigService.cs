using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Provides common Methods for retrieving Config information
    /// for the Media Plugins
    /// </summary>
    public class InternalConfigService
    {
        /// <summary>
        /// Allows you to set an special implementation of the InternalConfigService object.
        /// </summary>
        /// <remarks>
        /// Used by the PRIBEZO. Normally not used by plugins.
        /// It is common to replace _instance with a derived class in a static constructor
        /// and then use the Instance property to set it.
        /// </remarks>
        public static InternalConfigService Instance
        {
            // Returns the installed config service; the default is this base class, which returns
            // empty results.
            get { return _instance; }
            // Assigning null makes later callers that use Instance fail with a
            // NullReferenceException.
            set { _instance = value; }
        }

        /// <summary>
        /// Default base instance; its lookups return empty collections instead of throwing.
        /// </summary>
        private static InternalConfigService _instance = new InternalConfigService();

        /// <summary>
        /// Gets a value indicating whether the service was correct initialized.
        /// </summary>
        /// <value><c>true</c> if service was initialized; otherwise, <c>false</c>.</value>
        public virtual bool Initialized
        {
            // Always false here, even though the methods below do not throw.
            get { return false;}
        }
        
        /// <summary>
        /// Gets available stream types for the specified device.
        /// </summary>
        /// <param name="deviceFQID">The device FQID.</param>
        /// <returns>Available types or null if an error occurred</returns>
        public virtual StreamType[] GetStreamTypes(FQID deviceFQID)
        {
            // Returns an empty array rather than null, so callers can loop over the result without
            // a null check.
            return new StreamType[0];
        }

        /// <summary>
        /// Gets the metadatatypes.
        /// </summary>
        /// <param name="deviceFqid">The device FQID.</param>
        /// <returns></returns>
        public virtual List<DataType> GetMetadataTypes(FQID deviceFqid)
        {
            // Returns a new empty list on every call, so a caller that changes it affects no other
            // caller.
            return new List<DataType>();
        }

        /// <summary>
        /// Tells if not-supported privacy Mask lifting Extension should be sent in the connection flow
        /// </summary>
        public virtual bool IsPrivacyMaskLiftingApproved
        {
            // False by default, so the privacy mask lifting extension is not sent unless an
            // override approves it.
            get { return false;}
        }


    }
}
