using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.AviConfig;
using VideoOS.Management.Common;
using VideoOS.Server.Webservice.Shared;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Compressors.
    /// </summary>
    public class Compressors
    {
        /// <summary>
        /// Gets or sets the LastModified.
        /// </summary>
        /// <value>The LastModified.</value>
        internal DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the Handler.
        /// </summary>
        /// <value>The Handler.</value>
        internal Int64 Handler { get; set; } // UInt64 not CLS compliant

        /// <summary>
        /// Gets or sets the IdCodec.
        /// </summary>
        /// <value>The IdCodec.</value>
        internal Guid IdCodec { get; set; }

        /// <summary>
        /// Gets or sets the Flags.
        /// </summary>
        /// <value>The Flags.</value>
        internal Int32 Flags { get; set; }   // UInt32 not CLS compliant

        /// <summary>
        /// Gets or sets the Quality.
        /// </summary>
        /// <value>The Quality.</value>
        internal Int32 Quality { get; set; }   // UInt32 not CLS compliant

        /// <summary>
        /// Gets or sets the KeyFrames.
        /// </summary>
        /// <value>The KeyFrames.</value>
        internal Int32 KeyFrames { get; set; }   // UInt32 not CLS compliant

        /// <summary>
        /// Gets or sets the DataRate.
        /// </summary>
        /// <value>The DataRate.</value>
        internal Int32 DataRate { get; set; }

        /// <summary>
        /// Gets or sets the ConfigData.
        /// </summary>
        /// <value>The ConfigData.</value>
        internal Byte[] ConfigData { get; set; }

        /// <summary>
        /// Gets or sets the QualityEnabled.
        /// </summary>
        /// <value>The QualityEnabled.</value>
        internal bool QualityEnabled { get; set; }

        /// <summary>
        /// Gets or sets the KeyFramesEnabled.
        /// </summary>
        /// <value>The KeyFramesEnabled.</value>
        internal bool KeyFramesEnabled { get; set; }

        /// <summary>
        /// Gets or sets the DataRateEnabled.
        /// </summary>
        /// <value>The DataRateEnabled.</value>
        internal bool DataRateEnabled { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        /// <value>The Description.</value>
        internal string Description { get; set; }

        /// <summary>
        /// Gets the compressors that are installed and synchronized with the registered compressors.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>Compressors[].</returns>
        internal static Compressors[] QueryCompressors(IGeminiRequestContext requestContext)
        {
            // Reading also syncs and can write newly installed compressors to the database, yet
            // only read permission is checked.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            return LoadAndSyncWithInstalledCompressors(requestContext);
        }

        /// <summary>
        /// Gets the Compressor that are installed and synchronized with the registered compressors.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="handler">The handler.</param>
        /// <returns></returns>
        internal static Compressors QueryCompressor(IGeminiRequestContext requestContext, Int64 handler)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            // The sync runs on every lookup; null comes back when no registered compressor has the
            // handler.
            Compressors[] compressors = LoadAndSyncWithInstalledCompressors(requestContext);
            return compressors.FirstOrDefault(c => c.Handler == handler);
        }

        /// <summary>
        /// Deletes the registered Compressor.
        /// <param name="requestContext"></param>
        /// <param name="handler">The handler.</param>
        /// </summary>
        internal static void DeleteCompressor(IGeminiRequestContext requestContext, Int64 handler)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // The registration is removed, but an installed codec with that handler is registered
            // again under a new id on the next query.
            using (ICompressorComponent compressorComponent = requestContext.CreateCompressorComponent())
            {
                compressorComponent.DeleteCompressor(handler);
            }
        }

        /// <summary>
        /// Updates the registered Compressor.
        ///     All values need to be specified.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="handler">The handler.</param>
        /// <param name="idCodec">The id codec.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="quality">The quality.</param>
        /// <param name="keyFrames">The key frames.</param>
        /// <param name="dataRate">The data rate.</param>
        /// <param name="configData">The config data.</param>
        internal static void UpdateCompressor(IGeminiRequestContext requestContext, Int64 handler, Guid idCodec, Int32 flags, Int32 quality, Int32 keyFrames, Int32 dataRate, byte[] configData)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (ICompressorComponent compressorComponent = requestContext.CreateCompressorComponent())
            {
                // Every field is overwritten, so callers must pass current values for those they
                // do not mean to change.
                compressorComponent.UpdateCompressor(handler, idCodec, flags, quality, keyFrames, dataRate, configData);
            }
        }

        /// <summary>
        /// Loads the registered compressors and add all values from installed Compressors. If any compressors are new, register them in the database.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>Compressors[].</returns>
        private static Compressors[] LoadAndSyncWithInstalledCompressors(IGeminiRequestContext requestContext)
        {
            // Get all the installed compressors
            List<Compressors> installedCompressors = InstalledCompressorCache.QueryCompressors();

            // Load the registered compressors
            Compressors[] registeredCompressors;

            using (ICompressorComponent compressorComponent = requestContext.CreateCompressorComponent())
            {
                registeredCompressors = compressorComponent.QueryCompressors();

                bool anyCompressorsUpdatedInDatabase = false;
                foreach (var installed in installedCompressors)
                {
                    // Get the registered compressor that matches the installed Compressors
                    if (registeredCompressors.FirstOrDefault(c => c.Handler == installed.Handler) == null)
                    {
                        // This is a new and unregistered Compressor, register it
                        compressorComponent.UpdateCompressor(installed.Handler, Guid.NewGuid(), installed.Flags, installed.Quality, installed.KeyFrames, installed.DataRate, installed.ConfigData);
                        anyCompressorsUpdatedInDatabase = true;
                    }
                }
                // Reloading makes newly registered entries come back with their database fields,
                // such as IdCodec and LastModified.
                if (anyCompressorsUpdatedInDatabase)
                    registeredCompressors = compressorComponent.QueryCompressors();
                // Registrations with no installed codec are still returned, with a null
                // Description and all Enabled flags false.
                foreach (var configuredCompressor in registeredCompressors)
                {
                    // Add installed values where possible
                    Compressors matchingInstalled = installedCompressors.FirstOrDefault(c => c.Handler == configuredCompressor.Handler);
                    if (matchingInstalled != null)
                    {
                        configuredCompressor.Description = matchingInstalled.Description;
                        configuredCompressor.QualityEnabled = matchingInstalled.QualityEnabled;
                        configuredCompressor.KeyFramesEnabled = matchingInstalled.KeyFramesEnabled;
                        configuredCompressor.DataRateEnabled = matchingInstalled.DataRateEnabled;
                    }
                }
            }

            return registeredCompressors;
        }
    }

    /// <summary>
    /// Cache the configured Compressors.
    /// </summary>
    internal static class InstalledCompressorCache
    {
        // Load configured compressors every 5 minutes
        private static DateTime _lastLoad  = DateTime.MinValue;
        /// <summary>
        /// The cache is valid for five minutes; a reload at 10:00 serves the same list until 10:05.
        /// </summary>
        private static readonly TimeSpan _cacheValidTimeSpan = TimeSpan.FromMinutes(5);

        private static List<Compressors> _compressorCache = null;
        private static object _lockObject = new object();

        /// <summary>
        /// Queries all the configured compressors.
        /// </summary>
        /// <returns>List of configured compressors.</returns>
        internal static List<Compressors> QueryCompressors()
        {
            lock (_lockObject)
            {
                // Flush clears the list in place, which also empties any list already handed out,
                // and forces the next call to reload.
                if (DateTime.UtcNow - _cacheValidTimeSpan > _lastLoad || _compressorCache == null)
                {
                    // A failed web call yields an empty list, which is cached for the full five
                    // minutes.
                    _compressorCache = GetAviCodecs();
                    _lastLoad = DateTime.UtcNow;
                }
                return _compressorCache;
            }
        }

        /// <summary>
        /// Flushes this instance.
        /// </summary>
        internal static void Flush()
        {
            lock (_lockObject)
            {
                if (_compressorCache != null)
                    _compressorCache.Clear();
                _lastLoad = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Get Avi Codecs installed and configured.
        /// </summary>
        /// <returns>List&lt;Compressors&gt;.</returns>
        private static List<Compressors> GetAviCodecs()
        {
            // A non-numeric ServerPort setting throws FormatException; the default is 8080.
            using (ServerWebServiceManager webServiceManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
            {
                var aviCodecs = webServiceManager.CallWithRetry(client => client.GetInstalledCodecs(), null, (ex, ac) =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Getting AviCodecs failed");
                    // Returning false from the handler ends the retries after the error is logged.
                    return false;
                });

                List<Compressors> compressors = new List<Compressors>();
                if (aviCodecs != null)
                {
                    foreach (AviCodec64 aviCodec64 in aviCodecs)
                    {
                        compressors.Add(new Compressors
                        {
                            Handler = aviCodec64.Handler,
                            IdCodec = Guid.Empty,
                            Quality = aviCodec64.QualityValue,
                            QualityEnabled = aviCodec64.QualityOption,
                            KeyFrames = aviCodec64.KeyFrameValue,
                            KeyFramesEnabled = aviCodec64.KeyFrameOption,
                            DataRate = aviCodec64.DataRateValue,
                            DataRateEnabled = aviCodec64.DataRateOption,
                            ConfigData = aviCodec64.ConfigData,
                            Flags = 0,
                            Description = aviCodec64.Description
                        });
                    }
                }
                return compressors;
            }
        }
    }
}
