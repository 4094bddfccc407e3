using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform
{
        /// <summary>
        /// Base exception used by the VideoOS.Platform implementation.
        /// The implementation will never throw a DRARIVELException, but only one of its children.
        /// Therefore (from a client (non implementation) perspective) you should never catch a DRARIVELException
        /// but only one of its specialized children.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class ImplementationDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ImplementationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public ImplementationDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ImplementationDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public ImplementationDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception caused by an implementation error, making the programmer pass an invalid
        /// parameter to a method. In practice this will be exceptions like ArgumentNullException
        /// and ArgumentOutOfRangeException
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class InvalidParameterDRARIVELException : ImplementationDRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="InvalidParameterDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public InvalidParameterDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="InvalidParameterDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public InvalidParameterDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception that is thrown when an object is in an invalid state.
        /// In most cases this can be avoided by letting the user know whether the requested operation is available
        /// before making the request.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public sealed class InvalidOperationDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="InvalidOperationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public InvalidOperationDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="InvalidOperationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public InvalidOperationDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Serialization finds this constructor by reflection, so it can stay private in a
            /// sealed class.
            /// </summary>
            private InvalidOperationDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception used when implementation problems prevent validation and save of an
        /// object (<see cref="ConfigurationItem.ValidateAndSave">ConfigItem.ValidateAndSave</see>
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class ValidateAndSaveDRARIVELException : ImplementationDRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ValidateAndSaveDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public ValidateAndSaveDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ValidateAndSaveDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public ValidateAndSaveDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when a requested operation is denied on base of the <see cref="Login.User">current user</see>
        /// authorization.
        /// </summary>
        /// <remarks>
        /// <para>If the user is not authorized in general (without taking dual authorizations into account) use
        /// <see cref="NotAuthorizedDRARIVELException"/>. If a generally authorized user is not granted authorization in teh concrete
        /// authorization context then <see cref="NotDualAuthorizedDRARIVELException"/> is thrown instead of this general
        /// <c>NotAuthorizedDRARIVELException</c>
        /// </para>
        /// <para>You can avoid this Exception can be avoided by calling security checks avoiding the operation before actually doing the operation (the corresponding call will then throw a NotAuthorizedDRARIVELException</para>
        /// </remarks>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class NotAuthorizedDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NotAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public NotAuthorizedDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NotAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public NotAuthorizedDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NotAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public NotAuthorizedDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// This exception is thrown when a server side exception occurred during handling of a client side request. The
        /// request never made it all the way to the server. This is a communication problem (the server handled the request
        /// but responded improperly).
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class ServerFaultDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ServerFaultDRARIVELException"/> class.
            /// </summary>
            public ServerFaultDRARIVELException()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ServerFaultDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public ServerFaultDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ServerFaultDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public ServerFaultDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ServerFaultDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            protected ServerFaultDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when a requested operation is denied on base of the <see cref="Login.User">current user</see>
        /// dual authorizations.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A <see cref="FQID">FQID</see> can be used by a dual authorization until it times out. Then the authorization again
        /// requires ghaving been granted the authorization)
        /// </para>
        /// </remarks>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class NotDualAuthorizedDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NotDualAuthorizedDRARIVELException"/> class.
            /// </summary>
            public NotDualAuthorizedDRARIVELException()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NotDualAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public NotDualAuthorizedDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NotDualAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public NotDualAuthorizedDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NotDualAuthorizedDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public NotDualAuthorizedDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Internal exception that is thrown when something error occurs inside the code.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class InternalDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="InternalDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public InternalDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="InternalDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public InternalDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception that is thrown when a parameter value is outside the range of valid values
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class ArgumentDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public ArgumentDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public ArgumentDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentDRARIVELException"/> class.
            /// </summary>
            public ArgumentDRARIVELException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected ArgumentDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception that is thrown when <c>null</c> is passed as argument but not allowed (mandatory) 
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class ArgumentNullDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentNullDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public ArgumentNullDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentNullDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public ArgumentNullDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentNullDRARIVELException"/> class.
            /// </summary>
            public ArgumentNullDRARIVELException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="ArgumentNullDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected ArgumentNullDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when a requested action is not supported (called from a client in a way that only works inside the VMS Server)
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class NotSupportedDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NotSupportedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public NotSupportedDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NotSupportedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public NotSupportedDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NotSupportedDRARIVELException"/> class.
            /// </summary>
            public NotSupportedDRARIVELException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NotSupportedDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected NotSupportedDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Refering to a ConfigItem FQID path - either not existing locally or on other servers or the given path is not well formed to begin with.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class PathNotFoundDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PathNotFoundDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public PathNotFoundDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="PathNotFoundDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public PathNotFoundDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="PathNotFoundDRARIVELException"/> class.
            /// </summary>
            public PathNotFoundDRARIVELException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="PathNotFoundDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected PathNotFoundDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// License handling failures.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class LicenseDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public LicenseDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public LicenseDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseDRARIVELException"/> class.
            /// </summary>
            public LicenseDRARIVELException()
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected LicenseDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Thrown when the license service is not responding. This may be caused by an internet conncetion problem.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class LicenseServiceDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseServiceDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public LicenseServiceDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseServiceDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public LicenseServiceDRARIVELException(string message, System.Exception innerException) : base(message, innerException)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="LicenseServiceDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public LicenseServiceDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when the SDK checks the type of client connecting to the calling server - and does
        /// not allow this connection. The type is determined based on license type.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        public class ClientTypeNotAllowedDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ClientTypeNotAllowedDRARIVELException"/> class.
            /// </summary>
            public ClientTypeNotAllowedDRARIVELException()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ClientTypeNotAllowedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public ClientTypeNotAllowedDRARIVELException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ClientTypeNotAllowedDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            /// <param name="innerException">The inner exception.</param>
            public ClientTypeNotAllowedDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ClientTypeNotAllowedDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public ClientTypeNotAllowedDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when there is a communication problem (with the VMS Server).
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class CommunicationDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public CommunicationDRARIVELException(string message) : base(message)
            {
                // Zero means no error code is known. FormatExtraMessage maps none of the zero
                // values to a text.
                ErrorCode = 0;
                SubErrorNumber = 0;
                ErrorNumber = 0;
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public CommunicationDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
                // Zero means no error code is known, same as in the message-only constructor.
                ErrorCode = 0;
                SubErrorNumber = 0;
                ErrorNumber = 0;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public CommunicationDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                // The key names and types here must match those written in GetObjectData. A
                // missing key makes GetValue throw during deserialization.
                ErrorCode = (int) info.GetValue("ErrorCode", typeof (int));
                SubErrorNumber = (int) info.GetValue("SubErrorNumber", typeof (int));
                ErrorNumber = (int) info.GetValue("ErrorNumber", typeof (int));
                // ExtraMessage is restored as stored rather than rebuilt from the numbers, so it
                // round-trips even if it was set directly.
                ExtraMessage = (string) info.GetValue("ExtraMessage", typeof (string));
            }

            /// <summary>
            /// Gets the object data.
            /// </summary>
            /// <param name="info">The serialization info.</param>
            /// <param name="context">The context.</param>
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // The null check guards only the values of this class. The base call still
                // receives info as given.
                if (info != null)
                {
                    // Renaming any of these keys breaks reading data that was written with the old
                    // names.
                    info.AddValue("ErrorCode", ErrorCode);
                    info.AddValue("SubErrorNumber", SubErrorNumber);
                    info.AddValue("ErrorNumber", ErrorNumber);
                    info.AddValue("ExtraMessage", ExtraMessage);
                }
                base.GetObjectData(info, context);
            }

            /// <summary>
            /// Gets or sets the error number.
            /// </summary>
            /// <value>The error number.</value>
            public int ErrorNumber { get; set; }

            /// <summary>
            /// Gets or sets the sub error number.
            /// </summary>
            /// <value>The sub error number.</value>
            public int SubErrorNumber { get; set; }

            /// <summary>
            /// Gets or sets the error code.
            /// </summary>
            /// <value>The error code.</value>
            public int ErrorCode { get; set; }

            /// <summary>
            /// Gets or sets extra message - derived from the other numbers.
            /// </summary>
            /// <value>The extra message.</value>
            public string ExtraMessage { get; set; }

            /// <summary>
            /// Formats the extra message.
            /// </summary>
            public void FormatExtraMessage()
            {
                string s = "";

                // The checks run top to bottom and each match overwrites s, so a later match wins.
                // A recognized ErrorNumber therefore replaces the text chosen for ErrorCode 10061,
                // and no code match leaves ExtraMessage as an empty string, not null.
                if (ErrorCode == 10061)
                {
                    s = "UnreachableServerException";
                }

                if (ErrorNumber == 52000)
                {
                    s = "ServiceNotStartedException";
                }
                if (ErrorNumber == 51000)
                {
                    // ErrorNumber 51000 with SubErrorNumber 51100 gives the same text as
                    // ErrorNumber 51100 on its own, checked below. Any other SubErrorNumber falls
                    // back to the general unauthorized text.
                    if (SubErrorNumber == 51100)
                    {
                        s = "DualAuthorizationRequiredException";
                    }
                    else
                    {
                        s = "UnauthorizedException";
                    }
                }
                if (ErrorNumber == 51100)
                {
                    s = "DualAuthorizationRequiredException";
                }
                if (ErrorNumber == 50000)
                {
                    s = "TimeProfileException";
                }
                if (ErrorNumber == 55001)
                {
                    s = "PtzPresetDuplicateNameException";
                }
                if (ErrorNumber == 55002)
                {
                    s = "PtzPresetUsedInPatrollingProfileException";
                }
                if (ErrorNumber == 54100)
                {
                    s = "DualAuthorizationRejectedException(NotMemberOfAuthorizationRole)";
                }
                if (ErrorNumber == 54000)
                {
                    s = "DualAuthorizationRejectedException(SelfAuthorization)";
                }
                // ExtraMessage is only derived when this method is called. Setting the number
                // properties afterwards does not refresh it.
                ExtraMessage = s;
            }

            /// <summary>
            /// Gets a message that describes the current exception.
            /// </summary>
            /// <returns>The error message that explains the reason for the exception, or an empty string("").</returns>
            public override string Message
            {
                get
                {
                    // The separator is always appended. With ExtraMessage null or empty, a base
                    // message of "Failed" reads "Failed - ".
                    return base.Message + " - " + ExtraMessage;
                }
            }
        }

        /// <summary>
        /// Exception thrown when a communication call timeouts.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class TimeoutCommunicationDRARIVELException : CommunicationDRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="TimeoutCommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public TimeoutCommunicationDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="TimeoutCommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public TimeoutCommunicationDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when the content of a communication call is not properly formatted.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public sealed class CommunicationContentDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Gets the status of the communication.
            /// </summary>
            /// <value>The status of the communication.</value>
            public int Status { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationContentDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public CommunicationContentDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationContentDRARIVELException"/> class.
            /// </summary>
            /// <param name="status">The status.</param>
            /// <param name="message">The message.</param>
            public CommunicationContentDRARIVELException(int status, string message)
                : base(message)
            {
                // Status stays 0 when a constructor without a status argument is used.
                Status = status;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationContentDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public CommunicationContentDRARIVELException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommunicationContentDRARIVELException"/> class.
            /// </summary>
            /// <param name="status">The status.</param>
            /// <param name="message">The message.</param>
            /// <param name="innerException">The inner exception.</param>
            public CommunicationContentDRARIVELException(int status, string message, System.Exception innerException)
                : base(message, innerException)
            {
                Status = status;
            }

            /// <summary>
            /// Serialization finds this constructor by reflection, so it can stay private in a
            /// sealed class.
            /// </summary>
            private CommunicationContentDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
                // Status must be written under the same key by GetObjectData, or deserialization
                // throws here.
                Status = (int)info.GetValue("Status", typeof(int));
            }

            /// <summary>
            /// Gets the object data.
            /// </summary>
            /// <param name="info">The info.</param>
            /// <param name="context">The context.</param>
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // Status is added after the base data. The key "Status" must match the one read in
                // the serialization constructor.
                base.GetObjectData(info, context);
                info.AddValue("Status", Status);
            }
        }

        /// <summary>
        /// Exception thrown when the Server cannot be communicated with - exception probably derives
        /// from some internal exception that is not format correctly to use anywhere else.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class EndpointNotFoundCommunicationDRARIVELException : CommunicationDRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="EndpointNotFoundCommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public EndpointNotFoundCommunicationDRARIVELException(string message) : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="EndpointNotFoundCommunicationDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public EndpointNotFoundCommunicationDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when a message is sent that has not been told to the Messaging system that it should handle.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class MessageFilterNotRegisteredDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MessageFilterNotRegisteredDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public MessageFilterNotRegisteredDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="MessageFilterNotRegisteredDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public MessageFilterNotRegisteredDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when there is no video in the given timespan - typically used when retrieving video from
        /// a video device.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        public class NoVideoInTimeSpanDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NoVideoInTimeSpanDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message that describes the error.</param>
            public NoVideoInTimeSpanDRARIVELException(string message) : base(message)
            {
            }
            /// <summary>
            /// Initializes a new instance of the <see cref="NoVideoInTimeSpanDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            public NoVideoInTimeSpanDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Exception thrown when a REST API call returns an error.
        /// </summary>
        [Serializable]
        [ExcludeFromCodeCoverage]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Api")]
        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        public class RestApiDRARIVELException : DRARIVELException
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RestApiDRARIVELException"/> class.
            /// </summary>
            /// <param name="message">The message.</param>
            public RestApiDRARIVELException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="RestApiDRARIVELException"/> class.
            /// </summary>
            /// <param name="info">The data for serializing or deserializing the object.</param>
            /// <param name="context">Description of the source and destination of the specified serialized stream.</param>
            protected RestApiDRARIVELException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
}
