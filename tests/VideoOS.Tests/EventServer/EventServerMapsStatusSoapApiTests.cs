using System;
using System.Collections.Generic;
using System.ServiceModel;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Maps.Domain.StatusDto;
using VideoOS.EventServer.Maps.Status.SoapApi;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerMapsStatusSoapApiTests
    {
        // The status of a map element is asked for the token's user followed by the users that the
        // session cache holds for the session id the client sent in its SOAP header; a token that
        // does not validate ends in the status fault for an invalid token.
        [Fact]
        public void StatusIsAskedForTheTokensUserAndItsSessionUsersAndARefusedTokenIsAFault()
        {
            var user = new InterfaceFake<IUser>().Object;
            var sessionUser = new InterfaceFake<IUser>().Object;
            var sessionId = Guid.NewGuid();
            var authentication = new InterfaceFake<IUserAuthentication>().On("ValidateWithToken", a => (string)a[0] == "good" ? user : null);
            var sessions = new InterfaceFake<ISessionCacheManager>().On("GetTransformedUserIds", a => (Guid)a[0] == sessionId ? new[] { sessionUser } : new IUser[0]);
            var states = new[] { new MapObjectState() };
            var calculator = new InterfaceFake<IVisualElementStatusCalculator>().On("GetStatus", a => states);
            var context = new DefaultHttpContext();
            context.Items["client-session-id"] = sessionId.ToString();
            var token = new StatusCommandToken2(calculator.Object,
                new VmoTokenValidation(NullLogger.Instance, authentication.Object, new InterfaceFake<IUserAuthenticationAsync>().Object),
                sessions.Object, new InterfaceFake<IPerformanceCounter>().Object, NullLogger.Instance, new HttpContextAccessor { HttpContext = context });

            Assert.Same(states, token.GetStatus("good", "element-1"));
            var call = calculator.Calls[0].Value;
            Assert.Equal(new[] { user, sessionUser }, (IUser[])call[0]);
            Assert.Equal("element-1", call[1]);

            var fault = Assert.Throws<FaultException<StatusServiceFault>>(() => token.GetStatus("bad", "element-1"));
            Assert.Equal(StatusFaultType.InvalidToken, fault.Detail.ErrorReason);
        }
    }
}
