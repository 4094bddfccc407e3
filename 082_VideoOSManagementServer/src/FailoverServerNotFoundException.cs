using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// The exception that is thrown when the failover server is not found.
  /// </summary>
  [Serializable]
  [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
  public class FailoverServerNotFoundException : AdministrationSubsystemException
  {
    /// <summary>
    /// Gets the default error code.
    /// </summary>
    protected override int ErrorCodeDefault
    {
      get
      {
        // This number is returned as the error code unless a derived type overrides it.
        return 60307;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FailoverServerNotFoundException"/> class.
    /// </summary>
    public FailoverServerNotFoundException()
      : base(VmoResources.VMO60307)
    {
    }
  }
}
