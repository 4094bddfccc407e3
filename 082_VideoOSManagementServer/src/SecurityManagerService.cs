/*
 * Keeps an in-memory cache of security namespaces read from the database, answers permission
 * checks against it, and applies permission and namespace edits. Many public calls first run
 * EnsureNamespacesLoaded, which builds or refreshes the cache under the writer lock according to
 * _cacheStatus, and then read _securityNamespaces under the reader lock. Namespace create, update
 * and delete write the database through a security component first, then replace or remove the
 * cache entry under the writer lock. When the database reports a change, permission edits reload
 * the affected namespace object, log the change session, notify the server and fire role-changed
 * events. HasPermission maps legacy action names and resolves video wall and private view group
 * tokens, then hands the decision to the namespace object.
 */
namespace VideoOS.Management.Server
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq; 
using System.DirectoryServices;
using System.Threading;
using System.Web;
using System.Data;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using GeminiDatabase;
using static GeminiApplicationCore;
using VideoOS.Common.Integration.LPR;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Server.Log;

/// <summary>
/// This is the security manager service, responsible for all type of
/// user authorization and authentication.
/// </summary>
/// <remarks>
/// Terminology
/// - Security token
///   A security token is a string identifying a specific instance of
///   an security namespace, i.e. the tree path to a camera object is
///   a security token in the CAMERA security namespace. The security
///   token does not uniquely identify the security namespace, just an
///   instance within that namespace.
/// </remarks>
internal class SecurityManagerService : ISecurityManagerService, IGeminiServerService
{
    /// <summary>
    /// Trace area and layer passed to the request tracer's enter, leave and exception calls
    /// throughout this class.
    /// </summary>
    private const string _area = "Security";
    private const string _layer = "SecurityManagerService";

    /// <summary>
    /// Cache of namespace objects keyed by namespace GUID. It is read under the reader lock and
    /// written under the writer lock. On a full load it is replaced as a whole. Create and update
    /// put single entries with the indexer, so a second write for the same GUID replaces the first.
    /// Delete removes single entries.
    /// </summary>
    private Dictionary<Guid, IGeminiSecurityNamespace> _securityNamespaces = new Dictionary<Guid, IGeminiSecurityNamespace>();

    /// <summary>
    /// Guards _securityNamespaces. A thread that holds the reader lock must not then ask for the
    /// writer lock. For that reason, every method here calls EnsureNamespacesLoaded, which may take
    /// the writer lock, before it takes the reader lock, and DeleteObjectClass releases its reader
    /// lock before it takes the writer lock.
    /// </summary>
    private ReaderWriterLock _namespaceLock = new ReaderWriterLock();

	/// <summary>
	/// Holds a CacheStatus value as an int so that Interlocked.CompareExchange and Exchange can
	/// read and set it atomically. It starts at NotLoaded, so the first call that reaches
	/// EnsureNamespacesLoaded builds the dictionary from the database.
	/// </summary>
	private int _cacheStatus = (int)CacheStatus.NotLoaded;
    
    /// <summary>
    /// NotLoaded makes EnsureNamespacesLoaded rebuild the whole dictionary. SecurityNotReloaded
    /// keeps the cached objects and asks each one to reload. UpToDate skips both.
    /// ForceReloadOfAllNamespaces moves the value from UpToDate to SecurityNotReloaded, and
    /// EnsureNamespacesLoaded moves it back to UpToDate after a successful load.
    /// </summary>
    private enum CacheStatus 
    {
        NotLoaded = 0,
        SecurityNotReloaded = 1,
        UpToDate = 2,
    }
    
	#region public constructor

	/// <summary>
	/// Does no work. The namespace cache is filled lazily by the first call that reaches
	/// EnsureNamespacesLoaded, and StartService is empty as well.
	/// </summary>
	public SecurityManagerService()
	{
	}

	#endregion

    #region Public interface methods

