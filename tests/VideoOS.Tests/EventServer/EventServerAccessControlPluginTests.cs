/*
 * Tests the event server's access-control plug-in from four sides: heartbeat credential checks,
 * credential validation against the session cache, the REST middleware that turns faults into
 * status codes, and how the REST controller handles the client session id. EventServerHost records
 * every message sent through the environment, so the heartbeat test can find the indication it
 * expects. Service builds the service implementation from fakes that have no handlers. Each
 * session-cache fake serves a fixed user list from GetUserIds and captures the list passed to
 * SetUserIds in kept. The tests then compare kept with the users a session should end with.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.AccessControl.Plugin.RestService.Controllers;
using VideoOS.EventServer.AccessControl.Plugin.RestService.Middleware;
using VideoOS.EventServer.AccessControl.Plugin.SoapService;
using VideoOS.EventServer.AccessControl.Plugin.SoapService.Configuration;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Messaging;
using VideoOS.Tests.Platform;
using Xunit;
using AccessControlInternalMessage = VideoOS.Platform.AccessControl.Internal.Message;

namespace VideoOS.Tests.EventServer
{
    /// <summary>The event server's environment: the messages the access-control plug-in sends are kept.</summary>
    internal class EventServerHost : TestHostEnvironment
    {
        /// <summary>
        /// Every message the plug-in sends is appended here in order. Tests pick out the one they
        /// need by its MessageId.
        /// </summary>
        public List<Message> Sent { get; } = new List<Message>();
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            Sent.Add(message);
            // An empty collection tells the sender that no recipient replied.
            return new Collection<object>();
        }
    }

    /// <summary>
    /// Shares the collection used by every class that sets EnvironmentManager.Instance, so the host
    /// installed by the heartbeat test is not replaced while it runs.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class EventServerAccessControlPluginTests
    {
        /// <summary>
        /// Name, Username and Sid all get the same string. The type decides whether a session
        /// treats the user as an access-control account.
        /// </summary>
        private static IUser User(string name, UserType type) => new User { Name = name, Username = name, Sid = name, Type = type };

        /// <summary>
        /// Every dependency is a fake without handlers. The tests that use Service reach only code
        /// that does not depend on these fakes' answers.
        /// </summary>
        private static AccessControlServiceImplementation Service() =>
            new AccessControlServiceImplementation(new InterfaceFake<IAuditLogger>().Object, new InterfaceFake<IUserRepository>().Object,
                new InterfaceFake<IDowntimesRepository>().Object, new InterfaceFake<IAccessControlSecurityHandler>().Object, NullLogger.Instance);

        // A client's heartbeat carries the credentials it holds for an access-control system; the
        // event server checks them (as its configuration service hands the heartbeat on) and tells
        // of each one that fails. This server runs no such system, so the check fails, the user is
        // named in the indication, and the session keeps its own user without the refused account.
        [Fact]
        public void HeartbeatCredentialsForASystemThisServerDoesNotRunAreReportedInvalidAndLeaveTheSession()
        {
            var host = new EventServerHost();
            // The handler sends its indication through the environment, so the recording host must
            // be installed first.
            EnvironmentManager.Instance = host;
            var systemId = Guid.NewGuid();
            var sessionId = Guid.NewGuid();
            var operatorUser = User("operator", UserType.BasicUser);
            IEnumerable<IUser> kept = null;
            // The session starts with an operator and one access-control account. SetUserIds
            // receives the new user list as its second argument, which is captured.
            var sessions = new InterfaceFake<ISessionCacheManager>()
                .On("GetUserIds", a => new[] { operatorUser, User("old-card", UserType.AccessControlUser) })
                .On("SetUserIds", a => { kept = ((IEnumerable<IUser>)a[1]).ToList(); return null; });
            // Validation runs over an empty user cache. The second constructor argument is null.
            var handler = new AccessControlHeartbeatDataHandler(
                new AccessControlCredentialValidation(new NoValidation(new InterfaceFake<IUserCache>().Object), null, NullLogger.Instance),
                sessions.Object, Service(), NullLogger.Instance);

            // The entry with another TypeId is passed over. The credentials entry is XML holding
            // the system id, the user name and the password.
            handler.Handle(new[]
            {
                new HeartbeatData { TypeId = "Other", Data = "ignored" },
                new HeartbeatData { TypeId = "AccessControlCredentials", Data = $"<AccessControlCredentials><SystemId>{systemId}</SystemId><Username>guard</Username><Password>secret</Password></AccessControlCredentials>" },
            }, sessionId);

            // Single fails unless exactly one invalid-credentials indication was sent. Its Data is
            // cast to the indication's data type.
            var invalid = (AccessControlInternalMessage.UserCredentialsInvalidData)host.Sent.Single(m => m.MessageId == AccessControlInternalMessage.AccessControl.UserCredentialsInvalidIndication).Data;
            Assert.Equal("guard", invalid.Username);
            Assert.Equal(systemId, invalid.AccessControlSystemId);
            Assert.False(string.IsNullOrEmpty(invalid.ErrorMessage));
            // The session keeps only the operator. The old access-control account is removed, and
            // the refused guard account is not added.
            Assert.Equal(new[] { operatorUser }, kept);
        }

        // Each credential's result is read back by its position; the valid access-control accounts
        // replace those the session held, its other users stay, and a request without a session
        // leaves every session alone.
        [Fact]
        public void ValidatedAccountsReplaceTheSessionsAccessControlAccountsByPosition()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            // The fake answers every call with the same two results in a fixed order: the first
            // invalid with error code 3, the second valid. Each result lines up with the
            // credential at the same position.
            var validation = new InterfaceFake<IAccessControlCredentialValidation>().On("Validate", a =>
                new ReadOnlyCollection<ACUserCredentialsValidationResult>(new[] { new ACUserCredentialsValidationResult(false, "wrong password", 3), new ACUserCredentialsValidationResult(true) }));
            var operatorUser = User("operator", UserType.BasicUser);
            IEnumerable<IUser> kept = null;
            var sessions = new InterfaceFake<ISessionCacheManager>()
                .On("GetUserIds", a => new[] { operatorUser, User("old-card", UserType.AccessControlUser) })
                .On("SetUserIds", a => { kept = ((IEnumerable<IUser>)a[1]).ToList(); return null; });
            var parameters = new ValidateUserCredentialsParams
            {
                AccessControlUserCredentials = new[]
                {
                    new AccessControlUserCredential { AccessControlSystemId = first, Username = "guard", Password = "bad" },
                    new AccessControlUserCredential { AccessControlSystemId = second, Username = "chief", Password = "good" },
                }
            };

            // A new session id makes this a real session, so the session cache is read and
            // rewritten.
            var results = Service().ValidateUserCredentials(validation.Object, parameters, sessions.Object, Guid.NewGuid(), true).AccessControlUserCredentialValidationResults;

            // Each result carries the system id of the credential at its own position.
            Assert.Equal(new[] { first, second }, results.Select(r => r.AccessControlSystemId));
            Assert.Equal(new[] { false, true }, results.Select(r => r.CredentialsValid));
            Assert.Equal(3, results[0].ErrorCode);
            // The old access-control account is replaced by chief, whose result is valid. Guard's
            // result is invalid, so guard is left out. The operator stays first.
            Assert.Equal(new[] { "operator", "chief" }, kept.Select(u => u.Username));
            // The added account takes its SystemId from the credential it was validated with.
            Assert.Equal(second, kept.Last().SystemId);

            // Clearing the recorded calls means the next assertion sees only the second run.
            sessions.Calls.Clear();
            // Guid.Empty as the session id means no session, so the session cache must not be
            // touched at all.
            Service().ValidateUserCredentials(validation.Object, parameters, sessions.Object, Guid.Empty, true);
            Assert.Empty(sessions.Calls);
        }

        // The REST API answers an access-control fault with the status of its reason.
        [Fact]
        public async Task AccessControlFaultsAreAnsweredWithTheStatusOfTheirReason()
        {
            // Runs the middleware with a next delegate that throws the given fault, then reads
            // back the status the middleware set on a fresh context.
            async Task<int> StatusOf(Exception fault)
            {
                var context = new DefaultHttpContext();
                await new AccessControlExceptionMiddleware().InvokeAsync(context, c => throw fault);
                return context.Response.StatusCode;
            }

            // A common authentication reason maps to 401 and the access-control error reason maps
            // to 403. A reason the middleware does not know maps to 500.
            Assert.Equal(401, await StatusOf(new AccessControlCommandFaultException("no", CommonCommandFaultExceptionErrorReason.InvalidAuthentication)));
            Assert.Equal(403, await StatusOf(new AccessControlCommandFaultException("no", AccessControlCommandFaultExceptionErrorReason.UseAccessControlError)));
            Assert.Equal(500, await StatusOf(new AccessControlCommandFaultException("no", "Unknown")));
            // An exception that is not an access-control fault is not handled and reaches the
            // caller unchanged.
            await Assert.ThrowsAsync<InvalidOperationException>(() => StatusOf(new InvalidOperationException()));
        }

        // A REST call with an all-zero client session id runs for the caller alone; a real one adds
        // the users the session cache holds for it after the caller.
        [Fact]
        public async Task AnEmptyClientSessionRunsForTheCallerAndARealOneAddsItsUsers()
        {
            var caller = User("operator", UserType.BasicUser);
            var card = User("card", UserType.AccessControlUser);
            var sessionId = Guid.NewGuid();
            // The fake returns the card user only for this test's session id. Any other id gets an
            // empty list.
            var sessions = new InterfaceFake<ISessionCacheManager>().On("GetTransformedUserIds", a => (Guid)a[0] == sessionId ? new[] { card } : new IUser[0]);
            var authorization = new InterfaceFake<IUserAuthorization>().On("GetUserAsync", a => Task.FromResult(caller));
            var controller = new AccessControlResourcesController(authorization.Object, Service(), sessions.Object, null);
            // The controller needs an HTTP context before its Request headers can be set.
            controller.ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext() };
            // An all-zero session id in the header, so the icons call runs for the caller alone.
            controller.Request.Headers["client-session-id"] = Guid.Empty.ToString();

            // The call must complete with a value even though the session id is empty.
            var answered = await controller.GetAccessControlGlobalIcons();

            Assert.NotNull(answered.Value);
            // GetResultingUserIds is called directly with the real session id. It returns the
            // caller first, followed by the session's users.
            Assert.Equal(new[] { caller, card }, controller.GetResultingUserIds(caller, sessionId));
        }
    }
}
