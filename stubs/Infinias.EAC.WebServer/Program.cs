// Stand-in for the access-control web server that hosts web-server plug-ins (not here, not served):
// the host's part only. It composes the plug-ins of an assembly that export the given contract
// through MEF, starts each controller, and answers each request ("VERB /vendor/plugin/Controller/Action?args")
// on a clone of the controller whose public method is named VERB + Controller + Action. A pending
// page is followed as the server's page does: its progress method is posted again until it is done.
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using HttpServer;
using HttpServer.MVC.Controllers;
using Infinias.EAC.RuleAction.WebServerPlugin;

namespace Infinias.EAC.WebServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Infinias.EAC.WebServer.exe PLUGIN.dll CONTRACTNAME [\"VERB /path?args\" ...]");
                return 1;
            }
            var container = new CompositionContainer(new AssemblyCatalog(Assembly.LoadFrom(System.IO.Path.GetFullPath(args[0]))));
            var controllers = container.GetExportedValues<IWebServerPlugin>(args[1]).SelectMany(p => p.Controllers).ToList();
            foreach (var controller in controllers)
                controller.GetType().GetMethod("BeginDiscoverDevice").Invoke(controller, null);
            Console.WriteLine("Loaded: " + string.Join(", ", controllers.Select(c => c.GetType().FullName)));

            foreach (string request in args.Skip(2))
            {
                string[] verbAndPath = request.Split(new[] { ' ' }, 2);
                string answer = Answer(controllers, verbAndPath[0], verbAndPath[1]);
                Match pending;
                while ((pending = Regex.Match(answer, "data-page=\"CreatePending\".*name=\"PendingDeviceId\" value=\"([^\"]*)\".*name=\"ProgressMethod\" value=\"([^\"]*)\"")).Success)
                {
                    Console.WriteLine(verbAndPath[0] + " " + verbAndPath[1] + " -> " + answer);
                    Thread.Sleep(1000);
                    verbAndPath = new[] { "POST", pending.Groups[2].Value + "?PendingDeviceId=" + pending.Groups[1].Value };
                    answer = Answer(controllers, verbAndPath[0], verbAndPath[1]);
                }
                Console.WriteLine(verbAndPath[0] + " " + verbAndPath[1] + " -> " + answer);
            }
            return 0;
        }

        private static string Answer(System.Collections.Generic.List<RequestController> controllers, string verb, string pathAndArgs)
        {
            string[] parts = pathAndArgs.Split(new[] { '?' }, 2);
            string[] segments = parts[0].Trim('/').Split('/');
            string methodName = verb.Substring(0, 1).ToUpperInvariant() + verb.Substring(1).ToLowerInvariant() + string.Concat(segments.Skip(2));
            foreach (var controller in controllers)
            {
                MethodInfo method = controller.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method == null)
                    continue;
                var clone = (RequestController)((ICloneable)controller).Clone();
                var input = HttpInput.Parse(parts.Length > 1 ? parts[1] : string.Empty);
                clone.Request = verb.ToUpperInvariant() == "GET" ? new HttpRequest { QueryString = input } : new HttpRequest { Form = input };
                try
                {
                    return "200 " + method.Invoke(clone, null);
                }
                catch (TargetInvocationException ex)
                {
                    return "500 " + ex.InnerException.Message;
                }
            }
            return "404 " + methodName;
        }
    }
}
