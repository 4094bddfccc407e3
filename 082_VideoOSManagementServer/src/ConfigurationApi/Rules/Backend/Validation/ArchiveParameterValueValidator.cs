/*
 * Accepts a value as "ArchiveStorage" when the archive proxy finds a storage with that id, and
 * GetItemType returns null when it does not. Validate compares the found type with the expected
 * type, ignoring case.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class ArchiveParameterValueValidator : IValueValidator
    {
        private readonly IArchiveProxy _archiveProxy;

        public ArchiveParameterValueValidator(IArchiveProxy archiveProxy)
        {
            _archiveProxy = archiveProxy;
        }
        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var archive = _archiveProxy.QueryArchiveStorage(requestContext, itemId);
            return archive != null ? "ArchiveStorage" : null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;
            var valueItemType = GetItemType(requestContext, value.ToString(), parameters);
            // A null item type is rejected explicitly before the comparison, so only an existing
            // archive storage combined with a matching expected type passes.
            return valueItemType != null
                ? expectedType.Equals(valueItemType, StringComparison.OrdinalIgnoreCase)
                : false;
        }
    }
}
