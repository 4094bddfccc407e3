using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Reflection;
using Task = System.Threading.Tasks.Task;
using VideoOS.ConfigurationAPI;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Model.Responses;
using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Management.Server.ConfigurationApi.Rules.Methods;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Tests.EventServer;
using Xunit;

namespace VideoOS.Tests.ManagementServerApp
{
    /// <summary>
    /// A basic user's update as sent to the identity provider, and the rule wizard's actions step.
    /// </summary>
    public class ManagementServerUserLockAndRuleStepTests
    {
        [Fact]
        public void UpdatingALockedUserKeepsItsLockoutAndActiveFlag()
        {
            var id = Guid.NewGuid().ToString();
            var locked = new GetUserModel { Id = id, UserName = "alice", Active = true, LockoutEnd = DateTimeOffset.UtcNow.AddHours(1) };
            var idp = new InterfaceFake<IIdpAdministrationClient>()
                .On("GetUser", a => Task.FromResult(locked))
                .On("UpdateUser", a => Task.FromResult(locked));
            var tokens = new InterfaceFake<ITokenCache>().On("RefreshToken", a => Task.FromResult(new JwtSecurityToken()));
            var service = new IdpClientService();
            typeof(IdpClientService).GetField("_administrationClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, idp.Object);
            typeof(IdpClientService).GetField("_tokenCacheService", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(service, new InterfaceFake<ITokenCacheService>().On("get_IdpTokenCache", a => tokens.Object).Object);
            var context = new InterfaceFake<IGeminiRequestContext>()
                .On("GetSecurityManagerService", a => new InterfaceFake<ISecurityManagerService>().Object)
                .On("GetService", a => service);

            // The audit entries after the update need the database, which is not here.
            Record.Exception(() => BasicUser.UpdateBasicUser(context.Object, id, "new text", null, null, BasicUserStatus.LockedOutBySystem));

            var sent = (UpdateUserModel)idp.Calls.Single(c => c.Key == "UpdateUser").Value[2];
            Assert.Equal("new text", sent.Description);
            Assert.Null(sent.Active);
            Assert.Null(sent.LockoutEnd);
        }

        [Fact]
        public void FilledParametersOfAnEarlierActionAreNotOfferedAgain()
        {
            var step = new StartActionsStep(
                new InterfaceFake<IMIPActionProxy>().On("QueryDRARIVELActions", a => new DRARIVELAction[0]).Object,
                new InterfaceFake<IMIPKindProxy>().Object,
                new InterfaceFake<IRecorderPluginProxy>().On("QueryPlugins", a => new RecorderPluginData[0]).Object,
                new InterfaceFake<ISiteProxy>().On("QueryHomeSite", a => new Site { Id = Guid.NewGuid().ToString() }).Object,
                new InterfaceFake<IGeminiApplicationCoreProxy>().Object);
            var item = new ConfigurationItem
            {
                Properties = new[]
                {
                    new Property { Key = "StartActions", Value = "StartRecording;StartFeed" },
                    new Property { Key = "Start.StartRecording.Delay", Value = "5" }
                }
            };

            step.GetCurrentProperties(null, item, out var lastPropertyKey);
            var next = step.GetNextProperties(null, item, lastPropertyKey);

            Assert.Equal("Start.StartRecording.Delay", lastPropertyKey);
            Assert.DoesNotContain(next, p => p.Key == "Start.StartRecording.Delay");
        }
    }
}
