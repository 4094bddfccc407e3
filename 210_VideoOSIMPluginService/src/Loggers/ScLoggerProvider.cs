using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.Common.Telemetry;

namespace VideoOS.IM.Plugin.Service.Loggers
{
    /// <inheritdoc />
    public class ScLoggerProvider : ILoggerProvider
    {
        /// <summary>
        /// Name of the logger to be sent in message.
        /// (no space allowed, must be unique)
        /// </summary>
        private const string ScLoggerName = "DRARIVELLogger";

        /// <summary>
        /// Lazy with the default mode runs the factory at most once across threads, so every caller
        /// of Instance shares one provider. The provider holds no logger itself; each read of
        /// Logger asks Telemetry again for the logger named by ScLoggerName.
        /// </summary>
        private static readonly Lazy<ScLoggerProvider> LazyInstance =
            new Lazy<ScLoggerProvider>(() => new ScLoggerProvider());

        /// <summary>
        /// Access to singleton instance of the <see cref="ScLoggerProvider"/>.
        /// </summary>
        /// <remarks>Thread safe</remarks>
        public static ScLoggerProvider Instance => LazyInstance.Value;

        /// <inheritdoc />
        [NotNull]
        public ILogger Logger => Telemetry.GetILogger(ScLoggerName);

        /// <summary>
        /// Should not be called directly, but rather via its Singleton access
        /// <see cref="Instance"/>.
        /// Must be public because of <see cref="LazyInstance"/>.
        /// </summary>
        public ScLoggerProvider()
        { }
    }
}
