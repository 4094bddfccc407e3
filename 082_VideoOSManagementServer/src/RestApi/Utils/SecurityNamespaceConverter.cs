/*
 * Translates between security-model identifiers and REST-facing names.
 * SecurityNamespaceActionConverter is built from one SecurityNamespaceInfo and maps action names
 * to permission bits and back. SecurityNamespaceResourceNameConverter holds one static table from
 * namespace Guid to REST resource name and searches it in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.RestApi.Models;

namespace VideoOS.Management.Server.RestApi.Utils
{
    internal class SecurityNamespaceActionConverter
    {
        /// <summary>
        /// Keys compare case-insensitively, so "View" and "view" are the same key.
        /// </summary>
        private Dictionary<string, ulong> _actionNameToMask = new Dictionary<string, ulong>(StringComparer.OrdinalIgnoreCase);

        internal SecurityNamespaceActionConverter(SecurityNamespaceInfo securityNamespaceInfo)
        {
            foreach (var action in securityNamespaceInfo.Actions)
            {
                // Uses the indexer, so a later action whose name matches an earlier one, ignoring
                // case, overwrites its bit instead of throwing.
                _actionNameToMask[action.Name] = action.PermissionBit;
            }
        }

        internal bool TryGetActionBit(string actionName, out ulong id)
        {
            return _actionNameToMask.TryGetValue(actionName, out id);
        }

        internal string GetActionNameFromBit(ulong bit)
        {
            // Scans linearly for an entry whose value equals bit exactly, so a combined mask such
            // as 0x3 finds nothing unless one action has that whole value, and no match returns
            // null. If two names share a bit, which one comes back depends on dictionary
            // enumeration order.
            foreach (var kvp in _actionNameToMask)
            {
                if (kvp.Value == bit)
                {
                    return kvp.Key;
                }
            }
            return null;
        }
    }

    internal static class SecurityNamespaceResourceNameConverter
    {
        internal static bool TryGetResourceName(Guid securityNamespaceId, out string resourceName)
        {
            // A namespace mapped to "NOT-DEFINED" still returns true with that text, so a true
            // result alone does not mean a usable resource name.
            if (_securityNamespaceToResourceName.TryGetValue(securityNamespaceId, out resourceName))
                return true;

            resourceName = null;
            return false;
        }

        internal static bool TryGetSecurityNamespaceId(string resourceName, out Guid id)
        {
            // Searches the values linearly and case-insensitively. With no match, FirstOrDefault
            // yields a default pair whose Key is Guid.Empty, which the check below treats as not
            // found; a null resourceName matches nothing. Three namespaces share "NOT-DEFINED", so
            // looking up that name can return only one of them.
            var result = _securityNamespaceToResourceName.FirstOrDefault(x => x.Value.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
            if (result.Key != Guid.Empty)
            {
                id = result.Key;
                return true;
            }
            id = Guid.Empty;
            return false;
        }

        /// <summary>
        /// Built once, when the class is first used. The collection initializer calls Add, so a
        /// repeated key would make type initialization fail.
        /// </summary>
        static Dictionary<Guid, string> _securityNamespaceToResourceName = new Dictionary<Guid, string>()
        {
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Camera,  "cameras"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.ManagementServer,  "sites"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.RecordingServer,  "recordingServers"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.FailoverServer,  "failoverRecorders"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Hardware,  "hardware"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Microphone,  "microphones"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Speaker,  "speakers"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Metadata,  "metadata"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Input,  "inputEvents"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Output,  "outputs"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.SmartWall,  "videoWalls"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Matrix,  "matrix"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.ViewGroup,  "viewGroups"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.UserDefinedEvent,  "userDefinedEvents"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Rule,  "rules"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Site,  "childSites"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.SystemMonitor,  "NOT-DEFINED"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.LogServer,  "NOT-DEFINED"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.SaveSearch,  "saveSearches"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.MetadataSearch,  "NOT-DEFINED"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.Alarms,  "alarmDefinitions"  },
            { VideoOS.Management.Common.SecurityNamespaceIdentifier.AccessControlUnits,  "accessControlUnits"  }
        };
    }
}
