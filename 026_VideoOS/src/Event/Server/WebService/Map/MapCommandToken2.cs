/*
 * Exposes map visual elements and map plug-ins as one shared WCF service. Each operation counts
 * the request, validates the caller's token, sets the caller's IP address on the validated user,
 * and forwards the call to the visual element manager or the map plug-in manager. The two managers
 * and the token validator arrive through the constructor and are the only state that concurrent
 * calls share. Four operations long-poll: they query once, then sleep in short slices and query
 * again until a result appears or the caller's timeout runs out. Every exception passes through
 * the base class fault handlers, and the Extended plug-in calls use the second handler set.
 */
using System;
using System.Web;
using System.Web.Services;

using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.UserValidation;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.WebService.Map;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Shared.Map;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using System.Threading;
using System.ServiceModel;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using MapPlugIn = VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn;
using MapPlugInItems = VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems;

namespace VideoOS.Event.Server.WebService.Map
{
    /// <summary>
    /// One instance of this class serves every client. Because concurrency is multiple, several
    /// calls run on it at once on separate threads with no synchronization context. Per-call data
    /// is therefore kept only in locals. The three manager fields are written once in the
    /// constructor and only read after that, so any new field that a call changes would need its
    /// own locking.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MapCommandToken2 : MapCommandBase, IMapCommandToken2
    {
        /// <summary>
        /// Interval between queries for GetTypeChanged and GetVisualElementChanges. Their loops ask
        /// the manager again only once at least 100 ms have passed since the last query.
        /// </summary>
        private const int _checkIntervalTimer = 100;
        /// <summary>
        /// Interval between queries for the two plug-in item change polls. While waiting, they ask
        /// the plug-in manager at most about once every 200 ms.
        /// </summary>
        private const int _extendedCheckIntervalTimer = 200;
        /// <summary>
        /// Length of each sleep slice in the polling loops. The loops wake this often to check the
        /// deadline, so a wait runs only slightly past the caller's timeout, while queries happen
        /// only on the longer intervals above. With the 100 ms interval, a query falls on about
        /// every second slice.
        /// </summary>
        private const int _sleepIntervalTimer = 50;

        /// <summary>
        /// The session cache manager goes to the base class, which also supplies
        /// GetResultingUserIds, GetIPAddress and the fault handlers used by every operation.
        /// </summary>
        public MapCommandToken2(IVisualElementManager visualElementManager, IMapPlugInManager mapPlugInManager, TokenValidation tokenValidation, ISessionCacheManager sessionCacheManager) : base(sessionCacheManager)
        {
            // The references are stored as given, with no null check. A missing manager shows up
            // only when an operation first calls it, and then it reaches the client through the
            // generic exception handler.
            _visualElementManager = visualElementManager;
            _mapPlugInManager = mapPlugInManager;
            _tokenValidation = tokenValidation;
        }

        #region IMapCommandToken2 Members

      
        /// <summary>
        /// Create a new element - overload top insert a VisualElement in the Map.
        /// </summary>
        /// <param name="token">validation token</param>
        /// <param name="visualElement">object to be created</param>
        /// <returns>updated object</returns>
        public VisualElement CreateObject(string token, VisualElement visualElement)
        {
            // Every public operation has this same shape: count the request, validate the token,
            // set the address, delegate to a manager, and translate any exception. A change to
            // that shape must be repeated in each method.
            try
            {
                // The counter is incremented before validation, so requests rejected for a bad
                // token are counted too.
                PerformanceCounters.MapRequestsPerSec.Increment();

                // Every operation treats a null user from Validate as an invalid token and throws
                // instead of returning null.
                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    // The caller's address is written onto the validated user before
                    // GetResultingUserIds is called, so the object that method receives carries
                    // the location of this request.
                    userId.Location = GetIPAddress();
                    // The last argument is fixed to false for this single-element insert. The
                    // array form below calls InsertElements, which takes no such flag.
                    return _visualElementManager.InsertElement(GetResultingUserIds(userId), visualElement, false);
                }
                else
                {        
                    // This fault is thrown inside the try, so the first catch below picks it up
                    // and passes it through HandleMapException, the same as a map fault raised by
                    // the manager.
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                // Catch order matters: the map fault is handled first, the common command fault
                // second, and every other exception falls to the generic handler. Each handler
                // returns an exception, which is then thrown, so the handlers decide what fault
                // the client sees.
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                // The common command fault goes through the same HandleMapException, with the
                // extra argument set to true.
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                // Any other exception type is converted by HandleUnknownException instead of
                // leaving the service in its raw form.
                throw HandleUnknownException(exception);
            }
        }


        /// <summary>
		/// Create new array of elements - all or none
		/// </summary>
		/// <param name="token">validation token</param>
		/// <param name="visualElements">objects to be created</param>
		/// <returns>updated objects</returns>
        public VisualElement[] CreateObjects(string token, VisualElement[] visualElements)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The whole array goes to InsertElements in one call, and the resulting user
                    // ids are computed once for all of its elements.
                    return _visualElementManager.InsertElements(GetResultingUserIds(userId), visualElements);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }
   
