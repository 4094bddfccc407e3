namespace VideoOS.Common.Integration.WebApi
{
    using System.Net;
    using System.Net.Http;
    using System.Web.Http.ExceptionHandling;

    /// <summary>
    /// Global exception handler for Web Api pipeline.
    /// </summary>
    public class GlobalExceptionHandler : ExceptionHandler
    {
        /// <summary>
        /// Handler exceptions occured in Web Api.
        /// <remarks>Handler is invoked only for unhandled exceptions</remarks>
        /// </summary>
        /// <param name="context">Handle context.</param>
        public override void Handle(ExceptionHandlerContext context)
        {
            // A null context is ignored, leaving the pipeline's default unhandled-exception
            // behaviour in place.
            if (context != null)
            {
                // Only a bare 500 status is returned, so no exception detail reaches the caller.
                context.Result = new UnhandledExceptionResult(new HttpResponseMessage(HttpStatusCode.InternalServerError));
            }
        }
    }
}
