// Stand-in for the HttpServer library's MVC request controller: the web server hands each request to
// a controller, which answers it from its public methods.
namespace HttpServer.MVC.Controllers
{
    public abstract class RequestController
    {
        protected RequestController()
        {
        }

        protected RequestController(RequestController controller)
        {
        }

        /// <summary>The request being answered; the web server sets it before calling a method.</summary>
        public HttpRequest Request { get; set; }
    }
}
