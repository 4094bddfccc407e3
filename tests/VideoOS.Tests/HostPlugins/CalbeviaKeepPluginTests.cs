using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lanmerel.Keep.Windows.Contracts.VideoPlayer;
using Newtonsoft.Json;
using Xunit;

namespace VideoOS.Tests.HostPlugins
{
    /// <summary>
    /// The Keep app's Calbevia video-player plug-in (005), composed through MEF from its assembly as the app
    /// composes its plug-ins, and called as the app's contract says.
    /// </summary>
    public class CalbeviaKeepPluginTests
    {
        private static IVideoPlayerPlugin ComposePlugin()
        {
            // The plug-in's exported part from its assembly (its WPF login window, which Mono cannot load, is not scanned).
            Type part = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lanmerel.Keep.Windows.Plugins.Calbevia.dll"))
                .GetType("Lanmerel.Keep.Windows.Plugins.Calbevia.CalbeviaPlugin");
            var catalog = new TypeCatalog(part);
            var container = new CompositionContainer(catalog);
            return container.GetExportedValues<IVideoPlayerPlugin>().Single();
        }

        private static string ClosedPortAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Runs the call and answers the first message box that it shows; gives the box's text (Mono's
        /// message box draws it, so it is read from its field), or null when none showed.
        /// </summary>
        private static string RunAndReadMessage(Action call)
        {
            string message = null;
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (box != null)
                {
                    user.Stop();
                    message = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as string;
                    box.Close();
                }
            };
            user.Start();
            call();
            user.Stop();
            return message;
        }

        [Fact]
        public void ACameraOfAServerOnAClosedPortEndsInThePluginsLoginError()
        {
            VideoOS.Platform.SDK.Environment.Initialize();
            IVideoPlayerPlugin plugin = ComposePlugin();
            string server = ClosedPortAddress();
            // The credentials that the app kept for the server, handed back as the plug-in saved them.
            plugin.SetUserCredentials(JsonConvert.SerializeObject(new
            {
                UserCredentials = new[] { new { Server = server, Authentication = "Basic authentication", Username = "operator", Password = "secret" } }
            }));
            var camera = new Camera { Id = Guid.NewGuid().ToString(), CommonName = "Entrance", Metadata = JsonConvert.SerializeObject(new { Server = server }) };

            string message = RunAndReadMessage(() => plugin.SetCameraAsync(camera).Wait());

            Assert.Equal("Calbevia", plugin.PluginName);
            Assert.Equal("Unable to connect to the remote server. Please check the server address, username and password.", message);
            Assert.False(VideoOS.Platform.SDK.Environment.IsServerConnected(new Uri(server)));
        }
    }
}
