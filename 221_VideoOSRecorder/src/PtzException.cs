/*
 * Carries a PTZ failure together with a PtzErrorDetail code, and keeps that code across
 * ISerializable-based serialization. Constructors that take no errorDetail leave ErrorDetail at
 * the enum's default zero value. The serialization constructor reads the value back under the same
 * "ErrorDetail" key that GetObjectData writes, so the two names must stay identical for a round
 * trip to work.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Exception of Ptz.
    /// </summary>
    [Serializable]
    public class PtzException : Exception
    {
        /// <summary>
        /// Gets a detailed error on the PtzException.
        /// </summary>
        /// <value>The error detail.</value>
        /// <message>
        /// For detailed description of enumerations reach the appropriate enumeration part of this document.
        /// </message>
        public PtzErrorDetail ErrorDetail { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <message>
        /// The default constructor of PtzException.
        /// </message>
        public PtzException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <message>
        /// This constructor creates a new instance of PtzException.
        /// </message>
        public PtzException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public PtzException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorDetail">The detailed error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public PtzException(string message, PtzErrorDetail errorDetail, Exception inner)
            : base(message, inner)
        {
            // The detail is set after the base constructor has stored the message and inner
            // exception; it is the only state this class adds to the base.
            ErrorDetail = errorDetail;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="errorDetail">The detailed error.</param>
        /// <message>
        /// This constructor creates a new instance of PtzException initialized to a specified error
        /// </message>
        public PtzException(string message, PtzErrorDetail errorDetail)
            : base(message)
        {
            // Same as the three-argument form but with no inner exception, so InnerException stays
            // null.
            ErrorDetail = errorDetail;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/>
        /// that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/>
        /// that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info"/> parameter is a null reference.</exception>
        protected PtzException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the code as an Int32 and casts it back to the enum, matching the int written
            // in GetObjectData. A stream without this entry makes GetInt32 throw
            // SerializationException, so data written without the key cannot be read back.
            ErrorDetail = (PtzErrorDetail)info.GetInt32("ErrorDetail");
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/>
        /// that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/>
        /// that contains contextual information about the source or destination.</param>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="*AllFiles*" PathDiscovery="*AllFiles*"/>
        /// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture="neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="SerializationFormatter"/>
        /// </PermissionSet>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"/> is a null reference (Nothing in Visual Basic).</exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Checked before AddValue, so a null info yields an ArgumentNullException naming the
            // parameter instead of a NullReferenceException from the first call on it.
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // Stored as int rather than as the enum type, and the cast in the serialization
            // constructor depends on this. For example, a detail whose underlying value is 3 is
            // written as 3 and read back as (PtzErrorDetail)3.
            info.AddValue("ErrorDetail", (int)ErrorDetail);

            // The base call adds the standard exception fields, such as message, inner exception
            // and stack trace, to the same info object after the detail.
            base.GetObjectData(info, context);
        }
    }
}
