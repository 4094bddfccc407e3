/*
 * Resolves display names for security namespaces and actions. Entries in the dictionary passed to
 * the constructor take priority; otherwise names come from the permission resource file with
 * product-name placeholders filled in, and the caller's default or the object's DisplayName is
 * used when no resource exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using VideoOS.Administration.WpfControls.Permission;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Administration.WpfControls
{
    public class SecurityInfoResourceRepository
    {
        private Dictionary<string, string> _drarivelResources;

        public SecurityInfoResourceRepository(Dictionary<string, string> drarivelResources)
        {
            _drarivelResources = drarivelResources;
        }

        public string LookupNamespaceDisplayName(SecurityNamespaceInfo namespaceInfo)
        {
            if (namespaceInfo == null)
                throw new ArgumentNullException(nameof(namespaceInfo));
            // A dictionary hit is returned even when its value is empty, unlike the action lookup
            // below.
            if (_drarivelResources.ContainsKey(namespaceInfo.NamespaceId))
            {
                return _drarivelResources[namespaceInfo.NamespaceId];
            }

            // The resource key is the namespace Name and the fallback is its DisplayName.
            return ResourceLookup(namespaceInfo.Name, namespaceInfo.DisplayName);
        }

        public string LookupDrarivelActionDefinitionDisplayName(string namespaceId, string actionId, string defaultName)
        {
            if (namespaceId == null) { throw new ArgumentNullException(nameof(namespaceId)); }
            if (actionId == null) { throw new ArgumentNullException(nameof(actionId)); }

            // The key is the two ids joined with no separator, e.g. namespace "N1" and action "A2"
            // give "N1A2".
            string key = namespaceId + actionId;
            if (_drarivelResources.ContainsKey(key))
            {
                // An entry that is present but null or empty still falls back to defaultName.
                if (!string.IsNullOrEmpty(_drarivelResources[key]))
                {
                    return _drarivelResources[key];
                }
            }

            return defaultName;
        }


        /// <summary>
        /// Static because it reads only the resource file, never the dictionary.
        /// </summary>
        public static string LookupActionDefinitionDisplayName(ActionDefinition actionDefinition)
        {
            if (actionDefinition == null)
                throw new ArgumentNullException(nameof(actionDefinition));
            return ResourceLookup(actionDefinition.Name, actionDefinition.DisplayName);
        }

        private static string ResourceLookup(string resourceKey, string defaultValue)
        {
            try
            {
                // Looks up the key for the current UI culture, using the resource manager's normal
                // culture fallback.
                var value = PermissionControlResources.ResourceManager.GetString(resourceKey, CultureInfo.CurrentUICulture);
                // No resource for this key returns the caller's default unchanged, so the
                // placeholders are replaced only in text that came from resources.
                if (value == null)
                {
                    return defaultValue;
                }
                // Each placeholder is replaced with the branded product name from OemResources;
                // text without placeholders passes through untouched.
                value = value.Replace("{OemClientName}", OemResources.Instance.SmartClient.ClientName);
                value = value.Replace("{MatrixApplicationName}", OemResources.Instance.Manager.MatrixApplicationName);
                value = value.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
                return value;
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource file or satellite assembly is treated like a missing key
                // instead of failing the lookup.
                return defaultValue;
            }
            catch (MissingSatelliteAssemblyException)
            {
                return defaultValue;
            }
        }
    }
}
