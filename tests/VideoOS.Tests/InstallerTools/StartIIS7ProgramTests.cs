/*
 * Loads the installer tool's Program through reflection and invokes its public static Main with an
 * empty argument array, expecting it to return -1 when no site name is given.
 */
using System.Reflection;
using Xunit;

namespace VideoOS.Tests.InstallerTools
{
    public class StartIIS7ProgramTests
    {
        [Fact]
        public void WithoutASiteNameItExitsMinusOne()
        {
            var main = Assembly.Load("VideoOS.Installer.StartIIS7").GetType("VideoOS.Installer.StartIIS7.Program")
                .GetMethod("Main", BindingFlags.Public | BindingFlags.Static);

            Assert.Equal(-1, main.Invoke(null, new object[] { new string[0] }));
        }
    }
}
