using System;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Identifies that a view could not be created.
    /// </summary>
    [Serializable]
    public class ViewCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code associated with <see cref="ViewCreationException"/>.
        /// </summary>
        public const int SqlErrorCode = 60214;

        /// <summary>
        /// The default error code for the exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Errors without an explicit code report the SQL error code, so database and server
            // errors map to the same code.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        public ViewCreationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ViewCreationException(string name)
            : base(FormatMessage(name))
        {
            // The name is kept at index 0 so clients can rebuild the localized message.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public ViewCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="databaseError">The database error.</param>
        //ReSharper disable UnusedParameter.Local
        [SqlError(60214)]
        public ViewCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        //ReSharper restore UnusedParameter.Local
        {
        }

        // A constructor is needed for serialization when an 
        // exception propagates from a remoting server to the client. 
        // ReSharper disable UnusedParameter.Local
        protected ViewCreationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            // ReSharper restore UnusedParameter.Local
            : base(info, context)
        {
        }


        /// <summary>
        /// The invariant culture keeps the message format the same on every server locale.
        /// </summary>
        private static string FormatMessage(string name)
        {
            return string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                Properties.VmoResources.VMO60214,
                name);
        }
    }



    /// <summary>
    /// Identifies that the view could not be updated.
    /// </summary>
    [Serializable]
    public class ViewUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code associated with <see cref="ViewUpdateException"/>
        /// </summary>
        public const int SqlErrorCode = 60215;

        /// <summary>
        /// Gets the default <see cref="AdministrationSubsystemException.ErrorCode"/> for this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This matches the code in the SqlError attribute below, so update errors show one
            // code either way.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewUpdateException"/> class.
        /// </summary>
        public ViewUpdateException()
            : this(Properties.VmoResources.VMO60215)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewUpdateException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewUpdateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewUpdateException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public ViewUpdateException(string message, Exception inner)
            : base(message, inner)
        {
        }

        // A constructor is needed for serialization when an 
        // exception propagates from a remoting server to the client. 
        protected ViewUpdateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewUpdateException"/> class.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="databaseError">The database error.</param>
        //ReSharper disable UnusedParameter.Local
        [SqlError(60215)]
        public ViewUpdateException(DatabaseException ex, DatabaseError databaseError)
        //ReSharper restore UnusedParameter.Local
        {
        }
    }
}
