/*
 * Wraps one map plugin and gives each of its types its own type event handler. Initialize hands
 * this object to the plugin as its callback and checks every type the plugin reports. Only when
 * all types pass does it create one handler per type from the factory, subscribe to the handler's
 * added and deleted events and store it by type id. Events from those handlers are raised again
 * through ItemAddedEvent and ItemDeletedEvent, together with the handler that sent them. Shutdown
 * releases the handlers before the plugin, and TypeIDs and GetTypeEventHandler read the same
 * dictionary under the reader lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;
using VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces;
using VideoOS.EventServer.Maps.Domain;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.DRARIVEL.Plugin.Data;
using IPermissionManager = VideoOS.EventServer.Common.Domain.IPermissionManager;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// MapPlugIn event handler
    /// </summary>
    public class MapPlugInEventHandler : IMapPlugInEventHandlerInternal
    {
        /// <summary>
        /// Passed unchanged to the factory for every type event handler that Initialize creates.
        /// </summary>
        private IPermissionManager _permissionManager;
        /// <summary>
        /// Set by Initialize and cleared when initialization fails or after a successful Shutdown;
        /// the Id, Name, Icon and PluginKind getters return empty values while it is null.
        /// </summary>
        private IMapPluginInternal _mapPlugin;
        /// <summary>
        /// Keyed by type id; holds one handler per plugin type once Initialize succeeds, and is
        /// emptied by Shutdown.
        /// </summary>
        private Dictionary<Guid, IMapPlugInTypeEventHandler> _mapPlugInTypeEventHandlers;
        /// <summary>
        /// Guards only the handler dictionary; the plugin field is read and written without it.
        /// </summary>
        private System.Threading.ReaderWriterLock _itemLock = null;
        /// <summary>
        /// Default factory, replaced by the two-argument constructor, whose body runs after the
        /// one-argument constructor has finished.
        /// </summary>
        private readonly IMapPlugInTypeEventHandlerFactory _mapPlugInTypeEventFactory = new MapPlugInTypeEventHandlerFactory();

        /// <summary>
        /// Occurs when [item added event].
        /// </summary>
        public event MapPlugInEventItemAddedHandler ItemAddedEvent;
        /// <summary>
        /// Occurs when [item deleted event].
        /// </summary>
        public event MapPlugInEventItemDeletedHandler ItemDeletedEvent;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPlugInEventHandler"/> class.
        /// </summary>
        /// <param name="permissionManager">To handle permittions</param>
        public MapPlugInEventHandler(IPermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
            _mapPlugInTypeEventHandlers = new Dictionary<Guid, IMapPlugInTypeEventHandler>();
            _itemLock = new System.Threading.ReaderWriterLock();
        }

        // For unit testing only
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPlugInEventHandler"/> class.
        /// </summary>
        /// <param name="permissionManager">The permission manager.</param>
        /// <param name="mapPlugInTypeEventFactory">The map plug in type event factory.</param>
        public MapPlugInEventHandler(IPermissionManager permissionManager, IMapPlugInTypeEventHandlerFactory mapPlugInTypeEventFactory) : this(permissionManager)
        {
            _mapPlugInTypeEventFactory = mapPlugInTypeEventFactory;
        }

        #region Handle events from MapPlugInTypeEventHandler

        /// <summary>
        /// Receives ItemAddedEvent from every type handler and raises this object's ItemAddedEvent
        /// with this as source, the handler that fired and the item.
        /// </summary>
        private void MapPlugInTypeEventHandlerItemAddedEvent(object sender, IMapPlugInInternalItem item)
        {
            if (ItemAddedEvent != null)
            {
                // The as cast gives null if the sender is not a type handler, and that null is
                // passed on.
                var eventHandler = sender as IMapPlugInTypeEventHandler;
                ItemAddedEvent.Invoke(this, eventHandler, item);
            }
        }

        /// <summary>
        /// Same forwarding as for added items, but deleted items are identified only by their id
        /// string.
        /// </summary>
        private void MapPlugInTypeEventHandlerItemDeletedEvent(object sender, string itemID)
        {
            if (ItemDeletedEvent != null)
            {
                var eventHandler = sender as IMapPlugInTypeEventHandler;
                ItemDeletedEvent.Invoke(this, eventHandler, itemID);
            }
        }
        #endregion

        #region IMapPlugInCallback members
        /// <summary>
        /// Log information, error and debug messages
        /// </summary>
        /// <param name="logType">Log message type</param>
        /// <param name="source">Source where message is from</param>
        /// <param name="message">Log message</param>
        public void Log(MapPluginLogType logType, string source, string message)
        {
            // Any exception from the logger is swallowed, so a plugin's log call never throws back
            // into the plugin.
            try
            {
                switch (logType)
                {
                    case MapPluginLogType.Info:
                        VideoOS.EventServer.Common.Infrastructure.Logging.Log.Info(source, message);
                        break;
                    case MapPluginLogType.Error:
                        VideoOS.EventServer.Common.Infrastructure.Logging.Log.Error(source, message);
                        break;
                    case MapPluginLogType.Debug:
                        VideoOS.EventServer.Common.Infrastructure.Logging.Log.Debug(source, message);
                        break;
                    // Trace messages are accepted but not written anywhere, and a log type with no
                    // case is ignored the same way.
                    case MapPluginLogType.Trace:
                        break;
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region IMapPlugInEventHandlerInternal

        /// <summary>
        /// Initialize P I lug in event handler.
        /// </summary>
        /// <param name="mapPlugin">Initialize the MapPlugin</param>
        public void Initialize(IMapPluginInternal mapPlugin)
        {
            if (mapPlugin == null)
                throw new ArgumentNullException(nameof(mapPlugin));

            this._mapPlugin = mapPlugin;
            try
            {
                _mapPlugin.Initialize(this);
            }
            catch (Exception e)
            {
                // Clearing the plugin makes Id, Name and PluginKind report empty values and lets
                // Shutdown skip the plugin call; the cause is rethrown wrapped in
                // MapPluginException.
                _mapPlugin = null;
                throw new MapPluginException(e.Message, e);
            }

            IMapPluginType[] types = _mapPlugin.Types;
            Dictionary<Guid, IMapPluginType> allTypes = new Dictionary<Guid, IMapPluginType>();
            // Type ids reserved for built-in visual elements, copied into a list so Contains can
            // check each plugin type against them.
            List<Guid> visualElementObjects = new List<Guid>(VisualElementObjectTypes.All);

            // All types are validated before any handler is created, so a rejected type leaves the
            // handler dictionary untouched.
            foreach (IMapPluginType type in types)
            {
                if (visualElementObjects.Contains(type.TypeId))
                {
                    throw new MapPluginException(
                        string.Format(CultureInfo.InvariantCulture,
                            "TypeID: {0} for MapPluginType: {1} is a build-in type, and can not be used.",
                            type.TypeId.ToString(), type.GetType()));
                }

                // allTypes exists only to catch repeated ids; for example, if two types both
                // report id X, the second one throws and the message names both classes.
                if (allTypes.TryGetValue(type.TypeId, out var existing))
                {
                    throw new MapPluginException(
                        string.Format(CultureInfo.InvariantCulture,
                            "TypeID: {0} for MapPlugInType: {1} is allready used by: {2}.",
                            type.TypeId.ToString(), type.GetType(), existing.GetType()));
                }

                allTypes.Add(type.TypeId, type);
            }

            // The writer lock keeps TypeIDs and GetTypeEventHandler from reading the dictionary
            // while handlers are being added.
            _itemLock.AcquireWriterLock(-1);
            try
            {
                // add type event handler
                foreach (IMapPluginType type in types)
                {
                    IMapPlugInTypeEventHandler handler = _mapPlugInTypeEventFactory.NewObject(_permissionManager);
                    // Both subscriptions are made before handler.Initialize, so any added or
                    // deleted event the handler raises while initializing is already forwarded.
                    handler.ItemAddedEvent += MapPlugInTypeEventHandlerItemAddedEvent;
                    handler.ItemDeletedEvent += MapPlugInTypeEventHandlerItemDeletedEvent;
                    // The as cast passes null for a type that does not implement
                    // IMapPluginTypeInternal.
                    handler.Initialize(type as IMapPluginTypeInternal);

                    // The check above makes type ids unique within this plugin, so each handler
                    // gets its own key.
                    _mapPlugInTypeEventHandlers.Add(type.TypeId, handler);
                }
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Shuts down MapPluginType
        /// </summary>
        public void Shutdown()
        {
            // Handlers are shut down, unsubscribed and removed under the writer lock, so readers
            // see either the full set or none.
            _itemLock.AcquireWriterLock(-1);
            try
            {
                foreach (IMapPlugInTypeEventHandler handler in _mapPlugInTypeEventHandlers.Values)
                {
                    handler.Shutdown();
                    // After unsubscribing, events a handler raises later no longer reach this
                    // object's events.
                    handler.ItemDeletedEvent -= MapPlugInTypeEventHandlerItemDeletedEvent;
                    handler.ItemAddedEvent -= MapPlugInTypeEventHandlerItemAddedEvent;
                }
                _mapPlugInTypeEventHandlers.Clear();
            }
            finally
            {
                _itemLock.ReleaseWriterLock();
            }

            // Null when Initialize was never called, failed, or a Shutdown already completed; in
            // those cases only the handler cleanup above runs.
            if (_mapPlugin != null)
            {
                try
                {
                    _mapPlugin.Shutdown();
                }
                catch (Exception e)
                {
                    // If the plugin's Shutdown throws, the wrapped exception leaves the method
                    // before the field is cleared, so the plugin reference stays set.
                    throw new MapPluginException(e.Message, e);
                }
                _mapPlugin = null;
            }
        }

        /// <summary>
        /// Gets all the TypeIDs, handled by this ESPlugInEventHandler
        /// </summary>
        /// <value>Type IDs</value>
        public Guid[] TypeIDs
        {
            get
            {
                _itemLock.AcquireReaderLock(-1);
                try
                {
                    // Built under the reader lock and returned as a new array, so callers hold a
                    // snapshot that a later Shutdown does not change.
                    List<Guid> typeIDs = new List<Guid>();
                    foreach (IMapPlugInTypeEventHandler handler in _mapPlugInTypeEventHandlers.Values)
                        typeIDs.Add(handler.TypeId);

                    return typeIDs.ToArray();
                }
                finally
                {
                    _itemLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Gets type event handler.
        /// </summary>
        /// <param name="typeId">Handle map plugin type</param>
        /// <returns><paramref name="IMapPlugInTypeEventHandler>"/></returns>
        public IMapPlugInTypeEventHandler GetTypeEventHandler(Guid typeId)
        {
            _itemLock.AcquireReaderLock(-1);
            try
            {
                // An unknown type id leaves handler null, and that null is returned.
                _mapPlugInTypeEventHandlers.TryGetValue(typeId, out IMapPlugInTypeEventHandler handler);
                return handler;
            }
            finally
            {
                _itemLock.ReleaseReaderLock();
            }
        }
        #endregion


        #region IMapPlugInEventHandler
        /// <summary>
        /// Gets the Id of the MapPlugin.
        /// Id must be unique and inconsistent with EventServerDRARIVELItem. 
        /// Also it's overlaper with TypeID in EventServerDRARIVELItemType.
        /// </summary>
        /// <value>The Id of the map plugin.</value>
        public Guid Id
        {
            get
            {
                if (_mapPlugin != null)
                    return _mapPlugin.Id;
                // Guid.Empty means no plugin is held: before Initialize, after a failed
                // Initialize, or after Shutdown.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the Name of the map plugin.
        /// </summary>
        /// <value>The Name of the map plugin.</value>
        public string Name
        {
            get
            {
                if (_mapPlugin != null)
                    return _mapPlugin.Name;
                return null;
            }
        }

        /// <summary>
        /// Gets the icon data in PNG format(won't be used!)
        /// </summary>
        /// <value>Icon</value>
        public byte[] Icon
        {
            get
            {
                // Returns null unless the plugin, its icon and the icon data all exist.
                if (_mapPlugin != null && _mapPlugin.Icon != null && _mapPlugin.Icon.Data != null)
                {
                    byte[] source = _mapPlugin.Icon.Data;
                    // Returns a copy, so a caller that changes the bytes does not change the
                    // plugin's icon data.
                    byte[] array = new byte[source.Length];
                    Array.Copy(source, array, source.Length);
                    return array;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the EventServerDRARIVELMapPlugInType.PluginKindId of this plugin
        /// </summary>
        /// <value>EventServerDRARIVELMapPlugInType.PluginKindId of this plugin</value>
        public Guid PluginKind
        {
            get
            {
                // Same rule as Id: Guid.Empty whenever no plugin is held.
                if (_mapPlugin != null)
                    return _mapPlugin.PluginKind;
                return Guid.Empty;
            }
        }
        #endregion
    }
}
