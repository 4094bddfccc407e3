using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.Environment;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services.Security;
using VideoOS.EventServer.GisMap.WebService;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.GisMapSharedData.DataContracts;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerGisMapTests
    {
        private static InterfaceFake<IServiceContainer> Services(Func<object[], object> validateUser, IServerCapabilities capabilities = null) =>
            new InterfaceFake<IServiceContainer>()
                .On("get_UserValidator", a => new InterfaceFake<IUserValidator>().On("ValidateUser", validateUser).Object)
                .On("get_ServerCapabilities", a => capabilities);

        // The event server's GIS map environment starts the feature's log first. A repository asked
        // for by a validated user is read from the database, which is not on this machine: the call runs to the database's
        // connection manager, which first reads the OEM resources, and comes back as the map service's fault. The client gets
        // only the message; the stack trace stays in the log.
        // A request without parameters and a user that does not validate are refused before that.
        [Fact]
        public async Task RepositoryRequestRunsToTheDatabaseAndEachFailureIsAMapServiceFault()
        {
            GisMapFileLogger.Initialize(NullLogger.Instance);
            var user = new UserId("<User />", "operator", "S-1");
            var validated = new GisRepositoryCommand(Services(a => Task.FromResult(new[] { user })).Object, new InterfaceFake<IPerformanceCounter>().Object);

            var unreachable = await Assert.ThrowsAsync<FaultException<GisMapServiceFault>>(() => validated.GetRepository(new GetRepositoryParams { Key = Guid.NewGuid() }));
            Assert.Equal(MapCommandErrorReason.Unknown, unreachable.Detail.ErrorReason);
            Assert.Contains("The OEM resource file", unreachable.Detail.ErrorDescription);
            Assert.DoesNotContain("DBConnectionManager", unreachable.Detail.ErrorDescription);

            var empty = await Assert.ThrowsAsync<FaultException<GisMapServiceFault>>(() => validated.GetRepository(null));
            Assert.Equal(MapCommandErrorReason.ArgumentIsNull, empty.Detail.ErrorReason);

            var refused = new GisRepositoryCommand(Services(a => Task.FromException<UserId[]>(new UnauthorizedAccessException("not allowed"))).Object, new InterfaceFake<IPerformanceCounter>().Object);
            var fault = await Assert.ThrowsAsync<FaultException<GisMapServiceFault>>(() => refused.GetRepository(new GetRepositoryParams { Key = Guid.NewGuid() }));
            Assert.Contains("not allowed", fault.Detail.ErrorDescription);
        }

        // A command adds its capabilities to the server's when it is opened, once however often it is
        // opened, and again only after it was closed.
        [Fact]
        public void ACommandAddsItsCapabilitiesOnceForEachOpening()
        {
            var capabilities = new InterfaceFake<IServerCapabilities>();
            var command = new GisBuildingCommand(Services(a => null, capabilities.Object).Object, new InterfaceFake<IPerformanceCounter>().Object);

            command.Open();
            command.Open();
            var added = (IEnumerable<ServerCapability>)capabilities.Calls.Single(c => c.Key == "AddCapabilities").Value[0];
            Assert.Equal(new[] { "Buildings" }, added.Select(c => c.Name));

            command.Close();
            command.Open();
            Assert.Equal(2, capabilities.Calls.Count(c => c.Key == "AddCapabilities"));
        }
    }
}
