/*
 * Builds a LoggerFactory from a configuration that combines fixed file settings with a JSON stream
 * raising the file level to Warn. It logs one info line and one warning into a new temporary
 * folder, then reads the file to check that only the warning was written.
 */
using System;
using System.IO;
using System.Text;
using VideoOS.Diagnostics.Logging;
using Xunit;

namespace VideoOS.Tests.Logging
{
	public class LoggerFactoryTests
	{
		private class AdHocConfiguration : IAdHocLogConfiguration
		{
			public string LogBaseFolder { get; set; }
			public string FileLogName => "test.log";
			public string AdditionalFileLogName => null;
			public bool LogToFileLog => true;
			public bool LogToConsoleLog => false;
			public bool LogToAdditionalFileLog => false;
			public string AdditionalFileTargetLoggerName => null;
		}

		[Fact]
		public void JsonConfiguredFileLogWritesAtItsLevelAndNotBelow()
		{
			// A fresh folder on every run, so no earlier log file can affect the result.
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string json = "{ \"FileTargetConfiguration\": { \"LogLevel\": \"Warn\" } }";
			var configuration = new LogConfigProviderWithStream(new AdHocConfiguration { LogBaseFolder = folder },
				new MemoryStream(Encoding.UTF8.GetBytes(json)));
			try
			{
				// The log file is read only after the factory has been disposed.
				using (var factory = new LoggerFactory(configuration))
				{
					ILog log = factory.CreateLog("Test");
					log.LogInfo("below the level");
					log.LogWarning("at the level {0}", 42);
				}

				string written = File.ReadAllText(Path.Combine(folder, "test.log"));
				// The level appears padded as WARN, and the format argument 42 is filled in.
				Assert.Contains("WARN       - at the level 42", written);
				Assert.DoesNotContain("below the level", written);
			}
			finally
			{
				// Deleted recursively even when an assert fails.
				Directory.Delete(folder, true);
			}
		}
	}
}
