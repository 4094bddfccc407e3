/*
 * Checks how the analytics events receiver's request handler answers raw requests, and how its
 * settings decide which hosts may send. Settings builds a ServerSettingsManager with one
 * configured event. Handle feeds one request to a fresh AlarmManager as if it came from this
 * machine, and returns the result code with the error text for the tests to compare.
 */
using System;
using System.Collections.Generic;
using VideoOS.Analytics.Events.Admin;
using VideoOS.Analytics.Events.Server;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Tests.GenericEvents;
using Xunit;

namespace VideoOS.Tests.AnalyticsEvents
{
    [Collection("EnvironmentManager.Instance")]
    public class AlarmManagerTests
    {
        /// <summary>
        /// Enables the service on a fixed port with the given security flag and allowed hosts. It
        /// configures a single event named "Person loitering", the only message a request can be
        /// matched against.
        /// </summary>
        private static ServerSettingsManager Settings(bool securityEnabled, params string[] allowedHosts)
        {
            var settings = new ServerSettingsManager("XPCO");
            var fqid = new FQID(new ServerId("XPCO", "localhost", 80, Guid.NewGuid()), FolderType.No, AnalyticsSiteConfiguration.SettingsKind);
            settings.UpdateGeneralSettings(new GeneralSettingsItem(fqid) { ServiceEnabled = true, Port = 9090, SecurityEnabled = securityEnabled, AllowedHosts = allowedHosts });
            settings.UpdateAnalyticsEvents(new List<Item> { new AnalyticsEventItem(new FQID(fqid.ServerId, FolderType.No, AnalyticsSiteConfiguration.EventKind)) { Name = "Person loitering" } });
            return settings;
        }

        private static (AlarmManager.Result Result, string Error) Handle(string request)
        {
            string trace = string.Empty;
            // A new manager is made for each request, so no partial request carries over. The
            // trace starts empty and is discarded.
            AlarmManager.Result result = new AlarmManager(Settings(false)).HandleRequest(request, "127.0.0.1", out string error, ref trace);
            return (result, error);
        }

        [Fact]
        public void RequestsAreWaitedForUntilWholeAndRefusedWhenNotAnEventPost()
        {
            Assert.Equal((AlarmManager.Result.AlarmFormatError, "Invalid data"), Handle("GET / HTTP/1.1\r\n\r\n"));
            // The headers lack the closing blank line, so the request is still incomplete.
            Assert.Equal(AlarmManager.Result.AllNotReceived, Handle("POST / HTTP/1.1\r\nContent-Length: 10\r\n").Result);
            // Cutting "<Analytics" to "<Analyt" drops three characters from the body while
            // Content-Length still counts them. The body is therefore three bytes short, and the
            // handler waits for more.
            Assert.Equal(AlarmManager.Result.AllNotReceived, Handle(AnalyticsEventsTests.Post("<AnalyticsEvent/>").Replace("\r\n\r\n<Analytics", "\r\n\r\n<Analyt")).Result);
            Assert.Equal((AlarmManager.Result.AlarmFormatError, "Data content length is not set"), Handle("POST / HTTP/1.1\r\n\r\n<AnalyticsEvent/>"));

            // Plain XML (no HTTP) that does not parse may still be coming: it is reported as an XML error.
            (AlarmManager.Result result, string error) = Handle("<?xml version=\"1.0\"?><AnalyticsEvent");
            Assert.Equal(AlarmManager.Result.XmlFormatError, result);
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void AnEventWhoseMessageIsNoConfiguredAnalyticsEventIsNotRaised()
        {
            // An event registers its migration receiver with the host when it is created.
            EnvironmentManager.Instance = new RecordingServiceHost();
            var analyticsEvent = new AnalyticsEvent { EventHeader = new EventHeader { ID = Guid.NewGuid(), Timestamp = DateTime.UtcNow, Message = "Car parked" } };
            Assert.Equal(AlarmManager.Result.UnknownEventMessage, Handle(AnalyticsEventsTests.Post(AnalyticsEventsTests.Serialize(analyticsEvent))).Result);
        }

        [Fact]
        public void WithSecurityOnOnlyTheAllowedHostsAndThisMachineMaySend()
        {
            ServerSettingsManager secured = Settings(true, "192.0.2.7", "2001:db8::7");
            Assert.True(secured.IsAuthorized("192.0.2.7"));
            // The expanded, upper-case spelling is accepted for the compressed form configured
            // above, so hosts are matched as addresses rather than as text.
            Assert.True(secured.IsAuthorized("2001:DB8:0:0:0:0:0:7"));
            // Loopback is accepted although it is not listed. With security off, as in the last
            // line, any host is accepted.
            Assert.True(secured.IsAuthorized("127.0.0.1"));
            Assert.False(secured.IsAuthorized("192.0.2.8"));
            Assert.True(Settings(false).IsAuthorized("192.0.2.8"));
        }
    }
}
