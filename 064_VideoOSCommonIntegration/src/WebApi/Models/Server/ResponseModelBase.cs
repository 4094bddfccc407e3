/*
 * Base response holding an application error code and a message.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ResponseModelBase
    {
        public ApplicationErrorCode ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
