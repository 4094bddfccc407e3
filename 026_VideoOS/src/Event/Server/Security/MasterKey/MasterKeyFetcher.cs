/*
 * Blocks the calling thread, repeatedly trying to build an EncryptionService from the injected key
 * reader until one is built or Close is called. A failed construction is logged once and then
 * retried every 10 seconds. Close only sets the StopFetching flag, so a running Start loop ends at
 * its next check of that flag, after any sleep in progress.
 */
using System;
using System.Threading;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.Security.MasterKey
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal sealed class MasterKeyFetcher : IMasterKeyFetcher
    {
        private const int MasterKeyRetrieveRetryIntervalMs = 10000;

        internal bool StopFetching { get; private set; }

        [NotNull]
        private IEncryptionKeyReader EncryptionKeyReader { get; }

        public MasterKeyFetcher([NotNull] IEncryptionKeyReader encryptionKeyReader)
        {
            encryptionKeyReader.NullCheck();

            EncryptionKeyReader = encryptionKeyReader;
        }

        public void Start()
        {
            var printExceptionMessageFirst = true;
            while (!StopFetching)
            {
                try
                {
                    // Success is judged only by the constructor not throwing; the instance is not
                    // kept.
                    var keyService = new EncryptionService(EncryptionKeyReader);
                    StopFetching = true;
                }
                catch (Exception exception)
                {
                    // Only the first failure is logged, so a repeating error does not fill the log
                    // every 10 seconds.
                    if (printExceptionMessageFirst)
                    {
                        Log.Info("Fetcher", FormattableString.Invariant($"An error occurred while validating the system configuration password: {exception.Message}\r\n                            Go to the tray controller to enter the current system configuration password."));
                        printExceptionMessageFirst = false;
                    }
                }

                // This also runs after a successful construction, so Start returns about 10
                // seconds after success.
                Thread.Sleep(MasterKeyRetrieveRetryIntervalMs);
            }
        }

        public void Close()
        {
            StopFetching = true;
        }
    }
}