        /// <summary>
        /// Returns the DateTime that UpdateElement gives back. The force flag is passed through
        /// unchanged, and this method does no timestamp comparison of its own.
        /// </summary>
        public DateTime UpdateObject(string token, VisualElement visualElement, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The element is passed as received. Any conflict check involving force is
                    // left to the manager.
                    return _visualElementManager.UpdateElement(GetResultingUserIds(userId), visualElement, force);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        /// <summary>
        /// The returned DateTime array comes from UpdateElements as it is. This method does not
        /// build it or match it to the input, so its length and order are whatever the manager
        /// produces.
        /// </summary>
        public DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementManager.UpdateElements(GetResultingUserIds(userId), visualElements, force);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        /// <summary>
        /// The name, bounds and display XML updates share one pattern. Each finds the element by ID
        /// and visual owner ID and hands the caller's timestamp and force flag to the matching
        /// manager method.
        /// </summary>
        public DateTime UpdateName(string token, string ID, string visualOwnerID, string name, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementManager.UpdateElementName(GetResultingUserIds(userId), ID, visualOwnerID, name, timestamp, force);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The Bounds object goes to the manager as received. Its two positions may be
                    // null, as the Bounds copy constructor allows.
                    return _visualElementManager.UpdateElementBounds(GetResultingUserIds(userId), ID, visualOwnerID, bounds, timestamp, force);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, DateTime timestamp, bool force)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The display XML string is passed through without parsing or validation here.
                    return _visualElementManager.UpdateElementDisplayXML(GetResultingUserIds(userId), ID, visualOwnerID, displayXML, timestamp, force);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public VisualElement GetObject(string token, string ID, string visualOwnerID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // A single lookup by ID and visual owner ID for the resulting users. The
                    // return value, including a possible null, comes straight from GetElement.
                    return _visualElementManager.GetElement(GetResultingUserIds(userId), ID, visualOwnerID);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public TypeForTree[] GetAllObjectsOfType(string token, Guid type, Guid relationType, string ID, int maxLevels, bool includeRoot)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The manager takes ID first and then type and relation type, while this
                    // method's parameters put type and relation type before ID. Keep this
                    // reordering when either signature changes. maxLevels and includeRoot are
                    // passed through unchecked.
                    return _visualElementManager.GetAllElementsOfType(GetResultingUserIds(userId), ID, type, relationType, maxLevels, includeRoot);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }


        public VisualElement[] GetAllObjectsOnVisualElement(string token, string ID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Returns the full elements on element ID. GetAllObjectIDsOnVisualElement
                    // below asks the manager for the same set in a lighter form, as type and ID
                    // pairs.
                    return _visualElementManager.GetAllElements(GetResultingUserIds(userId), ID);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public SimpleVisualElement[] GetAllObjectsContaining(string token, Guid type, string[] ids)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The type and the ID array are passed straight through, and the result is the
                    // simpler element form rather than full VisualElement objects.
                    return _visualElementManager.GetAllElementsContaining(GetResultingUserIds(userId), type, ids);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }


	    public VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area)
	    {
	        try
	        {
	            PerformanceCounters.MapRequestsPerSec.Increment();

	            UserId userId = _tokenValidation.Validate(token);

	            if (userId != null)
	            {
	                userId.Location = GetIPAddress();
	                // The area is passed unchanged to GetAllElementsWithinGPSArea. Nothing here
	                // checks that it is non-null or that IsRealGPS is set.
	                return _visualElementManager.GetAllElementsWithinGPSArea(GetResultingUserIds(userId), area);
	            }
	            else
	            {
	                throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
	            }
	        }
	        catch (MapServiceFaultException mapServiceFaultException)
	        {
	            throw HandleMapException(mapServiceFaultException);
	        }
	        catch (CommonCommandFaultException commonCommandFaultException)
	        {
	            throw HandleMapException(commonCommandFaultException, true);
	        }
	        catch (Exception exception)
	        {
	            throw HandleUnknownException(exception);
	        }
	    }


