using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.WebService.Status;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Maps.Domain.Repository;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerProgramTests
    {
        // The event server's map and status services (026) validate the caller's credentials on
        // each call: a caller that does not validate gets the map fault for invalid authentication
        // and nothing is read; a waiting call with a negative timeout is refused first.
        [Fact]
        public void MapAndStatusServicesRefuseACallerWhoseCredentialsDoNotValidate()
        {
            var validation = new VmoCredentialValidation(new InterfaceFake<IUserAuthentication>().Object,
                new InterfaceFake<IUserAuthenticationAsync>().Object, new InterfaceFake<IUserIdProvider>().Object);
            var calculator = new InterfaceFake<IVisualElementStatusCalculator>();
            var elements = new InterfaceFake<IVisualElementManager>();
            var status = new StatusCommandCredentials(calculator.Object, validation, null, new InterfaceFake<IPerformanceCounter>().Object, NullLogger.Instance);
            var map = new MapCommandCredentials(elements.Object, new InterfaceFake<VideoOS.Event.Server.DRARIVEL.PlugIn.IMapPlugInManager>().Object, validation,
                null, new InterfaceFake<IPerformanceCounter>().Object, NullLogger.Instance);

            Assert.Equal(MapFaultType.InvalidAuthentication, Assert.Throws<FaultException<MapServiceFault>>(() => status.GetStatus("element-1")).Detail.ErrorReason);
            Assert.Equal(MapFaultType.InvalidAuthentication, Assert.Throws<FaultException<MapServiceFault>>(() => map.GetObject("element-1", "owner-1")).Detail.ErrorReason);
            Assert.Equal(MapFaultType.InvalidTimeout, Assert.Throws<FaultException<MapServiceFault>>(() => map.GetTypeChanged(new Guid[0], DateTime.UtcNow, -1)).Detail.ErrorReason);
            Assert.Empty(calculator.Calls);
            Assert.Empty(elements.Calls);
        }

        // An unexpected failure behind the map service reaches the caller as the map fault with
        // the failure's message alone; its type and stack trace stay in the server's log.
        [Fact]
        public void AnUnexpectedMapFailureReachesTheCallerWithItsMessageAlone()
        {
            var validation = new VmoCredentialValidation(new InterfaceFake<IUserAuthentication>().On("ValidateWithCredentials", a => new VideoOS.Event.Server.UserValidation.Data.UserId()).Object,
                new InterfaceFake<IUserAuthenticationAsync>().Object, new InterfaceFake<IUserIdProvider>().Object);
            var elements = new InterfaceFake<IVisualElementManager>().On("GetElement", a => throw new InvalidOperationException("The map store is unavailable."));
            var map = new MapCommandCredentials(elements.Object, new InterfaceFake<VideoOS.Event.Server.DRARIVEL.PlugIn.IMapPlugInManager>().Object, validation,
                new InterfaceFake<VideoOS.EventServer.Common.Infrastructure.Session.ISessionCacheManager>().On("GetTransformedUserIds", a => new IUser[0]).Object,
                new InterfaceFake<IPerformanceCounter>().Object, NullLogger.Instance);

            var fault = Assert.Throws<FaultException<MapServiceFault>>(() => map.GetObject("element-1", "owner-1"));

            Assert.Equal(MapFaultType.Unknown, fault.Detail.ErrorReason);
            Assert.Equal("Unhandled exception: The map store is unavailable.", fault.Detail.ErrorDescription);
        }

        // An event query is ordered by the orders whose target events have a column for: another
        // target adds no separator, and with none of them the newest come first.
        [Fact]
        public void EventQueryOrderLeavesOutTargetsWithoutAColumn()
        {
            var filter = new EventFilter { Orders = new[] { new OrderBy { Target = Target.State }, new OrderBy { Target = Target.Timestamp, Order = Order.Descending } } };
            Assert.Equal(" ORDER BY  UtcCreated  DESC ", filter.ConvertOrder());

            filter.Orders = new[] { new OrderBy { Target = Target.Priority } };
            Assert.Equal(" ORDER BY UtcCreated  DESC ", filter.ConvertOrder());
        }

        // An event's target devices metadata names its devices, also when the XML starts with
        // the usual declaration.
        [Fact]
        public void TargetDevicesAreReadFromMetadataThatStartsWithAnXmlDeclaration()
        {
            var device = Guid.NewGuid();
            var converter = new VideoOS.Event.Server.Utils.EventConverter(new InterfaceFake<IItemRepository>().Object, new InterfaceFake<ICameraGroupRepository>().Object,
                new InterfaceFake<VideoOS.EventServer.Events.Domain.Utils.ICorporateEventConverter>().Object, new InterfaceFake<ITypeConverter>().Object, NullLogger.Instance);

            var result = converter.ParseMetadata("Door opened", new[] { new KeyValuePair<string, string>("TargetDevices",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<TargetDevices><DeviceIds><DeviceId>" + device + "</DeviceId></DeviceIds></TargetDevices>") });

            Assert.Equal(new[] { device }, result.ReferenceIds.ToArray());
        }

        // The map configuration data is read from the data directory, then from the legacy one: a
        // data directory that does not exist yet leaves the legacy directory's file found.
        [Fact]
        public void ConfigurationDataIsFoundInTheLegacyDirectoryWhenTheDataDirectoryIsMissing()
        {
            var legacy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(legacy);
            try
            {
                var id = Guid.NewGuid();
                System.IO.File.WriteAllText(System.IO.Path.Combine(legacy, id.ToString()), "<map/>");
                using (var cache = new VideoOS.Event.Server.Config.FileConfigurableDataCache(new[] { legacy + "-missing", legacy }))
                    Assert.Equal("<map/>", cache.GetConfigurationData(id));
            }
            finally
            {
                System.IO.Directory.Delete(legacy, true);
            }
        }
    }
}
