/*
 * Defines the exceptions used when secret handling fails, with SecretException as the base class
 * of the other two. Callers can catch the base class for any secret failure, or catch a subclass
 * for a specific case, as SecretHandler.SecretExists does with SecretNotFoundException.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IdentityServer.Common.Handlers
{
  [Serializable]
  public class SecretException : Exception
  {
    /// <summary>
    /// Used only by the parameterless constructor and the constructor that takes just an inner
    /// exception.
    /// </summary>
    private const string DefaultMessage = "An error occurred during handling of secret";

    public SecretException() : base(DefaultMessage) { }
    public SecretException(string message) : base(message) { }
    public SecretException(Exception innerException) : base(DefaultMessage, innerException) { }
    public SecretException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>
    /// Serialization constructor, needed so a [Serializable] exception can be rebuilt from
    /// serialized data.
    /// </summary>
    protected SecretException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  [Serializable]
  public class SecretNotFoundException : SecretException
  {
    /// <summary>
    /// Handed to the base constructor as an explicit message, so it replaces the base class's
    /// default text.
    /// </summary>
    private const string DefaultMessage = "The secret was not found";

    public SecretNotFoundException() : base(DefaultMessage) { }
    public SecretNotFoundException(string message) : base(message) { }
    /// <summary>
    /// FileSecretProvider uses this constructor to wrap a FileNotFoundException.
    /// </summary>
    public SecretNotFoundException(Exception innerException) : base(DefaultMessage, innerException) { }
    public SecretNotFoundException(string message, Exception innerException) : base(message, innerException) { }

    protected SecretNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }

  [Serializable]
  public class RemoveFileSecretException : SecretException
  {
    /// <summary>
    /// The default text is written inline here, and no constructor takes only an inner exception.
    /// </summary>
    public RemoveFileSecretException() : base("Unable to remove secret file") { }
    public RemoveFileSecretException(string message) : base(message) { }
    public RemoveFileSecretException(string message, Exception innerException) : base(message, innerException) { }

    protected RemoveFileSecretException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}
