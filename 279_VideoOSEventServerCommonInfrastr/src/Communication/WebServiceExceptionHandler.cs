namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    public class WebServiceExceptionHandler : VideoOS.WebService.Common.IWebServiceManagerExceptionHandler
    {
        public bool HandleException(System.Exception ex)
        {
            // Always returns true for any exception passed in.
            return true;
        }
    }
}
