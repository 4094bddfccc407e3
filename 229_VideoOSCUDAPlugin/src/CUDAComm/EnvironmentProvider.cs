/*
 * Exposes values read from the platform's EnvironmentManager: the license SLC, the master site id,
 * a Base64 public key from the license and the licensed feature list. The service base address is
 * chosen on every read by checking for a marker file beside the executing assembly, so adding or
 * removing that file switches between test and live mode without a restart. GetIsLicensedWithRetry
 * polls until the feature list loads, and GetIsLicensed assumes that has already happened.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface IEnvironmentProvider
    {
        string SLC { get; }

        string SiteId { get; }

        string CUDABaseUri { get; }

        byte[] CUDAPublicKey { get; }

        bool CudaTestFileExists(out string path);
        bool CudaTestFileExists();
    }

    public class EnvironmentProvider : IEnvironmentProvider
    {
        public const string CudaTestPortalFileName = "cuda.txt";
        private readonly ILogger _logger;

        public EnvironmentProvider(ILogger logger)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public string SLC => EnvironmentManager.Instance.LicenseManager.SLC ?? string.Empty;
        public string SiteId => EnvironmentManager.Instance.MasterSite.ObjectId.ToString();

        private const string CUDAFeatureFlag = "CustomerDashboard";

        bool? _previousRes = null;
        public bool CudaTestFileExists() => CudaTestFileExists(out _);

        public bool CudaTestFileExists(out string path)
        {
            // If the assembly folder cannot be determined, path stays empty and the result stays
            // true, so test mode is reported without any log entry.
            path = "";
            bool result = true;
            var assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var assemblyFolder = Path.GetDirectoryName(assemblyLocation);
            if (assemblyFolder != null)
            {
                path = Path.Combine(assemblyFolder, EnvironmentProvider.CudaTestPortalFileName);
                bool res = File.Exists(path);
                result = res;
                // Logs on the first call and then only when the result flips, e.g. results true,
                // true, false log twice, because CUDABaseUri calls this on every read.
                if (!_previousRes.HasValue || res != _previousRes.Value)
                {
                    if (result)
                        _logger.LogInformation($"{CudaTestPortalFileName} exists, running in test mode (path={path})");
                    else
                        _logger.LogInformation($"{CudaTestPortalFileName} does not exist, running in LIVE mode (path={path})");
                }

                _previousRes = res;
            }

            return result;
        }

        public string CUDABaseUri =>
            CudaTestFileExists() ?
                "https://service-test.example" :
                "https://service.example";

        /// <summary>
        /// A null license key becomes an empty string, which decodes to an empty array;
        /// OptionsDialog treats an empty array as no key.
        /// </summary>
        public byte[] CUDAPublicKey => Convert.FromBase64String(EnvironmentManager.Instance.LicenseManager.CudaPublicKey ?? string.Empty);

        public static bool GetIsLicensedWithRetry(CancellationToken cancelationToken)
        {
            const int sleepMs = 500;
            const int maxIterations = 120; // wait 60 sec to get features from license server.
            int iteration = 0;

            while (true)
            {
                if (cancelationToken.IsCancellationRequested)
                {
                    return false;
                }

                // An empty feature list means the license server has not answered yet, so polling
                // continues; a non-empty list gives the final answer. 120 checks with 500 ms
                // sleeps between them wait about 59.5 seconds.
                if (EnvironmentManager.Instance.LicenseManager.Features.Count != 0)
                {
                    return EnvironmentManager.Instance.LicenseManager.Features.Contains(CUDAFeatureFlag);
                }

                if (++iteration >= maxIterations)
                {
                    break;
                }

                Thread.Sleep(sleepMs);
            }

            EnvironmentManager.Instance.Log(false, "EnvironmentProvider", "Getting feature flag failed after retry.");
            return false;
        }

        /// <summary>
        /// Returns true if CUDA is included in licensed features.
        /// </summary>
        /// <remarks>
        ///     Before this call is done the features must be available, e.g. by calling GetIsLicensedWithRetry
        /// </remarks>
        public static bool GetIsLicensed()
        {
            return EnvironmentManager.Instance.LicenseManager.Features.Contains(CUDAFeatureFlag);
        }
    }
}
