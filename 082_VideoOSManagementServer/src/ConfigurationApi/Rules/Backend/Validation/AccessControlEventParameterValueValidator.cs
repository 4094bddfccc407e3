/*
 * Classifies an access-control event source by looking up the object with the given id and reading
 * its semicolon-separated RelationIds. The first of those ids is taken as a server group id, and
 * the group's ParentId decides the result. A group whose parent is AllSystemsGroupId yields
 * "AccessControlSystem", any other found group yields "AccessControlUnit", and no group yields
 * null. Validate compares that result with the expected type, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Rules.Interfaces;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class AccessControlEventParameterValueValidator : IValueValidator
    {
        private readonly IMIPObjectProxy _drarivelObjectProxy;
        private readonly IMIPServerGroupProxy _drarivelServerGroupProxy;
        /// <summary>
        /// Parent group id compared case-insensitively in GetItemType; a server group directly
        /// under it is classed as a whole system rather than a unit.
        /// </summary>
        private const string AllSystemsGroupId = "C3BAD46C-BBA8-0FB0-1580-244BCFE26ADD";

        public AccessControlEventParameterValueValidator(IMIPObjectProxy drarivelObjectProxy, IMIPServerGroupProxy drarivelServerGroupProxy)
        {
            _drarivelObjectProxy = drarivelObjectProxy;
            _drarivelServerGroupProxy = drarivelServerGroupProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var mipobject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, itemId);
            // For RelationIds "a; b" the split gives "a" and " b", and the trimmed first entry "a"
            // becomes the server group id; a null object makes the whole chain, and so serverId,
            // null.
            var serverId = mipobject?.RelationIds.Split(';').FirstOrDefault().Trim();
            var serverGroup = _drarivelServerGroupProxy.QueryServerGroupById(requestContext, serverId);
            if (serverGroup == null)
                return null;

            // Only the group's parent matters here; the object's own kind is not consulted.
            return string.Equals(serverGroup.ParentId, AllSystemsGroupId, StringComparison.OrdinalIgnoreCase)
                ? "AccessControlSystem"
                : "AccessControlUnit";
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;
            // A null item type from GetItemType fails the check below, because Equals against null
            // returns false.
            var valueItemType = GetItemType(requestContext, value.ToString(), parameters);
            return expectedType.Equals(valueItemType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
