using System;
using System.Globalization;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that occurs when the insert of a VideoWall in SQL Failed
    /// </summary>
    [Serializable]
    public class VideoWallCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value.
        /// </summary>
        public const int SqlErrorCode = 60200;

        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same number as in SqlErrorAttribute, so database and client errors match.
            get
            {
                return VideoWallCreationException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Constructor that creates a new instance with a name.
        /// </summary>
        public VideoWallCreationException(string name)
            : base(FormatMessage(name))
        {
            // Index 0 matches the name placeholder in the resource message.
            this.MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public VideoWallCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        private static string FormatMessage(string name)
        {
            return String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60200, name);
        }
    }

    /// <summary>
    /// Exception that occurs when the update of a VideoWall in the SQL failed.
    /// </summary>
    [Serializable]
    public class VideoWallUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value
        /// </summary>
        public const int SqlErrorCode = 60201;

        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return VideoWallUpdateException.SqlErrorCode;
            }
        }
        
        /// <summary>
        /// Constructor that creates a new instance with the default message
        /// </summary>
        public VideoWallUpdateException()
            : base(VmoResources.VMO60201)
        {
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public VideoWallUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    /// <summary>
    /// Exception that occurs when the rename of a VideoWall in the SQL failed.
    /// </summary>
    [Serializable]
    public class VideoWallRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value.
        /// </summary>
        public const int SqlErrorCode = 60202;

        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same number as in SqlErrorAttribute, so database and client errors match.
            get
            {
                return VideoWallRenameException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Constructor that creates a new instance with a name.
        /// </summary>
        public VideoWallRenameException(string name)
            : base(FormatMessage(name))
        {
            this.MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public VideoWallRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        {
        }

        private static string FormatMessage(string name)
        {
            return String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60202, name);
        }
    }

    /// <summary>
    /// Exception that occurs when a Server try to remove a VideoWall that don't exist.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingVideoWallException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value
        /// </summary>
        public const int SqlErrorCode = 60203;

        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Also thrown directly by DeleteVideoWall when the security object does not exist.
            get
            {
                return RemoveNonExistingVideoWallException.SqlErrorCode;
            }
        }


        /// <summary>
        /// Constructor that creates a new instance with the default message.
        /// </summary>
        public RemoveNonExistingVideoWallException()
            : base(VmoResources.VMO60203)
        {
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public RemoveNonExistingVideoWallException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    /// <summary>
    /// Thrown when a SmartWall object is being accesed that has been removed,
    /// or if the current user doesn't have access to the SmartWall object
    /// </summary>
    [Serializable]
    public class VideoWallNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This number is not bound to any SQL error here. It is only thrown from code,
                // both for a missing wall and for a denied read.
                return 61025;
            }
        }

        /// <summary>
        /// Constructor that creates a new instance with the default message.
        /// </summary>
        public VideoWallNotFoundException()
            : base(VmoResources.VMO61025)
        {
        }
    }


}
