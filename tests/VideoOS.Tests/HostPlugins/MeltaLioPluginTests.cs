/*
 * Composes the web-server plug-in through MEF from its own assembly, takes its single
 * ServerController and answers each request on a clone carrying that request's form and query.
 * Creating a server starts a connection that is polled for progress until it fails. An unknown
 * device id is refused.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading;
using Calbevia.MeltaLio;
using HttpServer;
using Infinias.EAC.RuleAction.WebServerPlugin;
using Xunit;

namespace VideoOS.Tests.HostPlugins
{
    /// <summary>
    /// The MeltaLio web-server plug-in (289) composed through MEF as the access-control web server does,
    /// its requests answered on clones of its controllers.
    /// </summary>
    public class MeltaLioPluginTests
    {
        private static ServerController ComposeServerController()
        {
            // The export is found by its contract name within the plug-in assembly only. Single
            // fails if the plug-in offers no ServerController or more than one.
            var container = new CompositionContainer(new AssemblyCatalog(typeof(CalbeviaMeltaLio).Assembly));
            var plugin = container.GetExportedValue<IWebServerPlugin>("CalbeviaMeltaLio");
            var controller = plugin.Controllers.OfType<ServerController>().Single();
            // Discovery is started before any request is answered.
            controller.BeginDiscoverDevice();
            return controller;
        }

        private static ServerController Request(ServerController controller, string form, string query)
        {
            // A clone per request keeps each request's input apart. The pending device created on
            // one clone is still found by the next, so that state is not held on the clone alone.
            var clone = (ServerController)controller.Clone();
            clone.Request = new HttpRequest { Form = HttpInput.Parse(form), QueryString = HttpInput.Parse(query) };
            return clone;
        }

        [Fact]
        public void CreatingAServerListsItsCamerasFromTheSdkAndAnswersItsOwnErrorWhenThereAreNone()
        {
            var controller = ComposeServerController();

            string pending = Request(controller, "IPAddress=127.0.0.1:1&Username=operator&Password=secret", "").PostServerCreate();
            Assert.Contains("Connecting to 127.0.0.1:1", pending);

            string answer;
            int polls = 0;
            // Polls every 200 ms while the answer says to wait, for at most 300 polls, about a
            // minute.
            do
            {
                Thread.Sleep(200);
                answer = Request(controller, "PendingDeviceId=127-0-0-1-1", "").PostServerCreateProgress();
            }
            while (answer.Contains("Please wait") && ++polls < 300);

            Assert.Contains("Failed to connect to system.", answer);
            // With no connected system, the instance list is an empty but successful JSON answer.
            Assert.Contains("{ \"success\":true, \"data\":[], \"errorList\":null }", Request(controller, "", "").GetServerInstancesNames());
        }

        [Fact]
        public void ARequestForAnUnknownDeviceIsRefused()
        {
            var controller = ComposeServerController();

            // The refusal is a plain Exception whose message names the device id.
            var error = Assert.Throws<Exception>(() => Request(controller, "", "deviceId=unknown&format=json").GetServerCameras());

            Assert.Equal("Device Id unknown is not a valid device id.", error.Message);
        }
    }
}
