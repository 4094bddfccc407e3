/*
 * Runs the analytics events plug-in end to end. The test installs a recording host and a stored
 * site configuration holding one camera, the receiver's settings and one configured event. It then
 * loads and initialises the plug-in and its service background plug-in, and posts events over TCP
 * to the receiver's port. A valid event is answered with 200 and raised to the host with the
 * camera's name and both descriptions joined; malformed XML gets 400 and raises nothing. Serialize
 * and Post also build the request bodies that AlarmManagerTests uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using VideoOS.Analytics.Events.Admin;
using VideoOS.Analytics.Events.Server;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Tests.GenericEvents;
using Xunit;

namespace VideoOS.Tests.AnalyticsEvents
{
    /// <summary>The site's stored analytics events, the receiver's settings and one camera.</summary>
    internal class AnalyticsSiteConfiguration : StoredSiteConfiguration
    {
        public static readonly Guid EventKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");
        public static readonly Guid SettingsKind = new Guid("4DE695A0-B30A-4F0F-B25E-EE353528DC02");

        public Item Camera { get; } = new Item(new FQID(Site, Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera), "Entrance camera");
        /// <summary>
        /// Settable so the test can fill in the port after it has found a free one.
        /// </summary>
        public GeneralSettingsItem Settings { get; set; }

        /// <summary>
        /// Resolves only the camera's object id; any other item is unknown to the site.
        /// </summary>
        public override Item GetItem(FQID fqid) => fqid.ObjectId == Camera.FQID.ObjectId ? Camera : null;
        /// <summary>
        /// Returns the receiver settings for their kind regardless of plug-in or object id, and
        /// nothing for other kinds.
        /// </summary>
        public override Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId) => itemKind == SettingsKind ? Settings : null;
    }

    [Collection("EnvironmentManager.Instance")]
    public class AnalyticsEventsTests
    {
        private static readonly Guid PluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");

        internal static string Serialize(AnalyticsEvent analyticsEvent)
        {
            var stream = new MemoryStream();
            new DataContractSerializer(typeof(AnalyticsEvent)).WriteObject(stream, analyticsEvent);
            // DataContractSerializer writes UTF-8 to the stream, so the bytes are decoded with the
            // same encoding.
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Content-Length counts UTF-8 bytes, not characters, so content with non-ASCII text is
        /// still measured right; an "é" adds 2 to the length.
        /// </summary>
        internal static string Post(string content) =>
            "POST / HTTP/1.1\r\nContent-Type: text/xml\r\nContent-Length: " + Encoding.UTF8.GetByteCount(content) + "\r\n\r\n" + content;

        [Fact]
        public void AnEventPostedToTheReceiverIsRaisedForItsCameraAndMalformedXmlIsAnsweredWithItsError()
        {
            var host = new RecordingServiceHost();
            var site = new AnalyticsSiteConfiguration();
            // Both statics are set before PluginManager.Initialize, so the plug-ins see this host
            // and site from the start.
            EnvironmentManager.Instance = host;
            VideoOS.Platform.Configuration.Instance = site;
            int port = GenericEventsTests.FreePort();
            site.Settings = new GeneralSettingsItem(new FQID(StoredSiteConfiguration.Site, Guid.Empty, AnalyticsSiteConfiguration.SettingsKind, FolderType.No, AnalyticsSiteConfiguration.SettingsKind))
            {
                ServiceEnabled = true,
                Port = port,
                SecurityEnabled = false
            };
            site.PluginItems.Add(new AnalyticsEventItem(new FQID(StoredSiteConfiguration.Site, Guid.Empty, Guid.NewGuid(), FolderType.No, AnalyticsSiteConfiguration.EventKind))
            {
                Name = "Person loitering",
                Description = "Someone stays at the door."
            });

            // As the event server does: load the plug-ins, initialise them and start their service background plug-ins.
            PluginManager.Initialize(false);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(PluginId);
            plugin.Init();
            // Single fails unless exactly one background plug-in targets the service environment.
            var backgroundPlugin = plugin.BackgroundPlugins.Single(b => b.TargetEnvironments.Contains(EnvironmentType.Service));
            backgroundPlugin.Init();
            try
            {
                var analyticsEvent = new AnalyticsEvent
                {
                    EventHeader = new EventHeader
                    {
                        ID = Guid.NewGuid(),
                        Timestamp = DateTime.UtcNow,
                        Message = "Person loitering",
                        Source = new EventSource { FQID = site.Camera.FQID }
                    },
                    Description = "Seen for 60 seconds."
                };
                // The receiver answers 200 with an empty body and closes the connection, which is
                // what lets Exchange read to the end.
                Assert.Equal("HTTP/1.1 200 OK\r\nConnection: Close\r\nContent-Length: 0\r\n\r\n", Exchange(port, Post(Serialize(analyticsEvent))));
                var raised = (AnalyticsEvent)host.Messages.Single(m => m.MessageId == "Server.NewEventCommand").Data;
                Assert.Equal("Person loitering", raised.EventHeader.Message);
                Assert.Equal("Entrance camera", raised.EventHeader.Source.Name);
                // The raised description is the configured one, then two line breaks, then the
                // posted one.
                Assert.Equal("Someone stays at the door." + Environment.NewLine + Environment.NewLine + "Seen for 60 seconds.", raised.Description);

                // A body cut off after the opening header element is refused as invalid content.
                string reply = Exchange(port, Post("<AnalyticsEvent xmlns=\"urn:calbevia-systems\"><EventHeader>"));
                Assert.StartsWith("HTTP/1.1 400 Bad Request", reply);
                Assert.Contains("Error: Invalid data content. Error: ", reply);
                // An error text that holds a brace (here the name that the parser refuses) is answered too.
                Assert.StartsWith("HTTP/1.1 400 Bad Request", Exchange(port, Post("<{x}/>")));
                // Neither refused request raised an event; the one raised event comes from the
                // first post.
                Assert.Single(host.Messages, m => m.MessageId == "Server.NewEventCommand");
            }
            finally
            {
                // Runs in finally, closing the background plug-in and then the plug-in even when
                // an assertion has failed.
                backgroundPlugin.Close();
                plugin.Close();
            }
        }

        /// <summary>Sends a request to the receiver on this machine and returns its whole answer.</summary>
        private static string Exchange(int port, string request)
        {
            // Up to 51 connection attempts, 100 ms apart and about 5 s in all, give the listener
            // time to start. The 51st SocketException is no longer caught and fails the test.
            for (int attempt = 0; ; ++attempt)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        // A read blocks for at most 15 s, so a receiver that never answers fails
                        // the test instead of hanging it.
                        client.ReceiveTimeout = 15000;
                        byte[] bytes = Encoding.UTF8.GetBytes(request);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                        // Reads until the receiver closes the connection, which gives the whole
                        // answer.
                        return new StreamReader(client.GetStream(), Encoding.UTF8).ReadToEnd();
                    }
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