		public TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Returns type and ID pairs from GetAllElementIDs instead of whole elements,
                    // which is the lighter choice when only identity is needed.
                    return _visualElementManager.GetAllElementIDs(GetResultingUserIds(userId), ID);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }


        public VisualElement[] DeleteObject(string token, VisualElement visualElement)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // A single delete passes false as the last argument to RemoveElement and
                    // returns whatever array the manager yields.
                    return _visualElementManager.RemoveElement(GetResultingUserIds(userId), visualElement, false);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

		/// <summary>
		/// Attempt to delete an array of elements - all or none.
		/// </summary>
		/// <remarks>
		/// Throws an exception if any elements contain references otheriwse all the elements are deleted.
		/// </remarks>
		/// <param name="token">validation token</param>
		/// <param name="elementsToDelete">objects to be deleted</param>
		/// <returns>all objects which refer to at least one of the elements to be deleted, empty array if none found</returns>
        public VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The all-or-none behaviour described above belongs to RemoveElements. This
                    // method adds no transaction of its own.
                    return _visualElementManager.RemoveElements(GetResultingUserIds(userId), elementsToDelete);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

		/// <summary>
		/// Removes an element and optionally recursively removes child elements.
		/// </summary>
		/// <param name="token">validation token</param>
		/// <param name="ID">id number of the visual element</param>
		/// <param name="visualOwnerID">id of the visual owner of the element</param>
		/// <param name="recursive">recursively delete sub elements</param>
        public void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // This operation returns nothing, so success is signalled only by the absence
                    // of a fault. Whether children are removed depends on the recursive flag,
                    // which is passed through.
                    _visualElementManager.RemoveElementAndChildElements(GetResultingUserIds(userId), ID, visualOwnerID, recursive);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }


        /// <summary>
        /// Older form of the plug-in list, fixed to the DRARIVEL plug-in kind and the "en-US" language.
        /// </summary>
        public MapPlugIn[] GetPlugIns(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Fixed to the single DrarivelPluginKind and the en-US language.
                    // GetPlugInsExtended makes the same manager call with kinds and language
                    // chosen by the caller.
                    return _mapPlugInManager.GetPlugins(GetResultingUserIds(userId),
                        new[] { MapPluginKinds.DrarivelPluginKind }, "en-US");
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public MapPlugIn[] GetPlugInsExtended(string token, Guid[] kinds, string language)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The kinds and language are passed through unchecked. A null or empty kinds
                    // array is left for the plug-in manager to deal with.
                    return _mapPlugInManager.GetPlugins(GetResultingUserIds(userId), kinds, language);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                // The Extended forms translate faults through HandleMapException2 and
                // HandleUnknownException2, which take no extra flag. The fixed-kind forms use the
                // first handler set, so the two forms convert faults through different handlers.
                throw HandleMapException2(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException2(commonCommandFaultException);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException2(exception);
            }
        }

        /// <summary>
        /// Older form of the item list, fixed to the DRARIVEL kind and "en-US", with the first set of
        /// fault handlers.
        /// </summary>
        public MapPlugInItems GetPlugInItems(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // Same fixed kind and language as GetPlugIns, but asking the manager for the
                    // items of those plug-ins rather than the plug-ins themselves.
                    return _mapPlugInManager.GetPluginItems(GetResultingUserIds(userId),
                        new[] { MapPluginKinds.DrarivelPluginKind }, "en-US");
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        public MapPlugInItems GetPlugInItemsExtended(string token, Guid[] kinds, string language)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The item list for the caller's kinds and language, with faults passed to the
                    // second handler set.
                    return _mapPlugInManager.GetPluginItems(GetResultingUserIds(userId), kinds, language);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException2(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException2(commonCommandFaultException);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException2(exception);
            }
        }

        /// <summary>
        /// Long-polls for plug-in item changes after timestamp, with the DRARIVEL kind and en-US
        /// fixed. It returns the first non-null result, or null if the timeout passes with nothing
        /// found.
        /// </summary>
        public MapPlugInItems GetPlugInItemChanges(string token, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                // The deadline is taken from the clock before validation, so the time spent
                // validating the token counts against the caller's timeout.
                DateTime timeoutTime = DateTime.Now;

                // A negative timeout is rejected before the token is checked. Zero is allowed and
                // means one query with no waiting, because the deadline is already reached when
                // the loop condition is tested.
                if (timeout < 0)
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);

                // Example: a timeout of 1500 sets the deadline 1.5 s after the request started.
                timeoutTime = timeoutTime.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // One ItemIdsWrapper is created for each request, and the same instance is
                    // passed to the first query and to every query in the loop.
                    ItemIdsWrapper fromIds = new ItemIdsWrapper();

                    // The first query runs at once, so a change that is already pending comes back
                    // without any sleep.
                    MapPlugInItems mapPlugInItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp,
                        new[] { MapPluginKinds.DrarivelPluginKind }, "en-US", fromIds);

                    // extendedTime records when the manager was last asked. A new query happens
                    // only once 200 ms have passed since then.
                    DateTime extendedTime = DateTime.Now;
                    // A null result means no changes yet. The loop stops on a non-null result or
                    // at the deadline, so null can still reach the client when the deadline comes
                    // first.
                    while(mapPlugInItems == null && timeoutTime.CompareTo(DateTime.Now)>0)
                    {
                        DateTime compareTime = DateTime.Now;
                        compareTime = compareTime.AddMilliseconds(_sleepIntervalTimer);
                        // If a full 50 ms slice would pass the deadline, the thread sleeps only
                        // for the time that is left. Example: with 30 ms left, now plus 50 is past
                        // the deadline, so diff is 30 and the thread sleeps 30 ms.
                        if(compareTime.CompareTo(timeoutTime)>0)
                        {
                            // Milliseconds is the millisecond part of the span. It equals the
                            // whole span here because this branch runs only when less than 50 ms
                            // remain. diff can be zero or negative if the deadline has just
                            // passed, which is why it is checked before sleeping.
                            int diff = timeoutTime.Subtract(DateTime.Now).Milliseconds;
                            if(diff>0)
                            {
                                Thread.Sleep(diff);            
                            }
                        }
                        else
                        {
                            // Thread.Sleep blocks the service thread handling this call for the
                            // whole wait, up to the caller's timeout.
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // Trace with a timeout of 120: query at 0, sleep 50, no query at 50, then
                        // only 20 ms remain, so the thread sleeps 20 and the deadline ends the
                        // loop. With the 200 ms interval, only the first query runs for such a
                        // short timeout.
                        compareTime = extendedTime.AddMilliseconds(_extendedCheckIntervalTimer);
                        if (compareTime.CompareTo(DateTime.Now) <= 0)
                        {
                            // The user ids are derived again for each query rather than reused
                            // from the first call.
                            mapPlugInItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp,
                                new[] { MapPluginKinds.DrarivelPluginKind }, "en-US", fromIds);
                            // The interval restarts from the end of this query, so slow manager
                            // calls push the next query later.
                            extendedTime = DateTime.Now;
                        }
                    }

                    return mapPlugInItems;
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        /// <summary>
        /// Uses the same polling as GetPlugInItemChanges, with kinds and language taken from the
        /// caller and faults passed to the second handler set.
        /// </summary>
        public MapPlugInItems GetPlugInItemChangesExtended(string token, DateTime timestamp, int timeout, Guid[] kinds, string language)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                DateTime timeoutTime = DateTime.Now;

                if (timeout < 0)
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);

                timeoutTime = timeoutTime.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();

                    ItemIdsWrapper fromIds = new ItemIdsWrapper();

                    // The kinds and language given by the caller are used for the first query and
                    // for every later query in the loop.
                    MapPlugInItems mapPlugInItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp, kinds, language, fromIds);

                    DateTime extendedTime = DateTime.Now;
                    while (mapPlugInItems == null && timeoutTime.CompareTo(DateTime.Now) > 0)
                    {
                        DateTime compareTime = DateTime.Now;
                        compareTime = compareTime.AddMilliseconds(_sleepIntervalTimer);
                        if (compareTime.CompareTo(timeoutTime) > 0)
                        {
                            int diff = timeoutTime.Subtract(DateTime.Now).Milliseconds;
                            if (diff > 0)
                            {
                                Thread.Sleep(diff);
                            }
                        }
                        else
                        {
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // This loop also uses the 200 ms query interval, the same as the
                        // fixed-kind form.
                        compareTime = extendedTime.AddMilliseconds(_extendedCheckIntervalTimer);
                        if (compareTime.CompareTo(DateTime.Now) <= 0)
                        {
                            mapPlugInItems = _mapPlugInManager.GetPluginItemChanges(GetResultingUserIds(userId), timestamp, kinds, language, fromIds);
                            extendedTime = DateTime.Now;
                        }
                    }

                    return mapPlugInItems;
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException2(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException2(commonCommandFaultException);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException2(exception);
            }
        }

        public void ActivatePlugInAction(string token, Guid plugInTypeID, string itemID, string actionID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // ActivateAction takes the plug-in type, item and action first and the user
                    // ids last, unlike the other manager calls here. Nothing is returned, so only
                    // a fault reports failure.
                    _mapPlugInManager.ActivateAction(plugInTypeID, itemID, actionID, GetResultingUserIds(userId));
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        /// <summary>
        /// Loads the content of the icon file for VisualElementType.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="type">VisualElementType</param>
        /// <param name="iconID">The icon ID.</param>
        /// <returns>Content for an image file</returns>
        public byte[] GetIconData(string token, Guid type, Guid iconID)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // The icon lookup uses only type and iconID. The validated user controls
                    // access but is not passed to GetIcon, so any valid token gets the same icon
                    // data.
                    return _mapPlugInManager.GetIcon(type, iconID);
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }



		/// <summary>
		/// Waits for changes in Visual Elements of specified types - including creation and deletion
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="types">The types.</param>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="timeout">Max milliseconds to wait for change(s).</param>
		/// <returns>The current version of the time stamp.</returns>
		public TypeChanged GetTypeChanged(string token, Guid[] types, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                // The deadline and the negative-timeout rule work as in the plug-in change polls,
                // and the deadline starts before the token is validated.
                DateTime timeoutTime = DateTime.Now;

                if (timeout < 0)
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);

                timeoutTime = timeoutTime.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();

                    // Change detection here takes only types and timestamp, with no user ids, so
                    // the result does not depend on which valid user asked.
                    TypeChanged typeChanged = _visualElementManager.GetTypeChanged(types, timestamp);
                    DateTime lastTime = DateTime.Now;
                    // The loop runs while Changed is false. The last TypeChanged from the manager
                    // is returned, with Changed still false if the timeout passes first.
                    while(typeChanged.Changed == false && timeoutTime.CompareTo(DateTime.Now)>0)
                    {
                        DateTime compareTime = DateTime.Now;
                        compareTime = compareTime.AddMilliseconds(_sleepIntervalTimer);
                        if(compareTime.CompareTo(timeoutTime)>0)
                        {
                            int diff = timeoutTime.Subtract(DateTime.Now).Milliseconds;
                            if(diff>0)
                            {
                                Thread.Sleep(diff);            
                            }
                        }
                        else
                        {
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // Queries repeat every 100 ms. Trace with a timeout of 120: query at 0,
                        // sleep to 50, sleep to 100 where 100 ms have passed so it queries again,
                        // then sleep the remaining 20 ms and return the latest result.
                        compareTime = lastTime.AddMilliseconds(_checkIntervalTimer);
                        if (compareTime.CompareTo(DateTime.Now) <= 0)
                        {
                            typeChanged = _visualElementManager.GetTypeChanged(types, timestamp);
                            lastTime = DateTime.Now;
                        }
                    }

                    return typeChanged;
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        /// <summary>
        /// Wait for changes in Visual Elements connected to the specified node 
        /// </summary>
        /// <param name="token">Validation token.</param>
        /// <param name="includeSubElementChanges">Include changes that are made on sub elements</param>
        /// <param name="ignoreCleanup">Exclude cleaning of history from latest changes.</param>
        /// <param name="ID">ID of the visual element that the changes are connected to.</param>
        /// <param name="timestamp">Time stamp for last know state.</param>
        /// <param name="timeout">Max time to wait in milliseconds.</param>
        /// <returns>List of detailed changes of the visual elements including 
        /// insertions all attributes (not only those changed), updates and deletions.</returns>
        public VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();

                // The deadline is fixed from the current time before the timeout is checked and
                // before the token is validated.
                DateTime timeoutTime = DateTime.Now;
                if (timeout < 0)
                    throw new MapServiceFaultException("Negative timeout not allowed", MapFaultType.InvalidTimeout);
                timeoutTime = timeoutTime.AddMilliseconds(timeout);

                UserId userId = _tokenValidation.Validate(token);

                if (userId != null)
                {
                    userId.Location = GetIPAddress();

                    // Returns detailed change records for element ID since timestamp. An empty
                    // array means nothing has changed yet.
                    VisualElementChange[] visualElementChanges = _visualElementManager.GetVisualElementChanges(GetResultingUserIds(userId), includeSubElementChanges, ignoreCleanup, ID, timestamp);

                    DateTime lastTime = DateTime.Now;
                    // Unlike the plug-in polls, the wait condition is an empty array rather than
                    // null. The final array goes back to the client, and it is empty if the
                    // timeout expired first.
                    while (visualElementChanges.Length == 0 && timeoutTime.CompareTo(DateTime.Now) > 0)
                    {
                        DateTime compareTime = DateTime.Now;
                        compareTime = compareTime.AddMilliseconds(_sleepIntervalTimer);
                        if (compareTime.CompareTo(timeoutTime) > 0)
                        {
                            int diff = timeoutTime.Subtract(DateTime.Now).Milliseconds;
                            if (diff > 0)
                            {
                                Thread.Sleep(diff);
                            }
                        }
                        else
                        {
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // The same 100 ms query interval as GetTypeChanged, counted from the end
                        // of the last query.
                        compareTime = lastTime.AddMilliseconds(_checkIntervalTimer);
                        if (compareTime.CompareTo(DateTime.Now) <= 0)
                        {
                            // Both flags and the timestamp stay as the caller sent them, so each
                            // query asks for the same window of changes.
                            visualElementChanges = _visualElementManager.GetVisualElementChanges(GetResultingUserIds(userId), includeSubElementChanges, ignoreCleanup, ID, timestamp);
                            lastTime = DateTime.Now;
                        }
                    }

                    return visualElementChanges;
                }
                else
                {
                    throw new MapServiceFaultException("Invalid token", MapFaultType.InvalidToken);
                }
            }
            catch (MapServiceFaultException mapServiceFaultException)
            {
                throw HandleMapException(mapServiceFaultException);
            }
            catch (CommonCommandFaultException commonCommandFaultException)
            {
                throw HandleMapException(commonCommandFaultException, true);
            }
            catch (Exception exception)
            {
                throw HandleUnknownException(exception);
            }
        }

        #endregion

        #region Private attributes
        /// <summary>
        /// Set once in the constructor. Because one instance is shared by all concurrent calls,
        /// these fields should only be read after construction.
        /// </summary>
        private IVisualElementManager _visualElementManager;
        private IMapPlugInManager _mapPlugInManager;
        private TokenValidation _tokenValidation;
        #endregion
    }
}
