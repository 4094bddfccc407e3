using System;
using System.Web;
using System.Web.Http;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The web application (Global.asax): it registers the REST API's routes and filters, starts the application's periodic work, stops the application's shared objects when the
    /// application ends, and shuts the application down after a critical error (the process is
    /// out of memory), refusing the calls that are still running.
    /// </summary>
    public class GeminiHttpApplication : HttpApplication
    {
        private static volatile bool s_shutdownReceived;

        internal static void ThrowIfShutdownReceived()
        {
            if (s_shutdownReceived)
                throw new ShutdownException();
        }

        internal void InitiateShutdownIfNecessary(Exception ex)
        {
            if (!(ex is OutOfMemoryException))
                return;
            s_shutdownReceived = true;
            HttpRuntime.UnloadAppDomain();
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            GlobalConfiguration.Configure(RestApi.WebApiConfig.Register);
            GeminiApplicationCore.Start();
        }

        protected void Application_End(object sender, EventArgs e)
        {
            GeminiApplicationCore.Stop();
        }
    }
}
