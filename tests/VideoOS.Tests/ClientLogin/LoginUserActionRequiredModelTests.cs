using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using Xunit;

namespace VideoOS.Tests.ClientLogin
{
    /// <summary>
    /// The dialog that the client's login shows before it allows an unsecure connection or sends the user to change a password.
    /// </summary>
    public class LoginUserActionRequiredModelTests
    {
        [Fact]
        public void OnlyTheUnsecureConnectionDialogsAllowAndOfferToRememberTheChoice()
        {
            var allow = new LoginUserActionRequiredModel { DialogType = LoginUserActionRequiredDialogType.AllowUnsecureConnection };
            Assert.Equal(Strings.LoginUserActionRequiredButtonAllow, allow.OkButtonText);
            Assert.Equal("AllowButton", allow.OkButtonTAId);
            Assert.True(allow.ShowRememberChoice);

            var password = new LoginUserActionRequiredModel { DialogType = LoginUserActionRequiredDialogType.PasswordChangeRequired };
            Assert.Equal(Strings.PasswordChangeRequiredTitle, password.TitleText);
            Assert.Equal(Strings.LoginUserActionRequiredButtonContinue, password.OkButtonText);
            Assert.False(password.ShowRememberChoice);
        }
    }
}
