using System;
using System.ServiceModel;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.WebService.Status;
using VideoOS.EventServer.Common.Domain.Diagnostics;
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
    }
}
