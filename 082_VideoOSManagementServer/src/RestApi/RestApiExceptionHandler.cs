/*
 * Web API exception handler that turns an unhandled exception into a UTF-8 JSON response, using
 * the status code and body from ExceptionHandling.ConvertToErrorModel.
 */
using System.Net.Http;
using System.Text;
using System.Web.Http.ExceptionHandling;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;

namespace VideoOS.Management.Server.RestApi
{
    public class RestApiExceptionHandler : ExceptionHandler
    {
        public override void Handle(ExceptionHandlerContext context)
        {
            // With a null context nothing is set, and the handler returns without producing a
            // result.
            if (context != null)
            {
                ErrorModel errorModel = ExceptionHandling.ConvertToErrorModel(context.Exception);

                StringContent payload = new StringContent(errorModel.Serialize(), Encoding.UTF8, "application/json");

                // The status code on the response is the one the error model chose, so the HTTP
                // status and the JSON body always come from the same mapping.
                context.Result = new UnhandledExceptionResult(
                    new HttpResponseMessage(errorModel.HttpCode)
                    {
                        Content = payload
                    });
            }
        }
    }
}
