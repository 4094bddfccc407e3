using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.Common.Telemetry;

namespace VideoOS.IM.Plugin.Service.Loggers
{
    /// <inheritdoc />
    public class McLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// Name of the logger to be sent in message.
        /// (no space allowed, must be unique)
        /// </summary>
        private const string McLoggerName = "MIPtrace";

        /// <summary>
        /// Lazy with the default mode is thread safe, so the factory runs once even if several
        /// threads read Instance first. The instance is built on first access, not at type load,
        /// and every later read returns that same object.
        /// </summary>
        private static readonly Lazy<McLoggerProvider> LazyInstance =
            new Lazy<McLoggerProvider>(() => new McLoggerProvider());

        /// <summary>
        /// Access to singleton instance of the <see cref="McLoggerProvider"/>.
        /// </summary>
        /// <remarks>Thread safe</remarks>
        public static McLoggerProvider Instance => LazyInstance.Value;

        /// <inheritdoc />
        [NotNull]
        public ILogger Logger => Telemetry.GetILogger(McLoggerName);

        /// <summary>
        /// Should not be called directly, but rather via its Singleton access
        /// <see cref="Instance"/>.
        /// Must be public because of <see cref="LazyInstance"/>.
        /// </summary>
        public McLoggerProvider()
        { }
    }
}
