/*
 * Runs the recorder's SMTP server on a loopback port and has a client mail it the way a camera
 * reports an event. The recipient's local part is a driver id. The server asks the parser factory
 * for that driver's SMTP parser, passes the parser the message body, and sends the parsed event on
 * to the event processor. A single Events object plays both the factory and the processor, and it
 * records what reaches it. The constructor prepares a folder with the OEM resources and the SNMP
 * configuration the recorder reads, and Dispose resets OEM resources before deleting that folder.
 */
extern alias RecordingServer;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using RecordingServer::VideoOS.Recorder.DriverEvent;
using RecordingServer::VideoOS.Recorder.DriverEvent.SMTP;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    public sealed class SmtpEventTests : IDisposable
    {
        /// <summary>
        /// The test mails "RCPT TO:&lt;DriverId@recorder&gt;" and later asserts that the server
        /// asked for this same id.
        /// </summary>
        private static readonly Guid DriverId = new Guid("5B1A6E0C-7D4F-4C2B-9E3A-1F8D6C5B4A30");

        /// <summary>The shipped OEM branding package (256), which the recorder's build copies beside it.</summary>
        private static readonly string ShippedResources = Path.Combine(Path.GetDirectoryName(typeof(SmtpEventTests).Assembly.Location),
            "..", "..", "..", "..", "..", "256_VideoOSVmsUtilities", "src", "Oem", "resources.xml");

        /// <summary>
        /// The folder is created as soon as the field is set, before the constructor body copies
        /// files into it.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Gives the same folder for any file name, so every configuration file the recorder looks
        /// for resolves into the test folder.
        /// </summary>
        private sealed class Folder : IApplicationFolderLocater
        {
            public string Path { get; set; }
            public string GetApplicationFolder(string fileName) => Path;
        }

        public SmtpEventTests()
        {
            // The unsigned OEM package that the recorder ships (demo mode), with the names the recorder's configuration paths take.
            File.Copy(ShippedResources, Path.Combine(_folder, "resources.xml"));
            // The recorder's SNMP agent configuration beside it (no trap settings).
            File.WriteAllText(Path.Combine(_folder, "SNMPAGNT.dll.config"), "<configuration/>");
            // The instance is not kept. Dispose resets OEM resources with the static Refresh while
            // the folder still exists.
            new OemResources(new Folder { Path = _folder });
        }

        public void Dispose()
        {
            OemResources.Refresh();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A driver's mail parser: a body line "EVENT id" is the event of the camera that sent it.
        /// </summary>
        private sealed class Parser : IDriverEventParser
        {
            /// <summary>
            /// CreateInstance returns this same object, so Open and Close on any returned parser
            /// share a single IsOpen flag.
            /// </summary>
            public bool IsOpen { get; private set; }
            public bool Open() { return IsOpen = true; }
            public void Close() { IsOpen = false; }
            public void Dispose() { }
            public IDriverEventParser CreateInstance() { return this; }

            /// <summary>
            /// Decodes the data as ASCII and trims it. Only text that starts with "EVENT " counts,
            /// and everything after those six characters becomes the result. The subject line, the
            /// blank line and a lone "." are rejected.
            /// </summary>
            public bool ParseData(byte[] data, out string eventResultXml)
            {
                string line = Encoding.ASCII.GetString(data).Trim();
                eventResultXml = line.StartsWith("EVENT ", StringComparison.Ordinal) ? line.Substring(6) : null;
                return eventResultXml != null;
            }

            public bool ParseEventResult(string eventResultXml, out string eventXmlFragment, out string continueAction, out string savePath)
            {
                // Wraps the result in an event element: "motion-started" becomes <event
                // id="motion-started" />, the exact string the test expects.
                eventXmlFragment = "<event id=\"" + eventResultXml + "\" />";
                continueAction = "true";
                savePath = null;
                return true;
            }

            public bool ParseEventXmlFragmentInformation(string eventXmlFragment, out string sourceType, out string sourceId, out string eventId)
            {
                // Every event is attributed to the same source, and the fragment itself serves as
                // the event id.
                sourceType = "device";
                sourceId = "1";
                eventId = eventXmlFragment;
                return true;
            }
        }

        private sealed class Events : IEventParserFactory, IEventDataLookupProcessor
        {
            /// <summary>
            /// Set when the processor receives an event, so the test can wait for processing to
            /// finish after the SMTP session has closed.
            /// </summary>
            public readonly ManualResetEventSlim Raised = new ManualResetEventSlim();
            public Guid RequestedDriver;
            public string Event;
            /// <summary>
            /// No TCP parser exists, so only the SMTP path can raise an event here.
            /// </summary>
            public IDriverEventParser CreateTcpParser(Guid driverId) { return null; }
            public IDriverEventParser CreateSmtpParser(Guid driverId) { RequestedDriver = driverId; return new Parser(); }
            public void ProcessEventData(string sourceType, string sourceId, string eventXmlFragment) { Event = eventXmlFragment; Raised.Set(); }
        }

        /// <summary>
        /// The null case sends the event line alone. The ".." case sends a body line of one dot,
        /// which SMTP dot-stuffing doubles so it is not taken as the end of the data.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("..")] // a body line of one dot, sent dot-stuffed
        public void CameraMailRaisesTheEventItsDriverMapsItTo(string bodyLine)
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped so the
            // SMTP server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var events = new Events();
            var server = new SMTPServer(events, events) { Enabled = true, Port = port, MaxSessions = 2, CommandIdleTimeOut = 10000, MaxMessageSize = 100000, MaxRecipients = 5 };
            server.Start(false);
            try
            {
                using (var client = new TcpClient("127.0.0.1", port))
                using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
                using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    // 220 is the server's greeting, which the client must read before it sends any
                    // command.
                    Assert.StartsWith("220", reader.ReadLine());
                    foreach (string command in new[] { "HELO camera", "MAIL FROM:<camera@127.0.0.1>", "RCPT TO:<" + DriverId + "@recorder>", "DATA" })
                    {
                        writer.WriteLine(command);
                        // Each reply is read and discarded so that client and server stay in step;
                        // only the replies that matter are checked.
                        reader.ReadLine();
                    }
                    writer.WriteLine("Subject: motion");
                    writer.WriteLine();
                    if (bodyLine != null)
                    {
                        writer.WriteLine(bodyLine);
                    }
                    // The event line follows any stuffed dot, so the test shows the parser still
                    // sees it after the server has undone the stuffing.
                    writer.WriteLine("EVENT motion-started");
                    writer.WriteLine(".");
                    // 250 after the final "." means the server accepted the message, and 221 below
                    // confirms QUIT.
                    Assert.StartsWith("250", reader.ReadLine());
                    writer.WriteLine("QUIT");
                    Assert.StartsWith("221", reader.ReadLine());
                }

                // The event may arrive after the session ends, so the test waits up to ten seconds
                // for it.
                Assert.True(events.Raised.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(DriverId, events.RequestedDriver);
                Assert.Equal("<event id=\"motion-started\" />", events.Event);
            }
            finally
            {
                // The server is stopped even when an assertion fails, which frees the port.
                server.Stop();
            }
        }
    }
}