    /// <summary>
    /// Gets the security namespace.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId"></param>
    /// <returns></returns>
    public IGeminiSecurityNamespace GetSecurityNamespace(IGeminiRequestContext requestContext, Guid namespaceId)
    {
        // Checks the context before TraceEnter, because the tracer is reached through
        // requestContext.
        Validation.CheckRequestContext(requestContext);
        IGeminiSecurityNamespace namespaceObject = null;
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "GetSecurityNamespace");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // Taken only after EnsureNamespacesLoaded has returned and released any writer lock it
            // held. TryGetValue leaves namespaceObject null for an unknown GUID, so callers get
            // null rather than an exception. HasPermission turns that null into a VMO60325
            // exception.
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
            _securityNamespaces.TryGetValue(namespaceId, out namespaceObject);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            // The lock may not be held if EnsureNamespacesLoaded threw first, so it is released
            // only when this thread actually holds it.
            if (_namespaceLock.IsReaderLockHeld) 
                _namespaceLock.ReleaseReaderLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "GetSecurityNamespace");
        }
        return namespaceObject;
    }

    /// <summary>
    /// Returns a list of all security namespaces.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <returns></returns>
    public IEnumerable<IGeminiSecurityNamespace> GetSecurityNamespaces(IGeminiRequestContext requestContext)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "GetSecurityNamespaces");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // Copies the values into a new list while the reader lock is held. Callers then
            // enumerate a snapshot instead of the live dictionary, which create and delete calls
            // change under the writer lock. The return inside try still runs the finally block, so
            // the lock is released after the copy is complete.
            List<IGeminiSecurityNamespace> allNamespaces = new List<IGeminiSecurityNamespace>();
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
            foreach (IGeminiSecurityNamespace namespaceObject in _securityNamespaces.Values)
            {
                allNamespaces.Add(namespaceObject);
            }
            return allNamespaces;
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsReaderLockHeld)
                _namespaceLock.ReleaseReaderLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "GetSecurityNamespaces");
        }
    }

    /// <summary>
    /// Gets the security namespace a security token is associated with.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="securityToken">Security token.
    /// The security token must have been registered with the security manager.
    /// If the security token has not been registered, it will always evaluate
    /// to the root container.
    /// </param>
    /// <returns>The security namespace that will evaluate the security token.</returns>
    public IGeminiSecurityNamespace GetSecurityNamespaceFromToken(IGeminiRequestContext requestContext, string securityToken)
    {
        Validation.CheckRequestContext(requestContext);
        IGeminiSecurityNamespace namespaceObject = null;
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "GetSecurityNamespaceFromToken");
        try
        {
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // The component maps a token to the string id of its namespace. A null id means
                // the token is unknown and becomes SecurityObjectDoesNotExistException. A non-null
                // id is parsed with new Guid, which throws FormatException if it is not in GUID
                // form.
                string namespaceId = component.GetSecurityNamespaceIdFromToken(securityToken);
                if (namespaceId == null)
                    throw new SecurityObjectDoesNotExistException(securityToken);
                // Goes through GetSecurityNamespace, so the cache is loaded if needed. The result
                // is null when the database knows the namespace id but the cache has no entry for
                // it.
                namespaceObject = GetSecurityNamespace(requestContext, new Guid(namespaceId));
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "GetSecurityNamespaceFromToken");
        }
        return namespaceObject;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Null check on the context, used at the start of the public methods together with or instead
    /// of Validation.CheckRequestContext.
    /// </summary>
    private static void ValidateRequestContext(IGeminiRequestContext requestContext)
    {
        GeminiValidation.CheckForNull(requestContext, "requestContext");
    }

    /// <summary>
    /// Double-checked loading. A fast atomic read skips all locking once the cache is up to date.
    /// Otherwise the writer lock is taken, the status is read again, and the work is chosen by
    /// status. Because the status is set to UpToDate only at the end of the try block, an exception
    /// while loading leaves the old status in place, and the next call tries again.
    /// </summary>
    private void EnsureNamespacesLoaded(IGeminiRequestContext requestContext)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "EnsureNamespacesLoaded");
        try
        {
            // CompareExchange with value 0 and comparand 0 is used as an atomic read. It writes 0
            // only when the field is already 0, so the field never changes. Example: with status 2
            // (UpToDate) it returns 2, the if is skipped, and no lock is taken.
            int currentStatus = Interlocked.CompareExchange(ref _cacheStatus, 0, 0);
            if (currentStatus != (int)CacheStatus.UpToDate)
            {
                _namespaceLock.AcquireWriterLock(Timeout.Infinite);
                // Read again under the writer lock, because another thread may have finished
                // loading while this one waited. Without the second check, both threads would
                // rebuild or reload.
                currentStatus = Interlocked.CompareExchange(ref _cacheStatus, 0, 0);
                if (currentStatus != (int)CacheStatus.UpToDate)
                {
                    if (currentStatus == (int)CacheStatus.NotLoaded)
                    {
                        // The new dictionary is filled in a local and assigned only when complete.
                        // If the database read throws, _securityNamespaces and _cacheStatus keep
                        // their old values.
                        Dictionary<Guid, IGeminiSecurityNamespace> namespaces = new Dictionary<Guid, IGeminiSecurityNamespace>();
                        SecurityNamespaceInfo[] namespaceInfos = GetNamespaceFromDatabase(requestContext, string.Empty);
                        if (namespaceInfos != null)
                        {
                            foreach (SecurityNamespaceInfo namespaceInfo in namespaceInfos)
                            {
                                // Written with the indexer, so a repeated GUID overwrites the
                                // earlier entry instead of throwing. GetNamespaceFromDatabase
                                // already throws on a duplicate GUID, through Dictionary.Add,
                                // before this loop is reached.
                                namespaces[namespaceInfo.NamespaceGuid] = new GeminiSecurityNamespace(requestContext, namespaceInfo);
                            }
                        }
                        _securityNamespaces = namespaces;
                    }
                    else // force reloading of all the namespaces, but keep the objects, so we don't get in trouble...
                    {
                        // In the SecurityNotReloaded case the existing namespace objects stay in
                        // the dictionary, and each one is told to reload. Objects that callers
                        // already obtained from GetSecurityNamespace are therefore still the
                        // cached ones.
                        foreach (IGeminiSecurityNamespace securityNamespace in _securityNamespaces.Values)
                        {
                            securityNamespace.ForceNamespaceReload(requestContext);
                        }
                    }
                    // Published only after the rebuild or reload loop finished without an
                    // exception.
                    Interlocked.Exchange(ref _cacheStatus, (int)CacheStatus.UpToDate);
                }
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            // The writer lock is taken only on the path where the cache was not up to date, so it
            // is released only if this thread holds it.
            if (_namespaceLock.IsWriterLockHeld)
                _namespaceLock.ReleaseWriterLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "EnsureNamespacesLoaded");
        }
    }

    /// <summary>
    /// Reads the namespace information from the database.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="namespaceId">Namespace ID, if empty, all namespaces is fetched.</param>
    /// <returns>The security namespaces.</returns>
    private static SecurityNamespaceInfo[] GetNamespaceFromDatabase(IGeminiRequestContext requestContext, string namespaceId)
    {
        IEnumerable<SecurityNamespaceInfo> configurations = null;
        IEnumerable<ActionDefinition> actions = null;
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            // One query returns two result sets in a fixed order: namespace rows first, then
            // action definitions. NextResult must be called between the two GetCurrent reads, or
            // the action read would look at the namespace rows. With an empty namespaceId, all
            // namespaces are requested.
            ResultCollection namespaceResultSet = component.QuerySecurityNamespaces(namespaceId);
            configurations = namespaceResultSet.GetCurrent<SecurityNamespaceInfo>().Items;
            namespaceResultSet.NextResult();
            actions = namespaceResultSet.GetCurrent<ActionDefinition>().Items;
        }
        Dictionary<Guid, SecurityNamespaceInfo> dictionary = null;
        if (configurations != null)
        {
            dictionary = new Dictionary<Guid, SecurityNamespaceInfo>();
            foreach (SecurityNamespaceInfo info in configurations)
            {
                // Add throws ArgumentException if two namespace rows share a GUID, which aborts
                // the whole load.
                dictionary.Add(info.NamespaceGuid, info);
            }
        }
        // Each action is appended to the Actions list of the namespace with the same GUID. An
        // action whose namespace is not among the returned rows finds no entry in TryGetValue and
        // is dropped. This is the case when only one namespace was requested and the action
        // belongs to another.
        if (actions != null && dictionary != null) // Assign action definition to namespace info.
        {
            foreach (ActionDefinition action in actions)
            {
                SecurityNamespaceInfo info = null;
                // remove action on server if it is not licensed - no prohibited action available
                if (action.NamespaceGuid == SecurityNamespaceIdentifier.ManagementServer &&
                    action.Name.Equals("AUTHORIZE_USER", StringComparison.OrdinalIgnoreCase) &&
                    !GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "DualAuthorization"))
                {
                    continue;
                }
                // Reached only by actions that passed the license test above, so the
                // ManagementServer namespace loses AUTHORIZE_USER (name matched ignoring case)
                // whenever DualAuthorization is not licensed.
                if (dictionary.TryGetValue(action.NamespaceGuid, out info))
                {
                    info.Actions.Add(action);
                }
            }
        }
        // With an empty namespaceId the array holds every namespace. For a single id,
        // CreateSecurityNamespace and UpdateSecurityNamespace read element 0 as the namespace they
        // just wrote.
        return dictionary.Values.ToArray();
    }

    public void ForceReloadOfAllNamespaces(IGeminiRequestContext requestContext)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "ForceReloadOfAllNamespaces");
        try
        {
            // The reader lock cannot be held while EnsureNamespacesLoaded holds the writer lock,
            // so the status change happens either before or after a load, not during one. The
            // compare only succeeds from UpToDate. Example: if the status is 0 (NotLoaded), the
            // comparand 2 does not match, the status stays 0, and the pending full rebuild is not
            // turned into a lighter reload.
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
			// When the cache is up to date, SecurityNotReloaded makes the next EnsureNamespacesLoaded
			// call ForceNamespaceReload on every cached namespace rather than rebuild the dictionary.
			Interlocked.CompareExchange(ref _cacheStatus, (int)CacheStatus.SecurityNotReloaded, (int)CacheStatus.UpToDate);
        }
        finally
        {
            if (_namespaceLock.IsReaderLockHeld)
                _namespaceLock.ReleaseReaderLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "ForceReloadOfAllNamespaces");
        }
    }

    /// <summary>
    /// Registers a new security namespace.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="description">Namespace descriptions. The NamespaceId and Name
    /// must be unique. Please use the GUID name as a NamespaceId.</param>
    /// <param name="orderAfterNamespaceId">A security namespace ID. If not empty, the new security namespace
    /// will be ordered after the other in internal bookkeeping. Otherwise is has no meaning.</param>
    public void CreateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description, string orderAfterNamespaceId)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "CreateSecurityNamespace");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // Runs before anything is written, so a namespace whose action list lacks GENERIC_READ
            // or ADMIN_SECURITY is rejected without touching the database. A description with a
            // null Actions list passes.
            ValidateSecurityActions(description);

            SecurityNamespaceInfo[] namespaceInfos;
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // The database is written first. The cache entry is then built from a fresh read,
                // so it holds the stored form of the namespace, with its actions attached and the
                // license filter in GetNamespaceFromDatabase applied.
                component.CreateSecurityNamespace(description, orderAfterNamespaceId);
            }

            namespaceInfos = GetNamespaceFromDatabase(requestContext, description.NamespaceId);

            // The writer lock is taken only for the dictionary write, after all database work, so
            // readers are blocked for the shortest time. The indexer replaces any existing entry
            // with the same GUID.
            _namespaceLock.AcquireWriterLock(Timeout.Infinite);
            _securityNamespaces[description.NamespaceGuid] = new GeminiSecurityNamespace(requestContext, namespaceInfos[0]);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsWriterLockHeld)
                _namespaceLock.ReleaseWriterLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "CreateSecurityNamespace");
        }
    }

    /// <summary>
    /// Updates the security namespace.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="description">The description.</param>
    public void UpdateSecurityNamespace(IGeminiRequestContext requestContext, SecurityNamespaceInfo description)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "UpdateSecurityNamespace");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // Looks up the namespace through the service returned by the context, keyed by the
            // GUID parsed from NamespaceId. The same call also brings the cache up to date if
            // needed.
            IGeminiSecurityNamespace namespaceToUpdate = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, new Guid(description.NamespaceId));
            // Only user-defined namespaces may be changed here. Built-in ones raise
            // NotSupportedException before validation and before any database write.
            if (!namespaceToUpdate.NamespaceInfo.UserDefined)
                throw new NotSupportedException();
            ValidateSecurityActions(description);

            SecurityNamespaceInfo[] namespaceInfos;
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                component.UpdateSecurityNamespace(description);
            }

            namespaceInfos = GetNamespaceFromDatabase(requestContext, description.NamespaceId);

            _namespaceLock.AcquireWriterLock(Timeout.Infinite);
            // Replaces the cached object with a new one built from the re-read row.
            // ForceNamespaceReload, by contrast, keeps the existing object.
            _securityNamespaces[description.NamespaceGuid] = new GeminiSecurityNamespace(requestContext, namespaceInfos[0]);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsWriterLockHeld)
                _namespaceLock.ReleaseWriterLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "UpdateSecurityNamespace");
        }
    }

	/// <summary>
	/// Deletes the security namespace.
	/// </summary>
	/// <param name="requestContext">The request context.</param>
	/// <param name="namespaceId">The namespace id.</param>
	public void DeleteSecurityNamespace(IGeminiRequestContext requestContext, Guid namespaceId)
	{
		Validation.CheckRequestContext(requestContext);
		requestContext.RequestTracer.TraceEnter(0, _area, _layer, "DeleteSecurityNamespace");
		try
		{
			ValidateRequestContext(requestContext);
			EnsureNamespacesLoaded(requestContext);
			IGeminiSecurityNamespace namespaceToDelete = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId);
			// As in UpdateSecurityNamespace, built-in namespaces are refused with
			// NotSupportedException before anything is deleted.
			if (!namespaceToDelete.NamespaceInfo.UserDefined)
				throw new NotSupportedException();
			using (ISecurityComponent component = requestContext.CreateSecurityComponent())
			{
				component.DeleteSecurityNamespace(namespaceId);
			}

			// The cache entry is removed only after the database delete has returned. If the
			// delete throws, the cache keeps the namespace and still matches the database.
			_namespaceLock.AcquireWriterLock(Timeout.Infinite);
			if (_securityNamespaces.ContainsKey(namespaceId))
				_securityNamespaces.Remove(namespaceId);
		}
		catch (Exception exception)
		{
			requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
			throw;
		}
		finally
		{
			if (_namespaceLock.IsWriterLockHeld)
				_namespaceLock.ReleaseWriterLock();
			requestContext.RequestTracer.TraceLeave(0, _area, _layer, "DeleteSecurityNamespace");
		}
	}

    /// <summary>
    /// Register a new security object with the security manager.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">Namespace containing the resource.</param>
    /// <param name="objectId">Security token.</param>
    /// <param name="parentObjectId">Security token of the parent object or null if no parent.</param>
    public void RegisterSecurityObject(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string parentObjectId)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "RegisterSecurityObject");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            // Objects can be registered only in user-defined namespaces. Others raise
            // NotSupportedException before the database is called.
            if (!requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).NamespaceInfo.UserDefined)
                throw new NotSupportedException();
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // Update it only if there is a change
                if (component.RegisterObject(namespaceId, objectId, parentObjectId))
                    requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
            }

            // GetViewGroupIdIfExist fills PrivateViewGroupTokenCache only when it is empty.
            // Clearing it here, whenever a parent was given, makes the next ViewGroup permission
            // check read the tokens from the database again.
            if(!string.IsNullOrEmpty(parentObjectId))
                PrivateViewGroupTokenCache.Clear();
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "RegisterSecurityObject");
        }
    }

    /// <summary>
    /// Unregister a new security object with the security manager.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId"></param>
    /// <param name="objectId"></param>
    public void UnregisterSecurityObject(IGeminiRequestContext requestContext, Guid namespaceId, string objectId)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "UnregisterSecurityObject");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            if (!requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).NamespaceInfo.UserDefined)
                throw new NotSupportedException();
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // Update it only if there is a change
                if (component.UnregisterObject(namespaceId, objectId))
                {
                    // The namespace is reloaded only when UnregisterObject returns true.
                    requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
                }
            }

			// Unlike RegisterSecurityObject, the token cache is cleared whether or not anything
			// was unregistered and whatever the parent was.
			PrivateViewGroupTokenCache.Clear();
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "UnregisterSecurityObject");
        }
    }
    
    /// <summary>
    /// Reads the access control entries for one token directly from the database, not from the
    /// namespace cache. The entries are returned for all identities, without filtering.
    /// </summary>
    public AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryPermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // ToArray materialises the entries before the using block disposes the component.
                return component.QueryPermissions(namespaceId, securityToken).GetCurrent<AccessControlEntry>().Items.ToArray();
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryPermissions");
        }
    }

    public AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string identity)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryPermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // Items is used as a List, because Add and FindAll are called on it below.
                var permissions = component.QueryPermissions(namespaceId, securityToken).GetCurrent<AccessControlEntry>().Items;
                // Add "Plugins matrix permission"
				Guid guid;
                // For the Matrix namespace, when the token parses as a GUID, a matrix-specific
                // query runs for this identity. If it succeeds, a GENERIC_READ entry for the
                // identity is appended before filtering. The added entry carries the identity as
                // its SID, so the filter below keeps it.
                if (namespaceId == SecurityNamespaceIdentifier.Matrix && Guid.TryParse(securityToken, out guid))
                {
                    if(component.QueryMatrixPermission(identity, securityToken))
                    {
                        permissions.Add(new AccessControlEntry("GENERIC_READ", identity, false));
                    }
                }
                // Keeps only the entries for the given identity, comparing SIDs ignoring case, so
                // an entry stored in a different letter case still matches.
                return permissions.FindAll(e => e.Sid.Equals(identity, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryPermissions");
        }
    }

    public AccessControlEntry[] QueryPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string[] identity)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryPermissions");
        try
        {
            // Validation and namespace loading run only when the context is a
            // GeminiRequestContext. Other context types go straight to the database query, which
            // does not use the namespace cache.
            GeminiRequestContext gimContext = requestContext as GeminiRequestContext;
            if (gimContext != null)
            {
                ValidateRequestContext(gimContext);
                EnsureNamespacesLoaded(gimContext);
            }
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // Keeps the entries whose SID appears in the identity array, compared ignoring
                // case. Each entry scans the array, so the work grows with entries times
                // identities.
                return component.QueryPermissions(namespaceId, securityToken).GetCurrent<AccessControlEntry>().Items.FindAll(e => identity.Contains(e.Sid, StringComparer.OrdinalIgnoreCase)).ToArray();
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryPermissions");
        }
    }

    public bool AddPermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "AddPermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // Passes replace = false, so the entries are added to the existing permissions.
            // ReplacePermissions passes true instead.
            return UpdatePermissions(requestContext, namespaceId, securityToken, objectName, entries, false);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "AddPermissions");
        }
    }

    public bool ReplacePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] entries)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "ReplacePermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            // The same path as AddPermissions, with replace = true passed to the component.
            return UpdatePermissions(requestContext, namespaceId, securityToken, objectName, entries, true);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "ReplacePermissions");
        }
    }

    public bool RemovePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] removeEntries)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "RemovePermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            // One session id groups every database change of this call, so LogSession records them
            // as one session.
            Guid sessionId = Guid.NewGuid();
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                bool result;
                // Matrix objects other than the root token "/" use the matrix permission store.
                // The root "/" and every other namespace use the generic store. Example: Matrix
                // with token "/" goes to RemovePermissions, and Matrix with any other token goes
                // to RemoveMatrixPermissions.
                if (namespaceId == SecurityNamespaceIdentifier.Matrix && securityToken != "/")
                {
                    //Not root security token
                    result = component.RemoveMatrixPermissions(securityToken, objectName, removeEntries, sessionId);
                }
                else
                {
                    result = component.RemovePermissions(namespaceId, securityToken, objectName, removeEntries, sessionId);
                }
                // Follow-up work runs only when the component reports a change: reload the
                // namespace cache, log the session, notify the server, and fire role events.
                if (result)
                {
                    requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
                    using (VmoLogManager log = new VmoLogManager(requestContext))
                    {
                        log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                    Integration.TryNotifyServerAsync();

                    // A set removes repeated SIDs, so each role gets at most one change event even
                    // when several removed entries name it.
                    HashSet<string> roles = new HashSet<string>();
                    foreach (var entry in removeEntries)
                    {
                        roles.Add(entry.Sid);
                    }

                    // Entries in the returned array can be null, which the check below allows for.
                    // Only identities of type Role fire a configuration-changed event, while users
                    // and groups fire none.
                    VideoOS.Management.Common.Identity[] identities = IdentityCache.ReadIdentitiesFromCache(requestContext, roles.ToArray(), QueryMembership.Direct);
                    foreach (var identity in identities)
                    {
                        if (identity != null && identity.Type == IdentityType.Role)
                        {
                            Integration.FireConfigurationChanged(requestContext, "Role", identity.Sid, EventAction.Updated, string.Empty);
                        }
                    }

                }
                return result;
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "RemovePermissions");
        }
    }
    
    public bool AddRemovePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string objectName, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "RemovePermissions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            bool success = false;
            Guid sessionId = Guid.NewGuid();
            // Fetched before any database change and reused in the finally block below, so the
            // reload acts on the same cached object.
            IGeminiSecurityNamespace namespaceToUpdate = requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId);
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // As in RemovePermissions, Matrix objects other than the root "/" use the matrix
                // permission store.
                if (namespaceId == SecurityNamespaceIdentifier.Matrix && securityToken != "/")
                {
                    // Same store choice as in RemovePermissions: Matrix objects other than "/" use
                    // the matrix permission store.
                    success = component.RemoveMatrixPermissions(securityToken, objectName, removeEntries, sessionId);
                }
                else
                {
                    success = component.RemovePermissions(namespaceId, securityToken, objectName, removeEntries, sessionId);
                }
            }
            if (success)
            {
                // When the removal changed something, entries are added here. The finally block still
                // reloads, logs and notifies even if adding throws, so the cache shows whatever
                // was written.
                try
                {
                    // UpdatePermissions does its own reload, logging and role events when its
                    // write changes something. In that case the namespace is reloaded again in the
                    // finally block. Its result is ignored, and the method returns true because
                    // the removal already succeeded.
                    UpdatePermissions(requestContext, namespaceId, securityToken, objectName, addEntries, false);
                }
                finally
                {
                    namespaceToUpdate.ForceNamespaceReload(requestContext);

                    using (VmoLogManager log = new VmoLogManager(requestContext))
                    {
                        log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                    }
                    Integration.TryNotifyServerAsync();

                    // Both added and removed SIDs are gathered, so any role touched on either side
                    // gets one event.
                    HashSet<string> roles = new HashSet<string>();
                    foreach (var entry in addEntries)
                    {
                        roles.Add(entry.Sid);
                    }
                    foreach (var entry in removeEntries)
                    {
                        roles.Add(entry.Sid);
                    }

                    VideoOS.Management.Common.Identity[] identities = IdentityCache.ReadIdentitiesFromCache(requestContext, roles.ToArray(), QueryMembership.Direct);
                    foreach (var identity in identities)
                    {
                        if (identity != null && identity.Type == IdentityType.Role)
                        {
                            Integration.FireConfigurationChanged(requestContext, "Role", identity.Sid, EventAction.Updated, string.Empty);
                        }
                    }
                }
            }
            else
            {
                // When the removal changed nothing, the result of the add alone is returned.
                // Example: removal false and add true gives true, and both false gives false.
                success = UpdatePermissions(requestContext, namespaceId, securityToken, objectName, addEntries, false);
            }
            return success;
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "RemovePermissions");
        }
    }

    internal static bool UpdatePermissions(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string objectName, AccessControlEntry[] entries, bool replace)
    {
        // Collects the distinct SIDs in first-seen order. List.Contains compares strings
        // ordinally, so SIDs differing only in case count as two. Example: entries with SIDs A, B,
        // A give [A, B].
        var identities = new List<string>();
        foreach (var permission in entries)
        {
            if (!identities.Contains(permission.Sid))
            {
                identities.Add(permission.Sid);
            }
        }
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {

            // The loop below reads account[i] against identities[i], so the array is used in the
            // same order as the SIDs passed in.
            VideoOS.Management.Common.Identity[] account = IdentityCache.ReadIdentitiesFromCache(requestContext, identities.ToArray(), QueryMembership.Direct);
            // Ensure that the enetered users / user groups are unique and resolvable
            for (int i = 0; i < identities.Count; i++)
            {
                // A cache miss falls back to reading the identity from its source.
                if (account[i] == null)
                    account[i] = IdentityAccessor.ReadIdentityFromSource(requestContext, identities[i]);
                // An identity that cannot be resolved even from its source aborts the call before
                // any database write, so nothing is stored partially.
                if (account[i] == null)
                    throw VmoExceptionFactory.VMO60154_ActiveDirectoryAccessException();
                // Every identity except a role must carry a domain. Example: a user with an empty
                // Domain raises InvalidDomainException, while a role with no domain passes.
                if (String.IsNullOrEmpty(account[i].Domain) && account[i].Type != IdentityType.Role)
                    throw new InvalidDomainException();
            }

            // Update the database
            Guid sessionId = Guid.NewGuid();

            //Matrix recipients
            bool result;
            // Matrix objects other than the root "/" use the matrix store, the same choice as in
            // the remove paths.
            if (namespaceId == SecurityNamespaceIdentifier.Matrix && objectId != "/")
            {
                //Not root security token
                result = component.AddMatrixPermission(objectId, objectName, entries, replace, sessionId);
            }
            else
            {
                result = component.AddPermission(namespaceId, objectId, objectName, entries, replace, sessionId);
            }

            // On a change: reload the namespace, notify the server, log the session, then fire one
            // event per distinct role SID among the resolved identities.
            if (result)
            {
                requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
                Integration.TryNotifyServerAsync();
                using (VmoLogManager log = new VmoLogManager(requestContext))
                {
                    log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                }

                HashSet<string> roles = new HashSet<string>();
                foreach (var identity in account)
                {
                    if (identity.Type == IdentityType.Role)
                    {
                        roles.Add(identity.Sid);
                    }
                }
                foreach (var role in roles)
                {
                    Integration.FireConfigurationChanged(requestContext, "Role", role, EventAction.Updated, string.Empty);
                }
            }

            //Update memberships if required - Could be done in either the security component or 
            //here.
            foreach (var identity in account)
            {
                // This runs even when the database reported no change, so every Windows group
                // named in the entries is synchronised on each call.
                if (identity.Type == IdentityType.WindowsGroup)
                {
                    requestContext.GetGeminiIdentityService().SynchronizeWindowsGroup(identity);
                }
            }

            return result;
        }

    }

    /// <summary>
    /// Queries the device time profile.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="userId">The user Id.</param>
    /// <param name="deviceId">The device Id.</param>
    /// <returns>Device time profile entries.</returns>
    public List<AccessControlDeviceTimeProfileEntry> QueryDeviceTimeProfile(IGeminiRequestContext requestContext, string userId, string deviceId)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryDeviceTimeProfile");
        try
        {
            // As in the identity-array QueryPermissions, validation and loading run only for a
            // GeminiRequestContext.
            GeminiRequestContext gimContext = requestContext as GeminiRequestContext;
            if (gimContext != null)
            {
                ValidateRequestContext(gimContext);
                EnsureNamespacesLoaded(gimContext);
            }
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                return component.QueryDeviceTimeProfile(userId, deviceId);
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryDeviceTimeProfile");
        }
    }

    /// <summary>
    /// Updates the device time profile permissions.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="namespaceId">The namespace id.</param>
    /// <param name="entries">List of entries.</param>
    public void UpdateDeviceTimeProfilePermissions(IGeminiRequestContext requestContext, Guid namespaceId, List<(AccessControlDeviceTimeProfileEntry, string)> entries)
    {
        // One session id covers all entries, so the whole batch is logged as a single session.
        // This method does no tracing or context validation of its own.
        Guid sessionId = Guid.NewGuid();
        HashSet<Guid> roles = new HashSet<Guid>();
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            foreach (var entry in entries)
            {
                component.UpdateDeviceTimeProfile(entry.Item1, entry.Item2, sessionId);
                // Role ids are collected in a set, so a role named by several entries fires one
                // event.
                roles.Add(entry.Item1.RoleId);
            }
        }
        // The reload, logging, notify and events run after every entry was written, whether or not
        // any value changed. Calling GetSecurityNamespace here also loads the cache if needed.
        requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
        using (VmoLogManager log = new VmoLogManager(requestContext))
        {
            log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
        }
        Integration.TryNotifyServerAsync();
        foreach (var role in roles)
        {
            // The role GUID is formatted with Guid.ToString, the default hyphenated form, for the
            // event.
            Integration.FireConfigurationChanged(requestContext, "Role", role.ToString(), EventAction.Updated, string.Empty);
        }
    }

    /// <summary>
    /// Sets the inheritance.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="namespaceId">The namespace id.</param>
    /// <param name="securityToken">The security token.</param>
    /// <param name="parentObjectId">The parent object id.</param>
    public void SetInheritance(IGeminiRequestContext requestContext, Guid namespaceId, string securityToken, string parentObjectId)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "SetInheritance");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                component.SetInheritance(namespaceId, securityToken, parentObjectId);
                // The namespace is reloaded after every inheritance change, without a changed flag
                // from the component.
                requestContext.GetSecurityManagerService().GetSecurityNamespace(requestContext, namespaceId).ForceNamespaceReload(requestContext);
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "SetInheritance");
        }
    }

    /// <summary>
    /// Checks if the current authenticated user has permission on the specified security action id in the overall namespace.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">The namespace id, e.g. COLLECTION, CAMERA.</param>
    /// <param name="actionId">The security action id, e.g. GENERIC_READ.</param>
    public void CheckPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId)
    {
        // Checks against the root token "/", which stands for the namespace as a whole rather than
        // one object.
        if (!HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, "/"))
        {
            throw new UnauthorizedAccessException(VmoResources.VMO61008);
        }
    }

    /// <summary>
    /// Checks if the current authenticated user has permission on the specified security action id in the specific namespace.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">The namespace id, e.g. COLLECTION, CAMERA.</param>
    /// <param name="actionId">The security action id, e.g. GENERIC_READ.</param>
    /// <param name="objectId">Security token of the object.</param>
    public void CheckPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        if (!HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId))
        {
            throw new UnauthorizedAccessException(VmoResources.VMO61008);
        }
    }

    /// <summary>
    /// Checks if the current authenticated user has permission on any of the defines security action ids (OR).
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="namespaceId">The namespace id, e.g. COLLECTION, CAMERA.</param>
    /// <param name="actionIds">An array of security action id's, e.g. GENERIC_READ.</param>
    /// <param name="objectId"></param>
    public void CheckPermission(IGeminiRequestContext requestContext, Guid namespaceId, string[] actionIds, string objectId)
    {
        // Null and empty arrays are rejected up front. Otherwise the loop would find nothing to
        // grant and throw UnauthorizedAccessException with no action checked.
        if (actionIds == null)
        {
            throw new ArgumentNullException("actionIds");
        }
        if (actionIds.Length == 0)
        {
            throw new ArgumentException("At least one action ID must be provided.","actionIds");
        }
        // Any single granted action is enough, and the loop stops at the first one. Example: for
        // [A, B], with A denied and B granted, it returns at B. If none is granted, it throws.
        foreach (string actionId in actionIds)
        {
            if (HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId))
            {
                return;
            }
        }
        throw new UnauthorizedAccessException(VmoResources.VMO61008);
    }

    /// <summary>
    /// Checks if the current authenticated user has application read permission
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    public void CheckApplicationReadPermission(IGeminiRequestContext requestContext)
    {
        // Application-level permission is GENERIC_READ on the ManagementServer namespace at the
        // root token.
        CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer,
            "GENERIC_READ");
    }

    /// <summary>
    /// Checks if the current authenticated user has application write permission.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    public void CheckApplicationWritePermission(IGeminiRequestContext requestContext)
    {
        CheckPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer,
            "GENERIC_WRITE");
    }

    /// <summary>
    /// Determines if the current authenticated user has permission of the specified action in the security overall namespace only.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">The namespace id, e.g. CAMERA.</param>
    /// <param name="actionId">The security action id, e.g. GENERIC_READ.</param>
    /// <returns>true if the user has permission to perform the action, otherwise false.</returns>
    public bool HasPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId)
    {
        return HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, "/");
    }

    /// <summary>
    /// Determines if the current authenticated user has permission of the specified action on the specified object.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">The namespace id, e.g. CAMERA.</param>
    /// <param name="actionId">The security action id, e.g. GENERIC_READ.</param>
    /// <param name="objectId">Security token of the object.</param>
    /// <returns>true if the user has permission to perform the action, otherwise false.</returns>
    public bool HasPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        return HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId);
    }

    /// <summary>
    /// Determines if a user or user group has permission of the specified action on the specified object.
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId">The namespace id, e.g. CAMERA.</param>
    /// <param name="actionId">The security action id, e.g. GENERIC_READ.</param>
    /// <param name="objectId">Security token of the object.</param>
    /// <param name="userSid">Security identity of the user or user group.</param>
    /// <returns>true if the user has permission to perform the action, otherwise false.</returns>
    public bool HasPermission(IGeminiRequestContext requestContext, Guid namespaceId, string userSid, string actionId, string objectId)
    {
        // Passes checkAdministrator = true. The namespace object receives that flag with the rest
        // of the check.
        return HasPermission(requestContext, namespaceId, userSid, actionId, objectId, true);
    }

    public bool HasPermission(IGeminiRequestContext requestContext, Guid namespaceId, string userSid, string actionId, string objectId, bool checkAdministrator)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "HasPermission");
        string securityToken = null;
        try
        {
            // Validation and cache loading run only for a GeminiRequestContext.
            // GetSecurityNamespace below still loads the cache for any context.
            GeminiRequestContext gimContext = requestContext as GeminiRequestContext;
            if (gimContext != null)
            {
                ValidateRequestContext(gimContext);
                EnsureNamespacesLoaded(gimContext);
            }
            // Legacy names are mapped before the shortcut below, so a legacy action that maps to
            // GENERIC_READ also gets the shortcut.
            MapLegacyAction(namespaceId, ref actionId);
            // GENERIC_READ in the Hardware and RecordingServer namespaces is granted to any user
            // and object without asking the namespace.
            if (namespaceId == SecurityNamespaceIdentifier.Hardware || namespaceId == SecurityNamespaceIdentifier.RecordingServer)
            {
                if (actionId == "GENERIC_READ")
                {
                    return true;
                }
            }

            // The token is resolved in order: a video wall id for SmartWall objects, then a
            // private view group token for ViewGroup objects, else objectId as given. Each helper
            // returns null outside its namespace, so other namespaces fall through to objectId.
            securityToken = GetVideoWallIdIfExist(requestContext, namespaceId, objectId);
            if(securityToken == null)
            {
                securityToken = GetViewGroupIdIfExist(requestContext, namespaceId, objectId);
            }
            if(securityToken == null)
            {
                securityToken = objectId;
            }
            // The lookup is given the original request context.
            IGeminiSecurityNamespace namespaceObject = GetSecurityNamespace(requestContext, namespaceId);
            // An unknown namespace raises an exception instead of returning false.
            if (namespaceObject == null)
                throw VmoExceptionFactory.VMO60325_VmoServerServiceException();
            // The namespace object makes the decision, using the resolved token and the mapped
            // action. checkAdministrator is passed on unchanged.
            return namespaceObject.HasPermission(requestContext, userSid, actionId, securityToken, checkAdministrator);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "HasPermission");
        }
    }

    /// <summary>
    /// Obtains the video wall id from db if objectId is a video wall, monitor id, monitor preset id
    /// </summary>
    /// <param name="requestContext"></param>
    /// <param name="namespaceId"></param>
    /// <param name="objectId"></param>
    /// <returns></returns>
    private static string GetVideoWallIdIfExist(IGeminiRequestContext requestContext, Guid namespaceId, string objectId)
    {
        // Only non-root SmartWall tokens are resolved. The root "/" and other namespaces return
        // null, so the caller uses objectId.
        if(namespaceId.Equals(SecurityNamespaceIdentifier.SmartWall) && !objectId.Equals("/",StringComparison.OrdinalIgnoreCase)) 
        {
            //try in cache first
            string videoWallId = VideoWallCache.GetIdFromMonitorOrPreset(objectId);
            if (videoWallId != null)
            {
                return videoWallId;
            }

            //check if input is a video wall
            using (IVideoWallComponent videoWallComponent = requestContext.CreateVideoWallComponent())
            {
                // The probes run in a fixed order: video wall, then monitor, then preset. The
                // first match is cached. Example: a monitor id M whose VideoWallId is W caches M→W
                // and returns W. If no probe matches, nothing is cached, so a repeated miss
                // queries the database again.
                VideoWall vw = videoWallComponent.QueryVideoWall(objectId);
                if (vw != null)
                {
                    VideoWallCache.AddToCache(objectId, vw.Id);
                    return vw.Id;
                }
            }
            //check if input is a monitor id
            using (IMonitorComponent monitorComponent = requestContext.CreateMonitorComponent())
            {
                Monitor monitor = monitorComponent.QueryMonitor(objectId);
                if(monitor != null)
                {
                    VideoWallCache.AddToCache(objectId, monitor.VideoWallId);
                    return monitor.VideoWallId;
                }
            }
            //check if input is a monitor preset
            using (IVideoWallPresetComponent presetComponent = requestContext.CreateVideoWallPresetComponent())
            {
                VideoWallPreset preset = presetComponent.QueryVideoWallPreset(objectId);
                if (preset != null)
                {
                    VideoWallCache.AddToCache(objectId, preset.VideoWallId);
                    return preset.VideoWallId;
                }
            }
        }
        return null;
    }
    

    public bool HasApplicationReadPermission(IGeminiRequestContext requestContext)
    {
        // Same check as CheckApplicationReadPermission, but it returns false instead of throwing.
        return HasPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, "GENERIC_READ");
    }

    internal void CheckObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, 
        string actionId, string objectId)
    {
        // Used by the explicit interface members below. Objects and the overall "/" token go
        // through the same HasPermission path.
        if (!HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId))
        {
            throw new UnauthorizedAccessException(VmoResources.VMO61008);
        }
    }

    internal static void ParseIdentityName(string name, out string domain, out string accountName, out bool isRole, out bool isBasicUser)
    {
        domain = null;
        accountName = null;
        isRole = false;
        isBasicUser = false;

        // Splits at the first backslash or forward slash. A name with neither sets only
        // accountName to the whole name, and leaves domain null and both flags false.
        int domainIndex = name.IndexOfAny(new char[] { '\\', '/' });
        if (domainIndex < 0)
        {
            accountName = name;
            return;
        }
        domain = name.Substring(0, domainIndex).Trim();
        accountName = name.Substring(domainIndex+1);
        // "[BASIC]" is matched case-sensitively and marks a basic user. Any other bracketed domain
        // longer than two characters marks a role. Example: "[Operators]\\x" sets isRole, while
        // "[]\\x" sets neither flag.
        if (domain.Equals("[BASIC]"))
        {
            isBasicUser = true;
        }
        else if (domain.Length > 2 && domain[0] == '[' && domain[domain.Length - 1] == ']')
        {
            isRole = true;
        }
    }

    internal static void MapLegacyAction(Guid namespaceId, ref string actionId)
    {
        // SmartWall, ViewGroup and UserDefinedEvent have fixed rewrites. Only other namespaces
        // consult the legacy mapper. The UserDefinedEvent comparison uses string.Equals without a
        // comparer, so it is case-sensitive. The ViewGroup and SmartWall comparisons ignore case.
        if (namespaceId == SecurityNamespaceIdentifier.UserDefinedEvent)
        {
            if (actionId.Equals(PermissionObjectActions.TriggerEvent))
            {
                actionId = "TRIGGER";
            }
        }
        else if (namespaceId == SecurityNamespaceIdentifier.ViewGroup)
        {
            if (actionId.Equals("CREATE_CHILDREN", StringComparison.OrdinalIgnoreCase))
            {
                actionId = "OPERATE";
            }
        }
        else if (namespaceId == SecurityNamespaceIdentifier.SmartWall)
        {
            if (actionId.Equals("APPLYLAYOUT", StringComparison.OrdinalIgnoreCase))
            {
                actionId = "OPERATE";
            }
            else if (actionId.Equals("ACTIVATE", StringComparison.OrdinalIgnoreCase))
            {
                actionId = "OPERATE";
            }
        }
        else
        {
            // The mapper is looked up by action id alone. When it has no entry, the action id is
            // left as given.
            var info = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(actionId);
            if (info != null)
                actionId = info.SecurityAction;

        }
    }

    private static void ValidateSecurityActions(SecurityNamespaceInfo description)
    {
        // A null action list passes. Otherwise both GENERIC_READ and ADMIN_SECURITY must be
        // present, matched case-sensitively. Example: actions ["GENERIC_READ", "admin_security"]
        // throw for ADMIN_SECURITY.
        if (description.Actions != null)
        {
            if (!description.Actions.Any(e => e.Name.Equals("GENERIC_READ", StringComparison.Ordinal)))
            {
                // Only the missing GENERIC_READ case writes a trace line with the namespace name
                // and its action list. The ADMIN_SECURITY case throws without tracing.
                GeminiTrace.Error("SecurityNamespaceInfo", "Missing security action: GENERIC_READ in namespace: " + description.Name + "\n.... Actions.Count="+description.Actions.Count+", list=" + string.Join(",",description.Actions));
                throw new SecurityActionDoesNotExistException("GENERIC_READ");
            }
            if (!description.Actions.Any(e => e.Name.Equals("ADMIN_SECURITY", StringComparison.Ordinal)))
            {
                throw new SecurityActionDoesNotExistException("ADMIN_SECURITY");
            }
        }
    }

    internal AccessControlTimeProfileEntry QueryAccessControlTimeProfile(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string identity, string actionId)
    {
        // Actions that are not time-based raise InvalidOperationException before the database is
        // queried.
        EnsureTimeBasedAction(namespaceId, actionId);
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            return component.QueryAccessTimeProfileEntry(namespaceId, objectId, identity, actionId);
        }
    }

    internal AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string objectName, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile)
    {
        EnsureTimeBasedAction(namespaceId, actionId);

        Guid sessionId = Guid.NewGuid();
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            // Writes the entry, logs the session, and fires a role event if the identity is a
            // role. It then reads the entry back on the same component, so the caller gets the
            // stored form.
            component.CreateUpdateAccessTimeProfileEntry(namespaceId, objectId, objectName, identity, actionId, timeProfileId, isDefaultTimeProfile, sessionId);
            using (VmoLogManager log = new VmoLogManager(requestContext))
            {
                log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            // Only an identity found in the cache and of type Role fires the configuration-changed
            // event.
            VideoOS.Management.Common.Identity account = IdentityCache.ReadIdentityFromCache(requestContext, identity, QueryMembership.Direct);
            if (account != null && account.Type == IdentityType.Role)
            {
                Integration.FireConfigurationChanged(requestContext, "Role", account.Sid, EventAction.Updated, string.Empty);
            }
            return component.QueryAccessTimeProfileEntry(namespaceId, objectId, identity, actionId);
        }
    }

    internal void DeleteAccessControlTimeProfileEntry(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string objectName, string identity, string actionId)
    {
        EnsureTimeBasedAction(namespaceId, actionId);

        Guid sessionId = Guid.NewGuid();
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            // The component is disposed before logging and event firing. Both follow whatever the
            // delete did, because no change flag is returned.
            component.DeleteAccessTimeProfileEntry(namespaceId, objectId, objectName, identity, actionId, sessionId);
        }
        using (VmoLogManager log = new VmoLogManager(requestContext))
        {
            log.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
        }
        VideoOS.Management.Common.Identity account = IdentityCache.ReadIdentityFromCache(requestContext, identity, QueryMembership.Direct);
        if (account != null && account.Type == IdentityType.Role)
        {
            Integration.FireConfigurationChanged(requestContext, "Role", account.Sid, EventAction.Updated, string.Empty);
        }
    }

    internal void EnsureTimeBasedAction(Guid namespaceId, string actionId)
    {
        // Only SmartWall OPERATE and PLAYBACK and UserDefinedEvent TRIGGER are time-based. The
        // comparisons use ==, so they are case-sensitive. Example: SmartWall "operate" throws "Not
        // time-based action".
        if(namespaceId.Equals(SecurityNamespaceIdentifier.SmartWall))
        {
            if(actionId == "OPERATE" || actionId == "PLAYBACK")
            {
                return;
            }
        }
        else if (namespaceId.Equals(SecurityNamespaceIdentifier.UserDefinedEvent))
        {
            if (actionId == "TRIGGER")
            {
                return;
            }
        }
        throw new InvalidOperationException("Not time-based action");
    }

    internal void CheckTimeBasedPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        // Without the TimeControlledAccessRights license, no time check is made and the call
        // returns.
        if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
        {
            return;
        }
        if (!TimeBasedSecurityIsPermitted(requestContext, namespaceId, objectId, actionId))
        {
            throw new UnauthorizedAccessException(VmoResources.VMO61008);
        }
    }

    public List<Tuple<AccessControlEntry, AccessControlTimeProfile>> QueryAccessEntryAndTimeProfile(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string roleId)
    {
        // Gets the entries for the role through the identity-filtering QueryPermissions, then
        // queries the time profile of each entry's action, one database call per entry, on a
        // single component.
        AccessControlEntry[] entries = requestContext.GetSecurityManagerService().QueryPermissions(requestContext, namespaceId, objectId, roleId);
        List<Tuple<AccessControlEntry, AccessControlTimeProfile>> entryAndTimeProfile = new List<Tuple<AccessControlEntry, AccessControlTimeProfile>>();
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            foreach (AccessControlEntry entry in entries)
            {
                AccessControlTimeProfile timeProfile = component.QueryAccessTimeProfileEntryIsPermitted(namespaceId, objectId, roleId, entry.ActionId);
                entryAndTimeProfile.Add(new Tuple<AccessControlEntry, AccessControlTimeProfile>(entry, timeProfile));
            }
        }
        return entryAndTimeProfile;
    }

    private static string GetViewGroupIdIfExist(IGeminiRequestContext requestContext, Guid namespaceId, string objectId)
    {
        // Only ViewGroup tokens are mapped. Other namespaces get null, and HasPermission falls
        // back to objectId.
        if (namespaceId != SecurityNamespaceIdentifier.ViewGroup)
        {
            return null;
        }

        // The cache is filled from the database only when empty. Register and Unregister clear it,
        // which triggers a refill on the next call. If the database returns no tokens, the cache
        // stays empty, and every call queries again.
        if (PrivateViewGroupTokenCache.Count == 0)
        {
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                foreach (ObjectToken item in component.QueryPrivateViewGroupTokens().GetCurrent<ObjectToken>())
                {
                    PrivateViewGroupTokenCache.AddToCache(item.ObjectId, item.Token);
                }
            }
        }

        return PrivateViewGroupTokenCache.GetPrivateViewGroupToken(objectId);
    }
    #endregion

    internal bool TimeBasedSecurityIsPermitted(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, string actionId)
    {
        // Without the license, every action counts as permitted, and the time-based action check
        // below is skipped.
        if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "TimeControlledAccessRights"))
        {
            return true;
        }

        // Permission on the namespace root "/" grants access before the action is checked for
        // being time-based. Example: a user holding a non-time-based action at the root gets true
        // instead of an InvalidOperationException.
        if (HasPermission(requestContext, namespaceId, actionId))
        {
            return true;
        }

        EnsureTimeBasedAction(namespaceId, actionId);

        AccessControlEntry[] entries = requestContext.GetSecurityManagerService().QueryPermissions(requestContext, namespaceId, objectId);
        List<AccessControlEntry> identities = new List<AccessControlEntry>();
        // Only allow entries for the requested action count. An entry for the user's own SID,
        // compared case-sensitively, grants at once. Other entries are kept when their SID parses
        // as a GUID and the user is a member of it. The component then decides from the kept
        // entries, which may be an empty list.
        foreach (AccessControlEntry entry in entries)
        {
            if (entry.ActionId == actionId && entry.AccessDeny == false)
            {
                if (entry.Sid == requestContext.AuthenticatedUserSid)
                {
                    return true;
                }
                Guid id;
                if(Guid.TryParse(entry.Sid, out id) && IdentityCache.IsMember(requestContext, requestContext.AuthenticatedUserSid, entry.Sid))
                {
                    identities.Add(entry);
                }
            }
        }
        using (ISecurityComponent component = requestContext.CreateSecurityComponent())
        {
            return component.TimeBasedSecurityIsPermitted(namespaceId, objectId, actionId, identities.ToArray());
        }
    }

    public bool HasApplicationLoginPermission(IGeminiRequestContext requestContext, out DateTime evaluationTime, out string[] timeProfileIds)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "HasApplicationLoginPermission");
        try
        {
            bool faultResilientModeNotAllowed = false;
            bool isPermitted = false;
            List<string> timeProfileIdsTemp = new List<string>();
            // One timestamp is taken, every role is evaluated against it, and it is handed back to
            // the caller with the profile ids.
            evaluationTime = DateTime.UtcNow;
            timeProfileIds = new string[0];
            VideoOS.Management.Common.Identity user = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded);
            // Outputs are set before these early returns, so an unknown user, or a user with no
            // roles, gets false, the timestamp and an empty id array.
            if (user == null)
                return false;
            string[] roles = user.MemberOfRoles.Select(f => f.ToString()).ToArray();
            if (roles.Length == 0)
                return false;
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                foreach (string role in roles)
                {
                    string timeProfileId;
                    // Each role is checked for the APPLICATIONACCESSCLIENTLOGIN action on the
                    // ManagementServer namespace with an empty object id. A permitting role with
                    // no time profile id stops the loop.
                    if (component.TimeBasedSecurityIsPermitted(SecurityNamespaceIdentifier.ManagementServer, string.Empty, role, "APPLICATIONACCESSCLIENTLOGIN", evaluationTime, out timeProfileId))
                    {
                        isPermitted = true;
                        if (timeProfileId == null)
                        {
                            faultResilientModeNotAllowed = true;
                            break;
                        }
                    }
                    // This runs for each role that does not stop the loop, permitted or not, so
                    // ids of roles that did not grant access are collected too. Repeated ids, null
                    // included, are added once.
                    if (!timeProfileIdsTemp.Contains(timeProfileId))
                    {
                        timeProfileIdsTemp.Add(timeProfileId);
                    }
                }
            }
            if (faultResilientModeNotAllowed)
            {
                // If any permitting role had no time profile, the output becomes a single null
                // entry. Example: R1 permitted with P1, R2 permitted with null gives true and
                // [null]. R1 denied with P1, R2 permitted with P2 gives true and [P1, P2].
                timeProfileIdsTemp = new List<string>{null};
            }
            timeProfileIds = timeProfileIdsTemp.ToArray();
            return isPermitted;
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "HasApplicationLoginPermission");
        }
    }

    public void RemoveIdentity(IGeminiRequestContext requestContext, string userSid)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "RemoveIdentity");
        try
        {
            ValidateRequestContext(requestContext);
            // The identity is read before RemoveUser runs. The cache flushes below use it, and
            // they run only when it was found.
            VideoOS.Management.Common.Identity user = IdentityCache.ReadIdentityFromCache(requestContext, userSid, QueryMembership.Direct);
            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                component.RemoveUser(userSid);
            }
            // If the identity was not in the cache, the user is still removed from the database,
            // but no cache is flushed and the namespaces are not marked for reload.
            if (user != null)
            {
                // Deleting user should flush the user name from cache
                HttpContext.Current.Cache.Remove(BasicAuthenticationModule.CachePrefix + user.AccountName.ToUpperInvariant());

                // New caching method for user info
                IdentityCache.ClearMemoryCache();
                // Force the security manage overall security object repository to be refreshed
                requestContext.GetSecurityManagerService().ForceReloadOfAllNamespaces(requestContext);
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "RemoveIdentity");
        }
    }

    #region ISecurityManagerService Members


    /// <summary>
    /// The explicit interface members validate the context and delegate. Application-level checks
    /// use the ManagementServer namespace, and application and overall checks use the root token
    /// "/".
    /// </summary>
    void ISecurityManagerService.CheckApplicationPermission(IGeminiRequestContext requestContext, string actionId)
    {
        Validation.CheckRequestContext(requestContext);
        CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, actionId, "/");
    }

    void ISecurityManagerService.CheckOverallPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId)
    {
        Validation.CheckRequestContext(requestContext);
        CheckObjectPermission(requestContext, namespaceId, actionId, "/");
    }

    /// <summary>
    /// Checks a given SID rather than the authenticated user, on the ManagementServer root.
    /// </summary>
    bool ISecurityManagerService.HasApplicationPermission(IGeminiRequestContext requestContext, string userSid, string actionId)
    {
        Validation.CheckRequestContext(requestContext);
        return HasPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, userSid, actionId, "/");
    }

    bool ISecurityManagerService.HasApplicationPermission(IGeminiRequestContext requestContext, string actionId)
    {
        Validation.CheckRequestContext(requestContext);
        return HasPermission(requestContext, SecurityNamespaceIdentifier.ManagementServer, requestContext.AuthenticatedUserSid, actionId, "/");
    }

    void ISecurityManagerService.CheckObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        Validation.CheckRequestContext(requestContext);
        CheckObjectPermission(requestContext, namespaceId, actionId, objectId);
    }

    bool ISecurityManagerService.HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string userSid, string actionId, string objectId)
    {
        Validation.CheckRequestContext(requestContext);
        return HasPermission(requestContext, namespaceId, userSid, actionId, objectId);
    }

    bool ISecurityManagerService.HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        Validation.CheckRequestContext(requestContext);
        return HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId);
    }

    /// <summary>
    /// The only interface entry that lets the caller turn off checkAdministrator.
    /// </summary>
    bool ISecurityManagerService.HasObjectPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId, bool checkAdministrator)
    {
        Validation.CheckRequestContext(requestContext);
        return HasPermission(requestContext, namespaceId, requestContext.AuthenticatedUserSid, actionId, objectId, checkAdministrator);
    }

    void ISecurityManagerService.CheckTimeBasedPermission(IGeminiRequestContext requestContext, Guid namespaceId, string actionId, string objectId)
    {
        Validation.CheckRequestContext(requestContext);
        CheckTimeBasedPermission(requestContext, namespaceId, actionId, objectId);
    }

    public string[] QueryObjectClasses(IGeminiRequestContext requestContext)
    {
        // Object classes are the cached namespaces seen by Name, and this returns one name per
        // cached namespace.
        IEnumerable<string> result = null;
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryObjectClasses");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
            result = _securityNamespaces.Values.Select(e => e.NamespaceInfo.Name);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsReaderLockHeld)
                _namespaceLock.ReleaseReaderLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryObjectClasses");
        }
        return result.ToArray();
    }

    public SecurityAction[] QueryObjectClassActions(IGeminiRequestContext requestContext, string objectClassId)
    {
        List<SecurityAction> result = new List<SecurityAction>();
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "QueryObjectClassActions");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            // Find the Gemini object class.

            IGeminiSecurityNamespace geminiSecurityNamespace = null;
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
            // The first cached namespace whose Name matches the class id, ignoring case.
            geminiSecurityNamespace = _securityNamespaces.Values.FirstOrDefault(e => e.NamespaceInfo.Name.Equals(objectClassId, StringComparison.OrdinalIgnoreCase));
            // An unknown class returns null, not an empty array. The finally block still releases
            // the reader lock.
            if (geminiSecurityNamespace == null)
                return null;

            // Create output list of actions

            foreach (ActionDefinition action in geminiSecurityNamespace.NamespaceInfo.Actions)
            {
                // Each action definition becomes a SecurityAction carrying only its name and
                // display name.
                SecurityAction securityAction = new SecurityAction();
                securityAction.ActionId = action.Name;
                securityAction.DisplayName = action.DisplayName;
                result.Add(securityAction);
            }
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsReaderLockHeld)
                _namespaceLock.ReleaseReaderLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "QueryObjectClassActions");
        }
        return result.ToArray();
    }

    public void CreateObjectClass(IGeminiRequestContext requestContext, string objectClassId, string[] classActions)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "CreateObjectClass");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            // The class id is used as namespace id, name and display name. The namespace is
            // hierarchical with '/' as separator, and UserDefined is set, so the namespace edits
            // and object registration above accept it.
            SecurityNamespaceInfo description = new SecurityNamespaceInfo();
            description.NamespaceId = objectClassId;
            description.Name = objectClassId;
            description.DisplayName = objectClassId;
            description.Separator = '/';
            description.Structure = (int)SecurityNamespaceStructure.Hierarchical;
            description.UserDefined = true;

            List<ActionDefinition> actions = new List<ActionDefinition>();
            // One visible action per given name, with duplicates kept. The list must contain
            // GENERIC_READ and ADMIN_SECURITY, or ValidateSecurityActions throws before the
            // database write.
            foreach (string classAction in classActions)
            {
                ActionDefinition actionDefinition = new ActionDefinition();
                actionDefinition.NamespaceId = description.NamespaceId;
                actionDefinition.Name = classAction;
                actionDefinition.DisplayName = classAction;
                actionDefinition.Visible = true;
                actions.Add(actionDefinition);
            }
            description.Actions = actions;

            ValidateSecurityActions(description);

            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                component.CreateSecurityNamespace(description, Guid.Empty.ToString());
            }

            _namespaceLock.AcquireWriterLock(Timeout.Infinite);
            // The cache entry is built from the local description, not re-read from the database
            // as in CreateSecurityNamespace, so it holds exactly the actions passed in.
            _securityNamespaces[description.NamespaceGuid] = new GeminiSecurityNamespace(requestContext, description);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            if (_namespaceLock.IsWriterLockHeld)
                _namespaceLock.ReleaseWriterLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "CreateObjectClass");
        }
    }

    public void DeleteObjectClass(IGeminiRequestContext requestContext, string objectClassId)
    {
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "DeleteObjectClass");
        try
        {
            ValidateRequestContext(requestContext);
            EnsureNamespacesLoaded(requestContext);

            IGeminiSecurityNamespace geminiSecurityNamespace = null;
            _namespaceLock.AcquireReaderLock(Timeout.Infinite);
            // The match ignores case, as the lookup in QueryObjectClassActions does. The cache
            // entry is removed after the database delete.
            geminiSecurityNamespace = _securityNamespaces.Values.FirstOrDefault(e => e.NamespaceInfo.Name.Equals(objectClassId, StringComparison.OrdinalIgnoreCase));
            // Released before the database call, so that the writer lock taken below is not
            // requested while this thread holds the reader lock.
            _namespaceLock.ReleaseReaderLock();
            if (geminiSecurityNamespace == null)
                throw new SecurityObjectDoesNotExistException(objectClassId);

            using (ISecurityComponent component = requestContext.CreateSecurityComponent())
            {
                // Deleted by the GUID of the namespace that was found, not by the class id string.
                component.DeleteSecurityNamespace(geminiSecurityNamespace.NamespaceInfo.NamespaceGuid);
            }

            _namespaceLock.AcquireWriterLock(Timeout.Infinite);
            _securityNamespaces.Remove(geminiSecurityNamespace.NamespaceInfo.NamespaceGuid);
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            // Either lock may be held when an exception occurs, depending on where it was thrown,
            // so each is checked and released separately.
            if (_namespaceLock.IsReaderLockHeld)
                _namespaceLock.ReleaseReaderLock();
            if (_namespaceLock.IsWriterLockHeld)
                _namespaceLock.ReleaseWriterLock();
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "DeleteObjectClass");
        }
    }


    #endregion

    #region IGeminiServerService Members

    /// <summary>
    /// Has no work. The cache is loaded lazily on first use, and nothing is held that needs
    /// releasing on stop.
    /// </summary>
    public void StartService(IGeminiRequestContext systemRequestContext)
    {
        // Nothing to do.
    }

    public void StopService(IGeminiRequestContext systemRequestContext)
    {
        // Nothing to do.
    }
    
    #endregion

    internal static void GetLegacyInformation(Guid namespaceId, string actionId, out string legacySecurityArea, out string legacySecurityAttributeId)
    {
        // Looks up the legacy area and attribute for a namespace and action. Both outputs are null
        // when no mapping exists.
        var info = LegacySecurityAttributeMapper.Instance.GetSecurityActionInformation(namespaceId, actionId);
        if (info != null)
        {
            legacySecurityArea = info.LegacySecurityArea;
            legacySecurityAttributeId = info.LegacySecurityAttribute;
        }
        else
        {
            legacySecurityArea = null;
            legacySecurityAttributeId = null;
        }
    }

    public bool IsAdministrator(IGeminiRequestContext requestContext)
    {
        Validation.CheckRequestContext(requestContext);
        requestContext.RequestTracer.TraceEnter(0, _area, _layer, "IsAdministrator");
        try
        {
            // Reads the user with Expanded membership, unlike the Direct reads used when
            // permissions are edited.
            VideoOS.Management.Common.Identity user = IdentityCache.ReadIdentityFromCache(requestContext, requestContext.AuthenticatedUserSid, QueryMembership.Expanded);

            // True only when the user is found, has a role list, and that list contains the
            // administrator role id. Namespace permissions are not consulted.
            return ((user != null) && (user.MemberOfRoles != null) && (user.MemberOfRoles.Any(f => f == SecurityManager.AdministratorRoleId)));
        }
        catch (Exception exception)
        {
            requestContext.RequestTracer.TraceException(0, _area, _layer, exception);
            throw;
        }
        finally
        {
            requestContext.RequestTracer.TraceLeave(0, _area, _layer, "IsAdministrator");
        }
    }  

}
}
