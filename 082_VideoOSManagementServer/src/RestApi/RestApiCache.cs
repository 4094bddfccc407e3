using Calbevia.Infrastructure.Common;

using System.Collections.Concurrent;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Cache of items provided by Configuration API
    /// </summary>
    internal static class RestApiCache
    {
        /// <summary>
        /// A <see cref="Dictionary{TKey,TValue}" /> containing all methods with method id as key
        /// </summary>
        private static ConcurrentDictionary<string, MethodInfo> _methods = null;

        /// <summary>
        /// Dictionary of translated literals for the different languages that the REST API is asked for.
        /// <para>Dictionary keys are the languages in the <see cref="RestApiParameters.Language"/> field.</para>
        /// <para>Dictionary values are the Dictionaries with the translations of the Configuration API literals.</para>
        /// </summary>
        private static readonly ConcurrentDictionary<string, Dictionary<string, string>> Languages = new ConcurrentDictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Helps us to update <see cref="SiteId"/> only one time and it will never change during IIS-cycle.
        /// </summary>
        private static bool _initialized = false;

        /// <summary>
        /// Gets or sets the instance that will be used to call the Configuration API
        /// </summary>
        internal static IConfigurationApiManager ConfigurationApiManager { get; set; } = new ConfigurationApiManager();

        /// <summary>
        /// Gets the site id of this site
        /// </summary>
        internal static System.Guid SiteId { get; private set; } = System.Guid.Empty;

        /// <summary>
        /// Gets the <see cref="MethodInfo"/> object with information about a method.
        /// </summary>
        /// <param name="methodId">The id for the method with sub type</param>
        /// <returns>The method info or NULL is Configuration API failed</returns>
        public static MethodInfo GetMethodInfo(string methodId)
        {
            // The method table is loaded lazily on the first call and then kept for the life of
            // the process; later changes to the method definitions are not picked up.
            MethodInfo result;
            if (_methods == null)
            {
                MethodInfo[] methodInfos = ConfigurationApiManager.GetMethodDefinitions();
                // A duplicate MethodId overwrites the earlier entry, so the last definition
                // returned by the Configuration API wins.
                var methods = new ConcurrentDictionary<string, MethodInfo>();
                foreach (MethodInfo methodInfo in methodInfos)
                {
                    // Specifically allow overwriting in case of multiple method with the same id, e.g. metadataGroup with the same method Id for multiple types
                    methods[methodInfo.MethodId] = methodInfo;
                }

                _methods = methods;
            }

            // An unknown method id yields null rather than an exception, so callers must check the
            // result.
            if (_methods.TryGetValue(methodId, out result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the translations from Configuration API.
        /// <para>
        /// The translations are cached from first call, and so if the language is changed after the cache was created it will still use the original.
        /// </para>
        /// </summary>
        /// <param name="context">The REST API context.</param>
        /// <param name="language">The wanted laguage.</param>
        /// <returns>A <see cref="Dictionary{TKey,TValue}"/> with all the literals.</returns>
        public static Dictionary<string, string> GetTranslations(IRestApiRequestContext context, string language)
        {
            // The cache key is the language argument, but the lookup below uses the request's
            // language, so both must agree or the wrong translations get cached under this key.
            if (!Languages.TryGetValue(language, out var result))
            {
                result = ConfigurationApiManager.GetTranslations(context.RestApiRequestParameters.Language);
                // A null result from the Configuration API is stored too, so a failed lookup is
                // cached and never retried for that language.
                Languages[language] = result;
            }

            return result;
        }

        /// <summary>
        /// Gets a specific translation by id.
        /// <para>
        /// The translations are cached using <see cref="GetTranslations"/>.
        /// </para>
        /// </summary>
        /// <param name="context">The REST API context.</param>
        /// <param name="language">The wanted language.</param>
        /// <param name="id">The id for the wanted translateion.</param>
        /// <returns>The translation or NULL if or nothing could be retrieved</returns>
        public static string GetTranslationString(IRestApiRequestContext context, string language, string id)
        {
            var dictionary = GetTranslations(context, language);
            // GetTranslations can return null, and the cached null is handed back on every later
            // call.
            if (dictionary == null)
            {
                return null;
            }

            if (dictionary.TryGetValue(id, out var translation))
            {
                return translation;
            }

            return null;
        }

        /// <summary>
        /// Initialize static variables that only should be done once
        /// </summary>
        /// <param name="requestContext"></param>
        public static void Initialize(IRestApiRequestContext requestContext)
        {
            // SiteId is read once per process; later calls do nothing even if the server
            // information changes.
            if (!_initialized)
            {
                if (SiteId == System.Guid.Empty)
                {
                    // The server id must be a GUID string, otherwise the Guid constructor throws
                    // and the cache stays uninitialized.
                    SiteId = new System.Guid(ServerInformation.GetServerInformation(requestContext).Id);
                }

                _initialized = true;
            }
        }

    }
}
