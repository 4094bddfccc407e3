/*
 * Checks that an NLog exporter, set up from its own section of JSON telemetry settings, writes a
 * log file at its rule's minimum level and in the default line layout. The test builds the JSON
 * around a temporary file path and registers an NLogConfigurator with a
 * LogExporterConfiguratorManager. That manager then configures the logging builder by exporter
 * name, and the nested provider hands over only that named section. Entries go through the
 * standard ILogger abstraction, and the global NLog configuration is reset afterwards.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Telemetry.Configuration;
using VideoOS.Utilities.Telemetry.NLog;
using Xunit;

namespace VideoOS.Tests.Telemetry
{
	public class NLogConfiguratorTests
	{
		// Hands the exporter its own section of a JSON telemetry configuration.
		private class JsonLogConfiguration : ILogConfigurationProvider
		{
			private readonly IConfiguration _configuration;

			public JsonLogConfiguration(string json)
			{
				// Reads the JSON from an in-memory UTF-8 stream, so no settings file is needed.
				_configuration = new ConfigurationBuilder().AddJsonStream(new MemoryStream(Encoding.UTF8.GetBytes(json))).Build();
			}

			public LoggerConfiguration GetLoggerConfiguration(string loggerName) => throw new NotSupportedException();
			public LocalizedLoggerConfiguration GetLocalizedLoggerConfiguration(string loggerName) => throw new NotSupportedException();
			/// <summary>
			/// The typed lookups throw NotSupportedException; this provider serves configuration
			/// only as raw sections.
			/// </summary>
			public T GetLogExporterConfiguration<T>(string exporterName) => throw new NotSupportedException();
			public IConfigurationSection GetLogExporterConfigurationSection(string exporterName) => _configuration.GetSection(exporterName);
		}

		[Fact]
		public void NamedNLogExporterWritesItsFileAtItsLevelInTheDefaultLayout()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
			// Backslashes become forward slashes because a backslash inside a JSON string starts
			// an escape sequence.
			string json = "{ \"NLog-Server\": { \"targets\": { \"file\": { \"type\": \"File\", \"fileName\": \"" + file.Replace("\\", "/") + "\" } },"
				+ " \"rules\": [ { \"logger\": \"*\", \"minLevel\": \"Info\", \"writeTo\": \"file\" } ] } }";
			var manager = new LogExporterConfiguratorManager();
			manager.AddExporterConfigurator(new NLogConfigurator());
			var services = new ServiceCollection();
			services.AddLogging(builder => manager.ConfigureExporter(builder, "NLog-Server", new JsonLogConfiguration(json), NullLogger.Instance));
			try
			{
				using (ServiceProvider provider = services.BuildServiceProvider())
				{
					ILogger logger = provider.GetRequiredService<ILoggerFactory>().CreateLogger("Server");
					// This entry is below the rule's Info minimum, so it must not reach the file.
					logger.LogDebug("debug entry");
					logger.LogInformation("info entry {Number}", 5);
					// Flushes NLog's targets before the provider is disposed and the file is read.
					NLog.LogManager.Flush();
				}
				string line = Assert.Single(File.ReadAllLines(file));
				// The single line is the info entry with its template value rendered as 5, after a
				// millisecond timestamp with its UTC offset, a bracketed space-padded number and
				// the padded level.
				Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}[+-]\d\d:\d\d \[ *\d+\] INFO       - info entry 5", line);
			}
			finally
			{
				// NLog's configuration is process-wide, so it is cleared here to stop the file
				// target from outliving the test.
				NLog.LogManager.Configuration = null;
				File.Delete(file);
			}
		}
	}
}
