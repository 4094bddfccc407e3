/*
 * Holds the access control lists of one security namespace and answers permission queries against
 * them. The store, flat or hierarchical according to the namespace structure, is loaded lazily
 * from the security component on first use. It is rebuilt after ForceNamespaceReload clears the
 * loaded flag. Queries format the token, wrap the current store in a matching evaluator and
 * delegate to it, and EvaluatePermissions is the shared rule that folds an ACL into allow and deny
 * masks for one identity. CheckPermission takes a separate path that asks the security component
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Management.Server
{
    internal sealed class GeminiSecurityNamespace : IGeminiSecurityNamespace
    {
        /// <summary>
        /// The empty store created here only matches the structure; the first query replaces it
        /// because _tokenStoreLoaded starts false. Any structure other than Flat or Hierarchical
        /// throws.
        /// </summary>
        public GeminiSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "GeminiSecurityNamespace");
            try
            {
                NamespaceInfo = description;

                _securityEvaluatorKey = NamespaceInfo.NamespaceId;
                _tokenStoreLoaded = false;
                switch ((SecurityNamespaceStructure)NamespaceInfo.Structure)
                {
                    case SecurityNamespaceStructure.Flat:
                        _tokenStore = new FlatStore<AccessControlList>(StringComparison.OrdinalIgnoreCase);
                        break;
                    case SecurityNamespaceStructure.Hierarchical:
                        _tokenStore = new HierarchicalStore<AccessControlList>(NamespaceInfo.Separator, _maxCachedItems, StringComparison.OrdinalIgnoreCase);
                        break;
                    default:
                        throw new ArgumentException("Invalid namespace structure");
                }
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "GeminiSecurityNamespace");
            }
        }

        #region Private methods

        private void EnsureNamespaceLoaded(IGeminiRequestContext requestContext)
        {
            // Fast path without the lock; the volatile flag makes a load published by another
            // thread visible here.
            if (_tokenStoreLoaded) return;

            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "EnsureNamespaceLoaded");
            try
            {
                _accessLock.AcquireWriterLock(-1);
                {
                    // Checked again under the writer lock, so threads that queued behind a loader
                    // return instead of loading a second time.
                    if (_tokenStoreLoaded) return;

                    // Drops whatever the request context holds under this namespace's id before
                    // the store is rebuilt.
                    requestContext.Items.Remove(_securityEvaluatorKey);

                    List<AccessControlEntry2> entries;
                    HashSet<string> roots = null;

                    using (var securityComponent = requestContext.CreateSecurityComponent())
                    {
                        // The query returns the entries first and, for hierarchical namespaces
                        // only, a second result set of tokens that is read into roots.
                        var resultColl = securityComponent.QuerySecurityAces(NamespaceInfo.NamespaceId, IsHierachical);
                        entries = resultColl.GetCurrent<AccessControlEntry2>().Items;
                        if (IsHierachical)
                        {
                            resultColl.NextResult();
                            roots = new HashSet<string>(resultColl.GetCurrent<string>().Items);
                        }
                    }

                    // Groups the entries by token, ignoring case, so all entries for one token end
                    // up in a single AccessControlList.
                    var tokenStoreEntries = new Dictionary<string, AccessControlList>(entries.Count, StringComparer.OrdinalIgnoreCase);
                    foreach (var accessControlEntry2 in entries)
                    {
                        AccessControlEntryDetails ace = accessControlEntry2 as AccessControlEntryDetails;
                        AccessControlList accessControlList;
                        if (!tokenStoreEntries.TryGetValue(ace.Token, out accessControlList))
                        {
                            // True only in a hierarchical namespace for a token absent from the
                            // second result set; for flat namespaces roots stays null and is never
                            // read.
                            var isRootNamespace = IsHierachical && !roots.Contains(ace.Token);
                            accessControlList = new AccessControlList(ace.Token, isRootNamespace);
                            tokenStoreEntries.Add(ace.Token, accessControlList);
                        }
                        accessControlList.SetAccessControlEntry(accessControlEntry2, false);
                    }

                    // A new store is filled inside the writer lock and then published, so
                    // concurrent loaders do not interleave and readers keep the store they hold.
                    var newTokenStore = IsHierachical
                        ? (ITokenStore<AccessControlList>)new HierarchicalStore<AccessControlList>(NamespaceInfo.Separator, _maxCachedItems, StringComparison.OrdinalIgnoreCase)
                        : new FlatStore<AccessControlList>(StringComparison.OrdinalIgnoreCase);
                    foreach (var tokenStoreToken in tokenStoreEntries.Keys)
                    {
                        newTokenStore[tokenStoreToken] = tokenStoreEntries[tokenStoreToken];
                    }
                    // Volatile write, so queries that read _tokenStore afterwards see the fully
                    // filled store.
                    _tokenStore = newTokenStore;

                    // Set after the store is published, so the fast path never returns before
                    // _tokenStore holds the new data.
                    _tokenStoreLoaded = true;
                }
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                // Release depends on IsWriterLockHeld because the early return at the double-check
                // and any exception both leave through here.
                if (_accessLock.IsWriterLockHeld)
                    _accessLock.ReleaseWriterLock();
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "EnsureNamespaceLoaded");
            }
        }

        #endregion
        #region Public methods

        //For usage in SecurityEvaluatorBase
        public static void EvaluatePermissions(IGeminiRequestContext requestContext, IIdentityService identityService, 
                                                IdentityDescriptor descriptor, AccessControlList accessControlList, out ulong effectiveAllow, out ulong effectiveDeny)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "EvaluatePermissions");
            try
            {
                effectiveAllow = 0;
                effectiveDeny = 0;

                // Allow and deny bits are ORed in from each entry that names the descriptor itself
                // or a group the descriptor belongs to, and deny then clears allow. For example,
                // allow 0b0111 and deny 0b0010 give effectiveAllow 0b0101 and effectiveDeny
                // 0b0010; an empty list gives zero for both.
                foreach (var ace in accessControlList.AccessControlEntries)
                {
                    // The direct match is tested first, so IsMember is only called for entries
                    // that name another identity.
                    if (IdentityDescriptorComparer.Instance.Equals(ace.Descriptor, descriptor))
                    {
                        effectiveAllow |= ace.Allow;
                        effectiveDeny |= ace.Deny;
                    }
                    else if (identityService.IsMember(requestContext, ace.Descriptor, descriptor))
                    {
                        effectiveAllow |= ace.Allow;
                        effectiveDeny |= ace.Deny;
                    }
                }

                effectiveAllow = effectiveAllow & ~effectiveDeny;
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, TraceLevel.Error, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "EvaluatePermissions");
            }
        }

        public void CheckPermission(IGeminiRequestContext requestContext, string token, string requestedPermission)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "CheckPermission");
            try
            {
                using (var securityComponent = requestContext.CreateSecurityComponent())
                {
                    string oldActionName, oldActionBits;
                    // Legacy information is read from the permission name before MapLegacyAction
                    // rewrites it through ref, so this call order matters.
                    SecurityManagerService.GetLegacyInformation(NamespaceInfo.NamespaceGuid, requestedPermission, out oldActionName, out oldActionBits);
                    SecurityManagerService.MapLegacyAction(NamespaceInfo.NamespaceGuid, ref requestedPermission);

                    // Works without the loaded token store; the check goes to the security
                    // component with both the mapped action name and the legacy action name and
                    // bits.
                    securityComponent.HasPermission(NamespaceInfo.NamespaceGuid, requestContext.AuthenticatedUserSid,
                        requestedPermission, token, oldActionName, oldActionBits);
                }
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "CheckPermission");
            }
        }

        public bool HasPermission(IGeminiRequestContext requestContext, string token, ulong requestedPermission, bool checkAdministrator)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "HasPermission");
            try
            {
                // Loads on first use. _tokenStore is read only after this call, so the evaluator
                // wraps the newest published store and keeps that store even if a reload later
                // swaps the field.
                EnsureNamespaceLoaded(requestContext);
                var tknStoreEvaluator = GetTokenStoreEvaluator(requestContext, _tokenStore);

                // Queries use the prefixed form; for example, "/cam/1/" becomes "XPCO/cam/1".
                token = FormatToken(token);

                return tknStoreEvaluator.HasPermission(requestContext, token, requestedPermission, checkAdministrator);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "HasPermission");
            }
        }

        public bool HasPermission(IGeminiRequestContext requestContext, string identitySid, string actionId, string objectId, bool checkAdministrator)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "HasPermission");
            try
            {
                EnsureNamespaceLoaded(requestContext);
                var tknStoreEvaluator = GetTokenStoreEvaluator(requestContext, _tokenStore);

                objectId = FormatToken(objectId);
                // An unknown action name throws SecurityActionDoesNotExistException before any
                // permission check.
                var requestedPermission = GetPermissionBitFromActionId(actionId);

                return tknStoreEvaluator.HasPermission(requestContext, objectId, new IdentityDescriptor(identitySid), requestedPermission, checkAdministrator);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "HasPermission");
            }
        }

        public AccessControlEntry2 QueryPermissionMask(IGeminiRequestContext requestContext, string token)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryPermissionMask");
            try
            {
                EnsureNamespaceLoaded(requestContext);
                var tknStoreEvaluator = GetTokenStoreEvaluator(requestContext, _tokenStore);

                token = FormatToken(token);
                // Evaluates for the request's current user context, whereas
                // QueryPermissionMaskForOther evaluates for the SID it is given.
                return tknStoreEvaluator.QueryEffectivePermissions(requestContext, token, requestContext.UserContext);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryPermissionMask");
            }
        }

        public AccessControlEntry2 QueryPermissionMaskForOther(IGeminiRequestContext requestContext, string token, string userSid)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryPermissionMaskForOther");
            try
            {
                var identityDescriptor = new IdentityDescriptor(userSid);
                EnsureNamespaceLoaded(requestContext);
                var tknStoreEvaluator = GetTokenStoreEvaluator(requestContext, _tokenStore);

                token = FormatToken(token);
                return tknStoreEvaluator.QueryEffectivePermissions(requestContext, token, identityDescriptor);
            }
            catch (Exception ex)
            {
                requestContext.RequestTracer.TraceException(0, _area, _layer, ex);
                throw;
            }
            finally
            {
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryPermissionMaskForOther");
            }
        }

        public void ForceNamespaceReload(IGeminiRequestContext requestContext)
        {
            requestContext.RequestTracer.TraceEnter(0, _area, _layer, "ForceNamespaceReload");
            try
            {
                _accessLock.AcquireReaderLock(-1);
                // Only marks the store stale. The data is rebuilt by the next call that reaches
                // EnsureNamespaceLoaded, and evaluators already built keep the store they hold.
                _tokenStoreLoaded = false;
            }
            finally
            {
                if (_accessLock.IsReaderLockHeld)
                    _accessLock.ReleaseReaderLock();
                requestContext.RequestTracer.TraceLeave(0, _area, _layer, "ForceNamespaceReload");
            }
        }

        #endregion

        #region Public Properties

        public SecurityNamespaceInfo NamespaceInfo { get; }

        public bool IsHierachical
        {
            // Compares the raw Structure integer with the Hierarchical enum value; Flat and any
            // other value count as non-hierarchical.
            get { return NamespaceInfo.Structure == (int)SecurityNamespaceStructure.Hierarchical; }
        }
        #endregion

        #region Private helper methods

        private ulong GetPermissionBitFromActionId(string actionId)
        {
            // The lookup by action name ignores case. When it fails, the legacy mapper's
            // SecurityAction for that id is looked up the same way.
            var actionDef = NamespaceInfo.Actions.FirstOrDefault(e => e.Name.Equals(actionId, StringComparison.OrdinalIgnoreCase));
            if (actionDef == null)
            {
                var legacyInfo = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(actionId);
                if (legacyInfo != null)
                    actionDef = NamespaceInfo.Actions.FirstOrDefault(e => e.Name.Equals(legacyInfo.SecurityAction, StringComparison.OrdinalIgnoreCase));
            }

            if (actionDef == null)
                throw new SecurityActionDoesNotExistException(actionId);

            return actionDef.PermissionBit;
        }

        /// <summary>
        /// Uses the same two-step lookup as GetPermissionBitFromActionId, but reports absence as
        /// false instead of throwing.
        /// </summary>
        public bool HasAction(string actionId)
        {
            var actionDef = NamespaceInfo.Actions.FirstOrDefault(e => e.Name.Equals(actionId, StringComparison.OrdinalIgnoreCase));
            if (actionDef == null)
            {
                var legacyInfo = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(actionId);
                if (legacyInfo != null)
                    actionDef = NamespaceInfo.Actions.FirstOrDefault(e => e.Name.Equals(legacyInfo.SecurityAction, StringComparison.OrdinalIgnoreCase));
            }

            if (actionDef != null)
                return true;

            return false;
        }

        private static string FormatToken(string token)
        {
            // Null, empty and the bare "XPCO" in any case pass through unchanged, which also keeps
            // token[0] below from running on an empty string.
            if (string.IsNullOrEmpty(token) || token.Equals(   "XPCO", StringComparison.OrdinalIgnoreCase))
                return token;

            // Adds the prefix with exactly one slash between it and the token, then trims trailing
            // slashes: "/cam/1/" becomes "XPCO/cam/1", "cam" becomes "XPCO/cam", and "/" becomes
            // "XPCO".
            token = token.Insert(0, token[0] == '/' ? "XPCO" : "XPCO/");
            token = token.TrimEnd('/');

            return token;
        }

        private ISecurityEvaluator GetTokenStoreEvaluator(IGeminiRequestContext requestContext, ITokenStore<AccessControlList> tokenStore)
        {
            object tknStoreEvaluator = null;

            var identityService = requestContext.GetIdentityService();
            // A new evaluator is built on every query around the store passed in. The casts rely
            // on the store type matching the structure, as the constructor and loader build it,
            // and any other structure returns null.
            switch ((SecurityNamespaceStructure)NamespaceInfo.Structure)
            {
                case SecurityNamespaceStructure.Flat:
                    tknStoreEvaluator = new FlatTokenStoreEvaluator((FlatStore<AccessControlList>)tokenStore, identityService);
                    break;
                case SecurityNamespaceStructure.Hierarchical:
                    tknStoreEvaluator = new HierarchicalTokenStoreEvaluator((HierarchicalStore<AccessControlList>)tokenStore, this, identityService);
                    break;
            }
            return (ISecurityEvaluator)tknStoreEvaluator;
        }
        #endregion

        #region Private variables

        /// <summary>
        /// Read without the lock by the fast path in EnsureNamespaceLoaded, hence volatile.
        /// </summary>
        private volatile bool _tokenStoreLoaded = false;
        private volatile ITokenStore<AccessControlList> _tokenStore;
        /// <summary>
        /// Its writer lock makes loading exclusive; ForceNamespaceReload takes it only as a reader.
        /// </summary>
        private readonly ReaderWriterLock _accessLock = new ReaderWriterLock();

        /// <summary>
        /// Set to the namespace id; the request-context item under this key is removed before each
        /// load.
        /// </summary>
        private string _securityEvaluatorKey;

        #endregion

        #region Private constants

        const string _area = "Security";
        const string _layer = "SecurityNamespace";

        private const int _maxCachedItems = 16384;

        #endregion
    }
}
