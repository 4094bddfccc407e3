/*
 * Decides whether an HTTP reply should be read. A 412 or 503 status is logged as an error with a
 * fixed explanation and the response details, and is rejected. Any other status is accepted.
 */
using System.Net;
using System.Net.Http;
using VideoOS.Utilities.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public class HTTPErrorHandler : IHTTPErrorHandler
    {
        private readonly ILogger _logger;

        public HTTPErrorHandler(ILogger logger)
        {
            logger.NullCheck();
            _logger = logger;
        }

        public bool Handle(HttpResponseMessage message)
        {
            message.NullCheck();
            var errorString = string.Empty;
            switch ((int)message.StatusCode)
            {
                case (int)HttpStatusCode.PreconditionFailed:
                    errorString = "Keys missing or checksum invalid";
                    break;
                case (int)HttpStatusCode.ServiceUnavailable:
                    errorString = "Database connectivity issue";
                    break;
            }
            if (errorString != string.Empty)
            {
                // HttpResponseMessage.ToString includes the status code, reason phrase, version
                // and headers, so these appear in the log.
                errorString += $"\nAdditional http information : {message}";
                _logger.Log(true, errorString);
                return false;
            }
            return true;
        }
    }

}
