using System;
using System.IO;
using VideoOS.Diagnostics.Logging;
using Xunit;

namespace VideoOS.Tests.CommonUtilities
{
	public class LogManagerTests
	{
		// LogManager reads its section through ConfigurationManager, so the test gives it the section in
		// an app.config of its own: the logger runs in an application domain whose configuration file
		// is written here.
		private const string AppConfig =
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
			"<configuration>\n" +
			"  <configSections>\n" +
			"    <section name=\"VideoOS.Diagnostics.Logging\" type=\"VideoOS.Diagnostics.Logging.Configuration.ConfigurationSectionHandler, VideoOS.Common.Utilities\" />\n" +
			"  </configSections>\n" +
			"  <VideoOS.Diagnostics.Logging>\n" +
			"    <Logger name=\"x\">\n" +
			"      <Appender type=\"File\" level=\"info\" filename=\"{0}\" />\n" +
			"    </Logger>\n" +
			"  </VideoOS.Diagnostics.Logging>\n" +
			"</configuration>\n";

		[Fact]
		public void ConfiguredFileLoggerWritesAtItsLevelAndNotBelow()
		{
			// A relative file name is placed in the temp folder.
			string fileName = "VideoOS.Tests." + Guid.NewGuid().ToString("N") + ".log";
			string logPath = Path.Combine(Path.GetTempPath(), fileName);
			string configPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
			File.WriteAllText(configPath, string.Format(AppConfig, fileName));
			AppDomainSetup setup = new AppDomainSetup
			{
				ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
				ConfigurationFile = configPath,
			};
			AppDomain domain = AppDomain.CreateDomain("LogManagerTests", null, setup);
			try
			{
				domain.DoCallBack(LogThroughConfiguredLogger);
				string[] lines = File.ReadAllLines(logPath);
				string line = Assert.Single(lines);
				Assert.Contains(" INFO       - info entry", line);
			}
			finally
			{
				// The domain stays loaded: under Mono, AppDomain.Unload can leave the runtime in a state
				// that crashes the test host in a later test.
				File.Delete(configPath);
				File.Delete(logPath);
			}
		}

		private static void LogThroughConfiguredLogger()
		{
			ILog log = LogManager.GetLogger("x");
			log.LogDebug("debug entry");
			log.LogInfo("info entry");
			LogManager.CloseAllLoggers();
		}
	}
}
