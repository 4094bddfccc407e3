/*
 * Post-script for version 22.2.1 that replaces the MediaDBCertificate system setting with its
 * symmetric encryption under the configured master key, stored as Base64.
 */
using System;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.Common.Crypto;

namespace VideoOS.SqlUpdate.PostScripts
{
    public class EncryptMediaDbCertificatePostScript : IPostScript
    {
        /// <summary>
        /// Returns a new Version each time; lookups still work because Version equality and hashing
        /// compare values.
        /// </summary>
        public Version Version => new Version(22, 2, 1);

        private readonly IAppConfigProvider _appConfigProvider;
        private readonly IVmsDbOperations _vmsDbOperations;

        public EncryptMediaDbCertificatePostScript
        (
            IVmsDbOperations vmsDbOperations,
            IAppConfigProvider appConfigProvider
        )
        {
            _appConfigProvider = appConfigProvider;
            _vmsDbOperations = vmsDbOperations;
        }

        public void Execute()
        {
            // The config is fetched at run time, not in the constructor, so the master key in
            // effect when the post-script runs is the one used.
            var appConfig = _appConfigProvider.Get();

            // read the certificate from the db
            var cert = _vmsDbOperations.GetSystemSetting("MediaDBCertificate");

            // A missing or empty setting is left untouched, and nothing is written.
            if (string.IsNullOrEmpty(cert))
                return;

            // encrypt the certificate
            var certEncrypted = EncryptionFactory.CreateSymmetric(appConfig.MasterKey)
                .EncryptToBase64String(cert);

            // write back the encrypted certificate
            _vmsDbOperations.SetSystemSetting("MediaDBCertificate", certEncrypted);
        }
    }
}
