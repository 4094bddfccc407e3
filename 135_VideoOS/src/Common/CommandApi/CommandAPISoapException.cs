/*
 * Serializable command API exception that adds public error number, error code, sub-error number
 * and FaultCode values; no constructor sets them, so they stay at their defaults until assigned.
 */
namespace VideoOS.Common.CommandApi
{
    [System.Serializable()]
    public class CommandAPISoapException : VideoOS.Common.CommandApi.CommandAPIException
    {
        public int ErrorNumber;
        public int ErrorCode;
        public VideoOS.Common.CommandApi.FaultCode FaultCode;

        public CommandAPISoapException() : base()
        {
        }

        public CommandAPISoapException(string message) : base(message)
        {
        }
        
        public CommandAPISoapException(string message, System.Exception inner) : base(message, inner)
        {
        }

        public int SubErrorNumber { get; set; }
    }
}
