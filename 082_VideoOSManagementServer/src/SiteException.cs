using System;
using System.Linq;

using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Raised when site is not found. It can happen if user doesn`t have privileges to access a site.
    /// </summary>
    [Serializable]
    public class SiteNotFoundException : VmoServiceException
    {
        /// <summary>
        /// Must match the number in the SqlError attribute on the database constructor below, so a
        /// database error 60400 maps back to this exception.
        /// </summary>
        public const int SqlErrorCode = 60400;

        /// <summary>
        ///  corresponding Vmo Error code 
        /// <remarks>
        /// Also need so sql error attribute for SiteNotFoundException failure in order for GeminiExceptionHandlerAttribute to recognize it.
        /// </remarks>
        /// </summary>
        protected override int ErrorCodeDefault //VMO60400
        {
            // Reusing the SQL code keeps the service error code and the database error code
            // identical.
            get { return SiteNotFoundException.SqlErrorCode; }
        }
      
         /// <summary>
        /// for SiteNotFoundException 
        /// </summary>
        public SiteNotFoundException() : base(FormatMessage())
        {

        }

        /// <summary>
        /// SiteNotFoundException exception created from sql exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60400)]
        public SiteNotFoundException(DatabaseException ex, DatabaseError databaseError) : this()
        {

        }
    
        /// <summary>
        /// The message always comes from resources, so the database constructor discards the
        /// details of the original error.
        /// </summary>
        private static string FormatMessage()
        {
            return VmoResources.VMO60400;
        }
    }

    /// <summary>
    /// Raised when attempting to attach a site that already has a master site.
    /// </summary>
    /// <remarks>
    /// One example that will raise this exception is admin tool`s scenario to
    /// attach to a slave site wherein master site online mode property is set togle on.
    /// </remarks>
    [Serializable]
    public class SiteMasterAlreadyAttachedException : VmoServiceException
    {
        /// <summary>
        /// Must match the SqlError attribute value below so database error 60401 is translated into
        /// this exception.
        /// </summary>
        public const int SqlErrorCode = 60401;

        /// <summary>
        ///  corresponding Vmo Error code 
        /// <remarks>
        /// Also need so sql error attribute for SiteMasterAlreadyAttachedException failure in order for GeminiExceptionHandlerAttribute to recognize it.
        /// </remarks>
        /// </summary>
        protected override int ErrorCodeDefault //VMO60401
        {
            get { return SiteMasterAlreadyAttachedException.SqlErrorCode; }
        }

        /// <summary>
        /// for SiteMasterAlreadyAttachedException 
        /// </summary>
        public SiteMasterAlreadyAttachedException()
            : base(FormatMessage())
        {

        }

        /// <summary>
        /// SiteMasterAlreadyAttachedException exception created from sql exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60401)]
        public SiteMasterAlreadyAttachedException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {

        }
    
        private static string FormatMessage()
        {
            return VmoResources.VMO60401;
        }
    }

    //
    // Summary:
    //     Home site (slave site) has been delete.
    [global::System.Serializable]
    public class SiteHomeSiteDeletedException : VmoServiceException
    {
        /// <summary>
        /// Must match the SqlError attribute value below so database error 60404 is translated into
        /// this exception.
        /// </summary>
        public const int SqlErrorCode = 60404;

        /// <summary>
        ///  corresponding Vmo Error code 
        /// <remarks>
        /// Also need so sql error attribute for SiteHomeSiteDeletedException failure in order for GeminiExceptionHandlerAttribute to recognize it.
        /// </remarks>
        /// </summary>
        protected override int ErrorCodeDefault //VMO60404
        {
            get { return SiteHomeSiteDeletedException.SqlErrorCode; }
        }

        /// <summary>
        /// for SiteHomeSiteDeletedException 
        /// </summary>
        public SiteHomeSiteDeletedException()
            : base(FormatMessage())
        {

        }

        /// <summary>
        /// SiteHomeSiteDeletedException exception created from sql exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60404)]
        public SiteHomeSiteDeletedException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {

        }
    
        private static string FormatMessage()
        {
            return VmoResources.VMO60404;
        }
    }

    //
    // Summary:
    //     Can`t delete home site as it is in a state not compatible with deletion e.g.,
    //     attached to a master site.
    [global::System.Serializable]
    public class SiteHomeSiteCantBeDeletedException : VmoServiceException
    {
        /// <summary>
        /// Must match the SqlError attribute value below so database error 60405 is translated into
        /// this exception.
        /// </summary>
        public const int SqlErrorCode = 60405;

        /// <summary>
        ///  corresponding Vmo Error code 
        /// <remarks>
        /// Also need so sql error attribute for SiteHomeSiteCantBeDeletedException failure in order for GeminiExceptionHandlerAttribute to recognize it.
        /// </remarks>
        /// </summary>
        protected override int ErrorCodeDefault //VMO60405
        {
            get { return SiteHomeSiteCantBeDeletedException.SqlErrorCode; }
        }

        /// <summary>
        /// for SiteHomeSiteCantBeDeletedException 
        /// </summary>
        public SiteHomeSiteCantBeDeletedException()
            : base(FormatMessage())
        {

        }

        /// <summary>
        /// SiteHomeSiteCantBeDeletedException exception created from sql exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60405)]
        public SiteHomeSiteCantBeDeletedException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {

        }

        private static string FormatMessage()
        {
            return VmoResources.VMO60405;
        }
    }

    /// <summary>
    /// Unlike its siblings this exception has no SQL constructor, so it is only raised from code,
    /// never mapped from a database error.
    /// </summary>
    [Serializable]
    public class SiteHomeNotUniqueException : VmoServiceException
    {
        /// <summary>
        ///  corresponding Vmo Error code 
        /// </summary>
        protected override int ErrorCodeDefault //VMO61100
        {
            get {
                // Kept in line with the VMO61100 resource used for the message.
                return 61100;
            }
        }
        
        /// <summary>
        /// for SiteHomeNotUniqueException
        /// </summary>
        public SiteHomeNotUniqueException()
            : base(FormatMessage())
        {

        }
    
        private static string FormatMessage()
        {
            return VmoResources.VMO61100;
        }
    }
}
