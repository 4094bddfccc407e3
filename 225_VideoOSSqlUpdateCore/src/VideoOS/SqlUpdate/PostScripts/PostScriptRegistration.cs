/*
 * Maps script versions to the post-scripts that run after them; one is registered, keyed by its
 * own Version property.
 */
using System;
using System.Collections.Generic;
using VideoOS.SqlUpdate.Core.Configuration;
using VideoOS.SqlUpdate.Core.Operations;
using VideoOS.SqlUpdate.Core.Scripts;

namespace VideoOS.SqlUpdate.PostScripts
{
    public class PostScriptRegistration : IPostScriptRegistration
    {
        private readonly IAppConfigProvider _appConfigProvider;
        private readonly IVmsDbOperations _vmsDbOperations;

        internal Dictionary<Version, IPostScript> PostScripts { get; }

        public PostScriptRegistration(IVmsDbOperations vmsDbOperations, IAppConfigProvider appConfigProvider)
        {
            _appConfigProvider = appConfigProvider;
            _vmsDbOperations = vmsDbOperations;

            var encryptMediaDbCertificate = new EncryptMediaDbCertificatePostScript(_vmsDbOperations, _appConfigProvider);

            PostScripts = new Dictionary<Version, IPostScript>
            {
                { encryptMediaDbCertificate.Version, encryptMediaDbCertificate }
            };
        }

        public IPostScript GetPostScript(Version scriptVersion)
        {
            IPostScript postScript;

            // The null check comes first because Dictionary.TryGetValue throws on a null key;
            // unversioned or unregistered versions get null.
            if (scriptVersion != null && PostScripts.TryGetValue(scriptVersion, out postScript))
            {
                return postScript;
            }

            return null;
        }
    }
}
