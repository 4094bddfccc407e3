using System;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The Configuration API's argument faults (REST answers them as bad requests).
    /// </summary>
    internal static class ExceptionFactory
    {
        internal static ArgumentNullException CreateArgumentNullException(string parameterName)
        {
            return new ArgumentNullException(parameterName);
        }
    }
}
