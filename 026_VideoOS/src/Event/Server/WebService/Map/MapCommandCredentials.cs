/*
 * Serves the map web service to callers authenticated by transport credentials. Each public
 * operation wraps one call into the visual element manager or the map plugin manager in Call. Call
 * counts the request, validates the caller, resolves the caller's users, optionally polls, and
 * translates faults. The service is a single instance with multiple concurrency, so every request
 * shares the injected managers at once. Elements whose ids point at another server are dropped
 * from results and refused on create and update. The long-polling operations pass a timeout and a
 * done test so that Call repeats the query until something has changed.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Maps.Domain.Repository;
using CredentialValidation = VideoOS.EventServer.Common.Domain.UserValidation.CredentialValidation;
using Dto = VideoOS.EventServer.Maps.Domain.Dto;
using Entities = VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.Event.Server.WebService.Map
{
    /// <summary>
    /// Credentials version of the Map Command: the operations of MapCommandToken, with the caller
    /// validated by the transport credentials (as the other credentials commands validate it) and
    /// the map elements of the visual element manager that the server runs.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MapCommandCredentials : VideoOS.EventServer.WebService.Map.MapCommandBase, IMapCommandCredentials
    {
        private readonly IVisualElementManager _visualElementManager;
        private readonly IMapPlugInManager _mapPlugInManager;
        private readonly CredentialValidation _credentialValidation;
        private readonly IPerformanceCounter _mapRequestsPerSecPerformanceCounter;
        /// <summary>
        /// These default kinds are what the non-extended plugin operations ask for, always together
        /// with the "en-US" language.
        /// </summary>
        private readonly Guid[] _drarivelPluginKinds = { EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind };

        /// <summary>
        /// The polling interval and the polling sleep interval of the waiting calls (as MapCommandToken).
        /// </summary>
        private const int _checkIntervalTimer = 100;
        /// <summary>
        /// Call sleeps at most 50 ms at a time but repeats the query only once 100 ms have passed
        /// since the last one, so roughly every second sleep leads to a new query.
        /// </summary>
        private const int _sleepIntervalTimer = 50;

        /// <summary>
        /// The base logs the faults through the server log; the logger is taken as the other map
        /// commands take it.
        /// </summary>
        public MapCommandCredentials(IVisualElementManager visualElementManager, IMapPlugInManager mapPlugInManager, CredentialValidation credentialValidation,
            ISessionCacheManager sessionCacheManager, IPerformanceCounter mapRequestsPerSecPerformanceCounter, ILogger logger)
            : base(sessionCacheManager)
        {
            // Null dependencies fail at construction instead of at the first request.
            _visualElementManager = visualElementManager ?? throw new ArgumentNullException(nameof(visualElementManager));
            _mapPlugInManager = mapPlugInManager ?? throw new ArgumentNullException(nameof(mapPlugInManager));
            _credentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
            _mapRequestsPerSecPerformanceCounter = mapRequestsPerSecPerformanceCounter ?? throw new ArgumentNullException(nameof(mapRequestsPerSecPerformanceCounter));
        }

        /// <summary>
        /// Validation runs inside the lambda, so a foreign id reaches the caller as an
        /// InvalidServerID fault through Call's catch clauses.
        /// </summary>
        public Entities.VisualElement CreateObject(Entities.VisualElement visualElement) =>
            Call(users => _visualElementManager.InsertElement(users, ValidateVisualElementTypeIDs(visualElement), false));

        /// <summary>
        /// ToArray validates every element before the insert, so one foreign element refuses the
        /// whole batch and nothing is inserted.
        /// </summary>
        public Entities.VisualElement[] CreateObjects(Entities.VisualElement[] visualElements) =>
            Call(users => _visualElementManager.InsertElements(users, visualElements.Select(ValidateVisualElementTypeIDs).ToArray()));

        public DateTime UpdateObject(Entities.VisualElement visualElement, bool force) =>
            Call(users => _visualElementManager.UpdateElement(users, ValidateVisualElementTypeIDs(visualElement), force));

        public DateTime[] UpdateObjects(Entities.VisualElement[] visualElements, bool force) =>
            Call(users => _visualElementManager.UpdateElements(users, visualElements.Select(ValidateVisualElementTypeIDs).ToArray(), force));

        public DateTime UpdateName(string ID, string visualOwnerID, string name, DateTime timestamp, bool force) =>
            Call(users => _visualElementManager.UpdateElementName(users, ID, visualOwnerID, name, timestamp, force));

        public DateTime UpdateBounds(string ID, string visualOwnerID, Entities.Bounds bounds, DateTime timestamp, bool force) =>
            Call(users => _visualElementManager.UpdateElementBounds(users, ID, visualOwnerID, bounds, timestamp, force));

        public DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, DateTime timestamp, bool force) =>
            Call(users => _visualElementManager.UpdateElementDisplayXML(users, ID, visualOwnerID, displayXML, timestamp, force));

        public Entities.VisualElement GetObject(string ID, string visualOwnerID) =>
            Call(users => _visualElementManager.GetElement(users, ID, visualOwnerID));

        /// <summary>
        /// Here the filter looks at each result's own ID, whereas the other read operations filter
        /// on RelationID.
        /// </summary>
        public Entities.TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string ID, int maxLevels, bool includeRoot) =>
            Call(users => _visualElementManager.GetAllElementsOfType(users, ID, type, relationType, maxLevels, includeRoot).Where(t => !HasForeignRelation(t.ID)).ToArray());

        public Entities.VisualElement[] GetAllObjectsOnVisualElement(string ID) =>
            Call(users => _visualElementManager.GetAllElements(users, ID).Where(e => !HasForeignRelation(e.RelationID)).ToArray());

        public Entities.SimpleVisualElement[] GetAllObjectsContaining(Guid type, string[] ids) =>
            Call(users => _visualElementManager.GetAllElementsContaining(users, type, ids));

        public Entities.VisualElement[] GetObjectsWithinGPSArea(Entities.Bounds area) =>
            Call(users => _visualElementManager.GetAllElementsWithinGPSArea(users, area).Where(e => !HasForeignRelation(e.RelationID)).ToArray());

        /// <summary>
        /// Returns the ids of the same filtered set that GetAllObjectsOnVisualElement returns.
        /// </summary>
        public Entities.TypeID[] GetAllObjectIDsOnVisualElement(string ID) =>
            Call(users => _visualElementManager.GetAllElements(users, ID).Where(e => !HasForeignRelation(e.RelationID)).Select(e => e.ID).ToArray());

        /// <summary>
        /// Unlike create and update, deletion does not run ValidateVisualElementTypeIDs.
        /// </summary>
        public Entities.VisualElement[] DeleteObject(Entities.VisualElement visualElement) =>
            Call(users => _visualElementManager.RemoveElement(users, visualElement, false));

        public Entities.VisualElement[] DeleteObjects(Entities.VisualElement[] elementsToDelete) =>
            Call(users => _visualElementManager.RemoveElements(users, elementsToDelete));

        /// <summary>
        /// The lambda returns true only so the void call fits Call's Func signature; the value is
        /// discarded.
        /// </summary>
        public void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive) =>
            Call(users => { _visualElementManager.RemoveElementAndChildElements(users, ID, visualOwnerID, recursive); return true; });

        public Dto.MapPlugIn[] GetPlugIns() => GetPlugInsExtended(_drarivelPluginKinds, "en-US");

        public Dto.MapPlugIn[] GetPlugInsExtended(Guid[] kinds, string language) =>
            Call(users => _mapPlugInManager.GetPlugins(users, kinds, language));

        public Dto.MapPlugInItems GetPlugInItems() => GetPlugInItemsExtended(_drarivelPluginKinds, "en-US");

        public Dto.MapPlugInItems GetPlugInItemsExtended(Guid[] kinds, string language) =>
            Call(users => _mapPlugInManager.GetPluginItems(users, kinds, language));

        public Dto.MapPlugInItems GetPlugInItemChanges(DateTime timestamp, int timeout) =>
            GetPlugInItemChangesExtended(timestamp, timeout, _drarivelPluginKinds, "en-US");

        /// <summary>
        /// Long poll: the query repeats until it returns a non-null result or the timeout has
        /// passed.
        /// </summary>
        public Dto.MapPlugInItems GetPlugInItemChangesExtended(DateTime timestamp, int timeout, Guid[] kinds, string language) =>
            Call(users => _mapPlugInManager.GetPluginItemChanges(users, timestamp, kinds, language), timeout, changes => changes != null);

        public void ActivatePlugInAction(Guid typeID, string itemID, string actionID) =>
            Call(users => { _mapPlugInManager.ActivateAction(typeID, itemID, actionID, users); return true; });

        /// <summary>
        /// The icon lookup ignores users, yet the caller must still pass credential validation in
        /// Call.
        /// </summary>
        public byte[] GetIconData(Guid type, Guid iconID) =>
            Call(users => _mapPlugInManager.GetIcon(type, iconID));

        /// <summary>
        /// The type check does not take the users, so the changes reported are not filtered by user.
        /// </summary>
        public Entities.TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp, int timeout) =>
            Call(users => _visualElementManager.GetTypeChanged(types, timestamp), timeout, typeChanged => typeChanged.Changed);

        /// <summary>
        /// The wait ends on any change, but foreign changes are filtered out only afterwards. A
        /// wait that ends with only foreign changes therefore returns an empty array instead of
        /// waiting on.
        /// </summary>
        public Entities.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, DateTime timestamp, int timeout) =>
            Call(users => _visualElementManager.GetVisualElementChanges(users, includeSubElementChanges, ignoreCleanup, ID, timestamp), timeout, changes => changes.Length > 0)
                .Where(c => !HasForeignRelation(c.VisualElement.RelationID)).ToArray();

        /// <summary>
        /// Counts the request, validates the caller's credentials (a refused caller gets the
        /// InvalidAuthentication fault), stamps the caller's address and runs the call with the
        /// caller's resulting users. With a timeout the call is repeated every check interval
        /// until its result is done or the timeout has passed; a negative timeout is refused first.
        /// The manager's map faults and the shared command faults become the map service's faults.
        /// </summary>
        private T Call<T>(Func<Common.UserAuthentication.IUser[], T> call, int timeout = 0, Func<T, bool> done = null)
        {
            try
            {
                // The counter is incremented before any check, so refused and failing requests are
                // counted too.
                _mapRequestsPerSecPerformanceCounter.Increment();
                // With the default timeout of 0, end is already reached when the loop is tested,
                // so the call runs exactly once.
                DateTime end = DateTime.Now.AddMilliseconds(timeout);
                if (timeout < 0)
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);
                // A null user means the credentials were refused; no users are resolved and the
                // call is never made.
                var user = _credentialValidation.Validate();
                if (user == null)
                    throw new MapServiceFaultException("Invalid authentication", MapFaultType.InvalidAuthentication);
                user.Location = GetIPAddress();
                // Every call receives the users that the base derives from the validated user, not
                // the user alone.
                var users = GetResultingUserIds(ToUserId(user));

                T result = call(users);
                DateTime lastCheck = DateTime.Now;
                // Without a done test the first result is returned at once. For timeout 300 the
                // queries run at about 0, 100, 200 and 300 ms; the loop stops as soon as done
                // holds or end has passed.
                while (done != null && !done(result) && end.CompareTo(DateTime.Now) > 0)
                {
                    // The last sleep is shortened to what remains, so the wait does not run past end.
                    int timeLeft = (int)end.Subtract(DateTime.Now).TotalMilliseconds;
                    if (timeLeft > 0)
                        Thread.Sleep(Math.Min(timeLeft, _sleepIntervalTimer));
                    // Each pass sleeps, but only a pass that is at least a check interval after
                    // the last query repeats it.
                    if (lastCheck.AddMilliseconds(_checkIntervalTimer).CompareTo(DateTime.Now) <= 0)
                    {
                        result = call(users);
                        lastCheck = DateTime.Now;
                    }
                }
                return result;
            }
            catch (Dto.MapServiceFaultException mse)
            {
                // The DTO fault's reason is mapped by name, so every ErrorReason name must also
                // exist in MapFaultType for Enum.Parse to succeed.
                throw HandleMapException(new MapServiceFaultException(mse.ErrorDescription, (MapFaultType)Enum.Parse(typeof(MapFaultType), mse.ErrorReason.ToString())));
            }
            catch (MapServiceFaultException mse)
            {
                throw HandleMapException(mse);
            }
            catch (EventServer.Shared.WebServiceCommandFaultException.CommonCommandFaultException ce)
            {
                throw HandleMapException(ce, false);
            }
            catch (Exception e)
            {
                // Anything else goes to the unknown-exception handler, for example the
                // ArgumentNullException that Select throws for a null element array.
                throw HandleUnknownException(e);
            }
        }

        /// <summary>
        /// A relation is foreign when it has an id and a server id other than the empty Guid (this
        /// server's), as in MapCommandToken.
        /// </summary>
        private static bool HasForeignRelation(Entities.TypeID relationID)
        {
            // Example: a relation with ID "a" and an empty ServerID is local, and a null relation
            // or empty ID is local too; only ID "a" with a non-empty ServerID is foreign.
            return relationID != null && !string.IsNullOrEmpty(relationID.ID) && !relationID.ServerID.Equals(Guid.Empty);
        }

        private static Entities.VisualElement ValidateVisualElementTypeIDs(Entities.VisualElement visualElement)
        {
            // All three ids are checked, and the element is returned unchanged so the method can
            // sit inside Select.
            if (HasForeignRelation(visualElement.ID) || HasForeignRelation(visualElement.VisualOwnerID) || HasForeignRelation(visualElement.RelationID))
                throw new MapServiceFaultException("Invalid serverID in VisualElement", MapFaultType.InvalidServerID);
            return visualElement;
        }
    }
}
