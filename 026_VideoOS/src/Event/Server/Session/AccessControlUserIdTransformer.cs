using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.Event.Server.Session
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal class AccessControlUserIdTransformer : IUserIdTransformer
    {
        AccessControlManager _accessControlManager;
        internal AccessControlUserIdTransformer(AccessControlManager accessControlManager)
        {
            _accessControlManager = accessControlManager;
        }

        public IEnumerable<IUser> Transform(IEnumerable<IUser> userIds, bool inSession)
        {
            if (userIds == null)
                throw new ArgumentNullException(nameof(userIds));

            // Using a HashSet means a user produced twice, such as the same internal admin, is
            // returned only once, going by IUser equality.
            var updated = new HashSet<IUser>();
            var systems = new Dictionary<Guid, AccessControlSystem>();
            var unused = new HashSet<Guid>();

            foreach (var acs in _accessControlManager.GetAccessControlSystems())
            {
                var system = (AccessControlSystem)acs;
                if (system.GetAccessControlSystemManager() != null)
                {
                    var key = system.GetAccessControlSystemManager().Id;
                    // Two systems whose managers share an Id would make Add throw.
                    systems.Add(key, system);
                    unused.Add(key);
                }
            }

            foreach (var uid in userIds)
            {
                // Fix plugin application tokens
                if (uid.Type == UserType.PluginApplicationToken)
                {
                    Guid systemKey = uid.SystemId;
                    if (systems.TryGetValue(systemKey, out var systemRef))
                    {
                        // Only the first plugin token per system is handled; later tokens for the
                        // same system are dropped, since the key has already been removed from
                        // unused.
                        if (unused.Contains(systemKey))
                        {
                            // System exists and the 'token' has not already been checked for a valid personalized login
                            if (systemRef.PersonalizedLoginSupported && systemRef.PersonalizedLoginEnabled)
                            {
                                updated.Add(uid);
                            }
                            else
                            {
                                // Without an enabled personalized login, the plugin token is
                                // replaced by the system's internal admin user.
                                updated.Add(systemRef.GetInternalAdminUserId());
                            }

                            // Removing the key marks the system as handled, so the pass over
                            // unused below skips it.
                            _ = unused.Remove(systemKey);
                        }
                    }
                    else
                    {
                        // Cannot find system - no fix (nothing to fix), just forward it.
                        updated.Add(uid);
                    }
                }
                else
                {
                    updated.Add(uid);
                }
            }

            // left over from 'unused' are PluginApplicationTokens without a reference to an actual user aquired by the plugin against the system it's configured for.
            foreach (var unusedId in unused)
            {
                if (systems.TryGetValue(unusedId, out var systemRef))
                {
                    // System exists and the 'token' has not already been checked for a valid personalized login
                    if (systemRef.PersonalizedLoginSupported && systemRef.PersonalizedLoginEnabled)
                    {
                        // A personalized system with no user of its own adds its internal admin
                        // only when no user session already exists.
                        if (!inSession) // Only allow via protocol this is that only user has logged in with PluginApplicationToken (and does not have a user logged in already)
                        {
                            updated.Add(systemRef.GetInternalAdminUserId());
                        }
                    }
                    else
                    {
                        updated.Add(systemRef.GetInternalAdminUserId());
                    }
                }
                else
                {
                    // Every unused key was added to systems, so this lookup is not expected to
                    // fail.
                    Log.Error(this, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Internal error in AccessControlUserIdTransformer for system {0}", unusedId));
                }
            }

            return updated;
        }
    }
}
