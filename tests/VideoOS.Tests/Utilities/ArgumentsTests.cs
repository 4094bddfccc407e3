/*
 * Tests the command-line Arguments parser. Switches may start with a dash, two dashes, a slash or
 * nothing, and a value may follow after "=" or as the next argument. Quotes are stripped and names
 * are looked up without regard to case. A missing name gives null, and BuildCommandLineArgs writes
 * the pairs back.
 */
using System.Linq;
using VideoOS.Utilities.CommandLine;
using Xunit;

namespace VideoOS.Tests.Utilities
{
	public class ArgumentsTests
	{
		[Fact]
		public void SwitchesWithDashSlashAndEqualsAreReadByNameWhateverTheCase()
		{
			// "-Script=run.txt=1" is split at its first "=" only, and "--AutoLogin" has no value,
			// so it reads as "true".
			var arguments = new Arguments(new[]
			{
				"-ServerAddress=http://localhost:8081/", "/UserName", "\"basic user\"", "--AutoLogin",
				"-ProjectFile", "C:\\Projects\\site.xml", "-Script=run.txt=1"
			});

			Assert.Equal("http://localhost:8081/", arguments["serveraddress"]);
			Assert.Equal("basic user", arguments["UserName"]);
			Assert.Equal("true", arguments["AutoLogin"]);
			Assert.Equal("C:\\Projects\\site.xml", arguments["ProjectFile"]);
			Assert.Equal("run.txt=1", arguments["script"]);
			Assert.Null(arguments["Password"]);
			// The five switches, counted once each.
			Assert.Equal(5, arguments.Count());
		}

		[Fact]
		public void AValueWithEqualsABareNameValueAndAValueWithSpacesKeepTheirMeaningAndAreWrittenBackWhole()
		{
			// "ServerAddress=…" has no prefix yet is read as a switch, and "abc=def" as the next
			// argument stays whole.
			var arguments = new Arguments(new[] { "-Password", "abc=def", "ServerAddress=http://localhost/", "/UserName", "\"basic user\"" });

			Assert.Equal("abc=def", arguments["Password"]);
			Assert.Equal("http://localhost/", arguments["ServerAddress"]);
			// Names are written back in lower case, and a value with a space is quoted and
			// followed by a space.
			Assert.Contains("-username \"basic user\" ", arguments.BuildCommandLineArgs());
		}
	}
}
