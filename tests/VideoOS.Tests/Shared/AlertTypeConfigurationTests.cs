/*
 * Checks that an image server's system XML, once converted into the command service's
 * configuration proxy, comes out of the server configuration as alert types. Each engine becomes a
 * top-level alert type group named after it, and each global event becomes an alert type. An event
 * with a parent is placed in a sub-group named after that parent. ServerConfiguration is taken
 * from the shared assembly through the VideoOSShared extern alias.
 */
extern alias VideoOSShared;

using System;
using System.Linq;
using System.Xml;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF;
using Xunit;
using ServerConfiguration = VideoOSShared::VideoOS.Shared.ServerAPI.ServerConfiguration;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// An image server's system XML read into the command service's configuration proxy and answered as the
    /// server configuration's alert types (what the desktop client's alerts panel lists).
    /// </summary>
    public class AlertTypeConfigurationTests
    {
        [Fact]
        public void AnImageServersGlobalEventsBecomeItsAlertTypeGroupsAndAlertTypes()
        {
            var siteId = Guid.NewGuid();
            var doorId = Guid.NewGuid();
            var lockId = Guid.NewGuid();
            var doorsGroupId = Guid.NewGuid();
            var xml = new XmlDocument();
            // One engine with two global events: Lockdown has no parent, and Door forced names
            // Doors as its parent with its own group GUID.
            xml.LoadXml("<methodresponse><engines><engine name=\"Site\"><guid>" + siteId + "</guid><hostname>127.0.0.1</hostname><port>7563</port><globalevents>" +
                "<event type=\"manual\" guid=\"" + lockId + "\">Lockdown</event>" +
                "<event type=\"external\" guid=\"" + doorId + "\" parent=\"Doors\" parentguid=\"" + doorsGroupId + "\">Door forced</event>" +
                "</globalevents></engine></engines></methodresponse>");
            var proxy = new ConfigurationInfo();
            DataConvert.ConvertSystemXmlToProxy(proxy, xml);

            // The server carries the converted proxy and a configuration helper;
            // ServerConfiguration builds its alert types from these.
            var server = new ServerInfo(siteId, "Site", new Uri("http://127.0.0.1/"), ServerTypes.Corporate) { ConfigurationInfo = proxy, ConfigurationHelper = new ConfigurationHelperSvc() };
            var configuration = new ServerConfiguration(server);

            // The engine itself becomes the one top-level group, and holds only the event that has
            // no parent.
            var site = Assert.Single(configuration.AlertTypeGroups);
            Assert.Equal("Site", site.Name);
            Assert.Equal(new[] { "Lockdown" }, site.AlertTypes.Select(a => a.Name));
            // The event with a parent sits one level down, in a group named after that parent.
            var doors = Assert.Single(site.AlertTypeGroups);
            Assert.Equal("Doors", doors.Name);
            Assert.Equal(doorId, Assert.Single(doors.AlertTypes).AlertTypeId);
            Assert.Equal("Door forced", configuration.GetAlertType(doorId).Name);
            // Lookup is by alert type ID, and an unknown ID gives null instead of throwing.
            Assert.Null(configuration.GetAlertType(Guid.NewGuid()));
        }
    }
}
