/*
 * Registers a web server plugin through MEF under the export name CalbeviaMeltaLio. The
 * constructor builds one discovery controller and one server controller, and the Controllers
 * property hands that same list to the host.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Infinias.EAC.RuleAction.WebServerPlugin;
using HttpServer.MVC.Controllers;

namespace Calbevia.MeltaLio
{
    [Export("CalbeviaMeltaLio", typeof(IWebServerPlugin))]
    public class CalbeviaMeltaLio : IWebServerPlugin
    {
        private List<RequestController> _controllers;

        public CalbeviaMeltaLio()
        {
            _controllers = new List<RequestController>();
            _controllers.Add(new DiscoveryController());
            _controllers.Add(new ServerController());
        }

        public IList<RequestController> Controllers
        {
            get { return _controllers; }
        }
    }
}
