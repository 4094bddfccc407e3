extern alias MobileServer;

using System.Collections.Generic;
using Xunit;
using TokenManager = MobileServer::VideoOS.Mobile.Server.Service.TwoStepsVerification.TokenManager;

namespace VideoOS.Tests.MobileServer
{
    /// <summary>The codes that the mobile server's second login step issues and checks.</summary>
    public class TwoStepsVerificationTests
    {
        // Settings that name no number of tries keep the default one: the issued code is accepted, once.
        [Fact]
        public void AnIssuedCodeIsAcceptedOnceWhenTheSettingsNameNoNumberOfTries()
        {
            var tokens = new TokenManager();
            tokens.InitFromConfigSettings(new Dictionary<string, string>());
            tokens.AddCodeForUser("operator", "123456");

            Assert.True(tokens.ValidateCode("operator", "123456"));
            Assert.False(tokens.ValidateCode("operator", "123456"));
        }
    }
}
