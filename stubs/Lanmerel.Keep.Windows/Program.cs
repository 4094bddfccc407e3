// Example host standing for the Lanmerel Keep Windows app, which is not here: it composes the video-player
// plug-ins of an assembly through MEF (the parts that carry an Export), hands each the credentials that the
// app keeps for a server and sets a camera of that server, as the app's contract says, and no more.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Lanmerel.Keep.Windows.Contracts.VideoPlayer;
using Newtonsoft.Json;

namespace Lanmerel.Keep.Windows
{
    public static class Program
    {
        /// <summary>
        /// Lanmerel.Keep.Windows.exe PLUGIN.dll SERVER-ADDRESS USER PASSWORD
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: Lanmerel.Keep.Windows.exe PLUGIN.dll SERVER-ADDRESS USER PASSWORD");
                return 2;
            }
            var parts = Assembly.LoadFrom(args[0]).GetTypes().Where(t => t.GetCustomAttributes(typeof(ExportAttribute), false).Length > 0);
            using (var container = new CompositionContainer(new TypeCatalog(parts)))
            {
                foreach (IVideoPlayerPlugin plugin in container.GetExportedValues<IVideoPlayerPlugin>())
                {
                    Console.WriteLine("Plug-in: " + plugin.PluginName + " (" + plugin.PluginType + ")");
                    plugin.SaveUserCredentials += (sender, e) => Console.WriteLine("Plug-in asks to keep: " + JsonConvert.SerializeObject(e.UserCredentials));
                    plugin.SetUserCredentials(JsonConvert.SerializeObject(new
                    {
                        UserCredentials = new[] { new { Server = args[1], Authentication = "Basic authentication", Username = args[2], Password = args[3] } }
                    }));
                    plugin.SetCameraAsync(new Camera { Id = Guid.Empty.ToString(), Metadata = JsonConvert.SerializeObject(new { Server = args[1] }) }).Wait();
                    Console.WriteLine("Camera set");
                }
            }
            return 0;
        }
    }
}
