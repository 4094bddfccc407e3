using VideoOS.Management.Server.Database;
using VideoOS.Management.Server.Execution;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception will be thrown if a default video wall doesn't exist.
    /// </summary>
    [Serializable]
    public class MonitorNoVideoWallException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code that is matching the SQL Server errorcode defined this function.
        /// </summary>
        public const int SqlErrorCode = 60208;

        /// <summary>
        /// This exception will be thrown if a default video wall doesn't exist.
        /// </summary>
        public MonitorNoVideoWallException()
            : base(VmoResources.VMO60208)
        {
        }

        /// <summary>
        /// This exception will be thrown if a default video wall doesn't exist.
        /// </summary>
        /// <param name="ex">The caught exception.</param>
        /// <param name="databaseError">The error recieved from the SQL server.</param>
        [SqlError(60208)]
        public MonitorNoVideoWallException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        /// <summary>
        /// Error code to return to client.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This must stay equal to the number in the SqlError attribute, so that the error
                // raised from the database and the one raised from code reach the client with the
                // same code.
                return SqlErrorCode;
            }
        }
    }

    /// <summary>
    /// This exception is thrown when monitor creation fails because of a database error.
    /// </summary>
    [Serializable]
    public class MonitorCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code that is matching the SQL Server errorcode defined this function.
        /// </summary>
        public const int SqlErrorCode = 60210;

        /// <summary>
        /// This exception is thrown when monitor creation fails because of a database error.
        /// </summary>
        /// <param name="monitorName">Monitor name that caused the exception</param>
        /// <param name="videoWallName">Video wall name that caused the exception</param>
        public MonitorCreationException(string monitorName, string videoWallName)
            : base(FormatMessage(monitorName, videoWallName))
        {
            // The keys 0 and 1 follow the order of the arguments passed to FormatMessage, so that
            // the client can rebuild the message from its parameters.
            MessageParameters.Add(0, new Common.MessageParameter(0, "MonitorName", monitorName));
            MessageParameters.Add(1, new Common.MessageParameter(1, "VideoWallName", videoWallName));
        }

        /// <summary>
        /// This exception is thrown when monitor creation fails because of a database error.
        /// </summary>
        /// <param name="ex">The caught exception.</param>
        /// <param name="databaseError">The error recieved from the SQL server.</param>
        [SqlError(60210)]
        public MonitorCreationException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("name"), databaseError.ExtractString("videoWallName"))
        {
        }

        /// <summary>
        /// Error code to return to client.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This matches SqlErrorCode and the SqlError attribute above; if one is changed,
                // all of them must be changed together.
                return SqlErrorCode;
            }
        }

        private static string FormatMessage(string monitorName, string videoWallName)
        {
            // The invariant culture keeps the formatting of the text independent of the server's
            // locale; the resource string is expected to take the monitor name first and the video
            // wall name second.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60210, monitorName, videoWallName);
        }
    }

    /// <summary>
    /// This exception is thrown when updating a monitor fail, for some reason other than authentication or authorization
    /// </summary>
    [Serializable]
    public class MonitorUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code that is matching the SQL Server errorcode defined this function.
        /// </summary>
        public const int SqlErrorCode = 60211;

        /// <summary>
        /// This exception is thrown when updating a monitor fail, for some reason other than authentication or authorization
        /// </summary>
        public MonitorUpdateException()
            : base(VmoResources.VMO60211)
        {
        }

        /// <summary>
        /// This exception is thrown when updating a monitor fail, for some reason other than authentication or authorization
        /// </summary>
        /// <param name="ex">The caught exception.</param>
        /// <param name="databaseError">The error recieved from the SQL server.</param>
        [SqlError(60211)]
        public MonitorUpdateException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        /// <summary>
        /// Error code to return to client.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This is the same code as the SqlError attribute, which maps database error 60211
                // to this exception.
                return SqlErrorCode;
            }
        }
    }

    /// <summary>
    /// This exception is thrown when renaming a monitor fails because of a database error.
    /// </summary>
    [Serializable]
    public class MonitorRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code that is matching the SQL Server errorcode defined this function.
        /// </summary>
        public const int SqlErrorCode = 60212;

        /// <summary>
        /// This exception is thrown when renaming a monitor fails because of a database error.
        /// </summary>
        /// <param name="monitorName">Monitor name that caused the exception</param>
        /// <param name="videoWallName">Video wall name that caused the exception</param>
        public MonitorRenameException(string monitorName, string videoWallName)
            : base(FormatMessage(monitorName, videoWallName))
        {
            // The same parameter layout is used as in MonitorCreationException: index 0 is the
            // monitor name, index 1 the video wall name.
            MessageParameters.Add(0, new Common.MessageParameter(0, "MonitorName", monitorName));
            MessageParameters.Add(1, new Common.MessageParameter(1, "VideoWallName", videoWallName));
        }

        /// <summary>
        /// This exception is thrown when renaming a monitor fails because of a database error.
        /// </summary>
        /// <param name="ex">The caught exception.</param>
        /// <param name="databaseError">The error recieved from the SQL server.</param>
        [SqlError(60212)]
        public MonitorRenameException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.ExtractString("name"), databaseError.ExtractString("videoWallName"))
        {
        }

        /// <summary>
        /// Error code to return to client.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This must stay equal to the SqlError attribute value 60212.
                return SqlErrorCode;
            }
        }

        private static string FormatMessage(string monitorName, string videoWallName)
        {
            // Arguments are in the same order as the parameters added in the constructor.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60212, monitorName, videoWallName);
        }
    }

    /// <summary>
    /// This exception is thrown when removing a non-exising monitor fails.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingMonitorException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code that is matching the SQL Server errorcode defined this function.
        /// </summary>
        public const int SqlErrorCode = 60213;

        /// <summary>
        /// This exception is thrown when removing a non-exising monitor fails.
        /// </summary>
        public RemoveNonExistingMonitorException()
            : base(VmoResources.VMO60213)
        {
        }

        /// <summary>
        /// This exception is thrown when removing a non-exising monitor fails.
        /// </summary>
        /// <param name="ex">The caught exception.</param>
        /// <param name="databaseError">The error recieved from the SQL server.</param>
        [SqlError(60213)]
        public RemoveNonExistingMonitorException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }

        /// <summary>
        /// Error code to return to client.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This must stay equal to the SqlError attribute value 60213.
                return SqlErrorCode;
            }
        }
    }

    /// <summary>
    /// Thrown when a requested monitor doesn't exist
    /// </summary>
    [Serializable]
    public class MonitorNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Returns the error code associated with this exception
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // No SqlError constructor exists here, so this code only reaches the client when
            // server code throws the exception directly, as the Monitor methods do for missing
            // monitors, unknown walls and refused reads.
            get { return 61026; }
        }

        /// <summary>
        /// Thrown when a requested monitor doesn't exist
        /// </summary>
        public MonitorNotFoundException()
            : base(VmoResources.VMO61026)
        {
        }
    }
}
