using VideoOS.Common.Interfaces;
using Xunit;

namespace VideoOS.Tests.AdminClient
{
    /// <summary>
    /// The admin client's start (025): the switches it is started with, read into the client's
    /// ICommandLineArgs; an empty server address is kept as given (the start refuses it) and gives no login.
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void TheSwitchesAreReadAndAnEmptyServerAddressGivesNoLogin()
        {
            ICommandLineArgs args = new VideoOS.Administration.CommandLine(new[] { "/serveraddress=http://127.0.0.1:9/", "/AuthenticationType=basic", "/UserName=jane", "/SilentLogin", "stray" });

            Assert.Equal("http://127.0.0.1:9/", args.GetServerAddressFromCommandLine);
            Assert.Equal(ConnectionAuthenticationType.Basic, args.GetAuthenticationType);
            Assert.Equal("jane", args.GetUserName);
            Assert.True(args.GetSilentLoginFromCommandLine);
            Assert.Equal(string.Empty, args.GetPassword);

            var empty = new VideoOS.Administration.CommandLine(new[] { "/ServerAddress=" });
            Assert.Equal(string.Empty, empty.GetServerAddressFromCommandLine);
            Assert.False(empty.GetSilentLoginFromCommandLine);
            Assert.Equal(ConnectionAuthenticationType.WindowsDefault, empty.GetAuthenticationType);
            Assert.Null(empty.GetConnectionInfoFromCommandLine(null));
        }
    }
}
