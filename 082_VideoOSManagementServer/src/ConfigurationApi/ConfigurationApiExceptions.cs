using System;
using VideoOS.Management.Common;
using ServerException = VideoOS.Common.Integration.ServerException;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A fault of the server's own data or flow (a stored task or device that cannot be read as expected).
    /// The REST API answers it as it answers every ServerException.
    /// </summary>
    [Serializable]
    public class InternalServerException : ServerException
    {
        public InternalServerException()
        {
        }

        public InternalServerException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A fault inside the Configuration API (a stored value it cannot map, a server it depends on that does not answer).
    /// </summary>
    [Serializable]
    public class InternalConfigurationApiException : ServerException
    {
        public InternalConfigurationApiException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// How the Configuration API hands the business layer's exceptions on to its callers.
    /// </summary>
    public static class ConfigurationApiExceptionUtilities
    {
        public static ServerException CreateServerException(Exception ex)
        {
            return new ServerException(ex.Message, ex);
        }

        /// <summary>
        /// The business layer's own exceptions (database and VMO errors) become server exceptions with their
        /// message; every other exception (argument, access, path, property faults) is passed on as it is.
        /// </summary>
        public static Exception HandleException(Exception ex)
        {
            return ex is VmoServerException ? CreateServerException(ex) : ex;
        }
    }
}
