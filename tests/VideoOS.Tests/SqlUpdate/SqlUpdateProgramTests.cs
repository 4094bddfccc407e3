/*
 * Runs the SQL update program's Main in-process with given arguments and captures what it writes
 * to the console. The tests then check the exit code and text for the help option, an unparsable
 * connection string and an unsupported argument.
 */
using System;
using System.IO;
using VideoOS.SqlUpdate;
using Xunit;

namespace VideoOS.Tests.SqlUpdate
{
    // Console.Out is the process's: the program tests that capture it run one at a time.
    [Collection("Console output")]
    public class SqlUpdateProgramTests
    {
        /// <summary>
        /// Replaces Console.Out with a StringWriter while Main runs and restores the original
        /// writer in finally, even if Main throws. The output is read after Main returns, so
        /// everything it wrote is captured.
        /// </summary>
        private static (int exitCode, string output) Run(params string[] args)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void HelpPrintsTheOptionsOfEachDatabase()
        {
            // Help exits with 0 and lists the connection string option for each of the three
            // databases.
            var (exitCode, output) = Run("-?");

            Assert.Equal(0, exitCode);
            Assert.Contains("-vms-cs:<foo>", output);
            Assert.Contains("-idp-cs:<foo>", output);
            Assert.Contains("-im-cs:<foo>", output);
        }

        [Fact]
        public void BadConnectionStringIsRefusedWithItsMessage()
        {
            // An unparsable connection string exits with 1. The parser's own message is printed,
            // followed by the line saying the IDP database can't be updated.
            var (exitCode, output) = Run("-idp-cs:garbage");

            Assert.Equal(1, exitCode);
            Assert.Contains("Format of the initialization string does not conform to specification", output);
            Assert.Contains("IDP database can't be updated", output);
        }

        [Fact]
        public void UnknownArgumentIsRefused()
        {
            // An unsupported argument exits with 1 and is echoed back in quotes.
            var (exitCode, output) = Run("-database:Surveillance");

            Assert.Equal(1, exitCode);
            Assert.Contains("Argument not supported: '-database:Surveillance'", output);
        }
    }
}
