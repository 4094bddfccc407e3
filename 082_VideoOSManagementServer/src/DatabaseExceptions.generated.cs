/*
 * Defines six exception types for patrolling profile failures. Each derives from
 * AdministrationSubsystemException and is tied to one SQL error number from 64100 to 64105. Every
 * type has the same shape: a constructor marked with SqlError that builds the exception from a
 * DatabaseException and a DatabaseError, the three standard exception constructors, the protected
 * serialization constructor, and an ErrorCodeDefault override that returns the same number as its
 * SqlError attribute. PatrollingProfile.cs throws three of these types through their parameterless
 * constructors: PatrollingProfileNotFoundException, RemoveNonExistingPatrollingProfileException
 * and PatrollingProfilePtzNotSupportedException.
 */
using VideoOS.Utilities.Database;
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The Serializable attribute and the protected (SerializationInfo, StreamingContext)
    /// constructor form the pair the .NET formatter needs to rebuild the exception on the receiving
    /// side.
    /// </summary>
    [Serializable]
    public class PatrollingProfileCreationException : AdministrationSubsystemException
    {

/// <summary>
/// The message comes from databaseError.FormatMessage(), and ex becomes the inner exception through
/// the (string, Exception) constructor; the body then copies databaseError.Number into ErrorCode.
/// The SqlError value 64100 equals the ErrorCodeDefault value below, so the attribute and the
/// default code must be changed together.
/// </summary>
[SqlError(64100)]
public PatrollingProfileCreationException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        /// <summary>
        /// Leaves the message and inner exception at the base class defaults; ErrorCode is not
        /// assigned here.
        /// </summary>
        public PatrollingProfileCreationException()
        { }

        public PatrollingProfileCreationException(string message)
            : base(message)
        { }

        public PatrollingProfileCreationException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected PatrollingProfileCreationException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64100; } }
    }
}

namespace VideoOS.Management.Server
{
    [Serializable]
    public class PatrollingProfilePtzNotSupportedException : AdministrationSubsystemException
    {

/// <summary>
/// Tagged with 64101, matching ErrorCodeDefault; the message and inner exception come from the
/// database error in the same way as for the other types.
/// </summary>
[SqlError(64101)]
public PatrollingProfilePtzNotSupportedException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        /// <summary>
        /// PatrollingProfile.ValidatePatrollingCore throws this form when the device is not a
        /// camera, or when its PTZ presets are disabled or have no configuration.
        /// </summary>
        public PatrollingProfilePtzNotSupportedException()
        { }

        public PatrollingProfilePtzNotSupportedException(string message)
            : base(message)
        { }

        public PatrollingProfilePtzNotSupportedException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected PatrollingProfilePtzNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64101; } }
    }
}

namespace VideoOS.Management.Server
{
    [Serializable]
    public class PatrollingProfileUpdateException : AdministrationSubsystemException
    {

/// <summary>
/// Tagged with 64102, matching ErrorCodeDefault for this type.
/// </summary>
[SqlError(64102)]
public PatrollingProfileUpdateException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        public PatrollingProfileUpdateException()
        { }

        public PatrollingProfileUpdateException(string message)
            : base(message)
        { }

        public PatrollingProfileUpdateException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected PatrollingProfileUpdateException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64102; } }
    }
}

namespace VideoOS.Management.Server
{
    [Serializable]
    public class PatrollingProfileRenameException : AdministrationSubsystemException
    {

/// <summary>
/// Tagged with 64103, the value ErrorCodeDefault returns for this type.
/// </summary>
[SqlError(64103)]
public PatrollingProfileRenameException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        public PatrollingProfileRenameException()
        { }

        public PatrollingProfileRenameException(string message)
            : base(message)
        { }

        public PatrollingProfileRenameException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected PatrollingProfileRenameException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64103; } }
    }
}

namespace VideoOS.Management.Server
{
    [Serializable]
    public class RemoveNonExistingPatrollingProfileException : AdministrationSubsystemException
    {

/// <summary>
/// Tagged with 64104, matching ErrorCodeDefault.
/// </summary>
[SqlError(64104)]
public RemoveNonExistingPatrollingProfileException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        /// <summary>
        /// PatrollingProfile.DeletePatrollingProfile throws this when the given id matches no
        /// stored profile.
        /// </summary>
        public RemoveNonExistingPatrollingProfileException()
        { }

        public RemoveNonExistingPatrollingProfileException(string message)
            : base(message)
        { }

        public RemoveNonExistingPatrollingProfileException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected RemoveNonExistingPatrollingProfileException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64104; } }
    }
}

namespace VideoOS.Management.Server
{
    [Serializable]
    public class PatrollingProfileNotFoundException : AdministrationSubsystemException
    {

/// <summary>
/// Tagged with 64105, matching ErrorCodeDefault.
/// </summary>
[SqlError(64105)]
public PatrollingProfileNotFoundException(DatabaseException ex, DatabaseError databaseError)
    : this(databaseError.FormatMessage(), ex)
{
    if (databaseError == null)
    {
        throw new ArgumentNullException("databaseError");
    }
    ErrorCode = databaseError.Number;
}

        /// <summary>
        /// PatrollingProfile.UpdatePatrollingProfile throws this when the profile to update cannot
        /// be read by its id.
        /// </summary>
        public PatrollingProfileNotFoundException()
        { }

        public PatrollingProfileNotFoundException(string message)
            : base(message)
        { }

        public PatrollingProfileNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }
    
        // Constructor needed for serialization when exception propagates from a remoting server to the client.
        protected PatrollingProfileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }

// Override the exception code.
protected override int ErrorCodeDefault { get { return 64105; } }
    }
}
