/*
 * Keeps a process-wide registry of icons addressed by GUID. Built-in icons are loaded once from
 * embedded resources and listed by string name. When a plugin registers its own string-keyed
 * icons, every built-in icon and every plugin icon is copied into a global GUID map once per GUID
 * strategy, with the GUID derived from the plugin id and the icon's string key. Lookups by plugin
 * id and string key recompute those GUIDs, and lookups by GUID fall back to the unspecified icon.
 * Bitmaps are made on demand from the stored icons and cached in a second GUID map.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl.Internal.Providers;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    public static class IconHandler
    {
        /// <summary>
        /// Fixed GUID under which the unspecified icon sits in both global maps. GetIconKey returns
        /// it when no strategy yields a registered key, and Clear re-adds it after emptying the
        /// maps.
        /// </summary>
        private static readonly Guid UnspecifiedIconKey = new Guid("5676E8E6-ED62-48C0-ABA3-8A05274963A7");
        /// <summary>
        /// The icon fields are set only in the static constructor and are reused by Clear, so
        /// resetting the registry does not reload resources.
        /// </summary>
        private static readonly Icon NoneIcon;
        private static readonly Icon UnspecifiedIcon;
        private static readonly Icon CommandIcon;
        private static readonly Icon DoorClosedIcon;
        private static readonly Icon DoorClosedLockedIcon;
        private static readonly Icon DoorClosedLockedBWIcon;
        private static readonly Icon DoorClosedUnlockedIcon;
        private static readonly Icon DoorOpenIcon;
        private static readonly Icon DoorOpenLockedIcon;
        private static readonly Icon DoorOpenLockedBWIcon;
        private static readonly Icon DoorOpenUnlockedIcon;
        private static readonly Icon DoorUnknownIcon;
        private static readonly Icon DoorErrorIcon;
        private static readonly Icon ServerIcon;
        private static readonly Icon ServerConnectedIcon;
        private static readonly Icon ServerDisconnectedIcon;
        private static readonly Icon ServerUnknownIcon;
        private static readonly Icon ControllerIcon;
        private static readonly Icon ControllerConnectedIcon;
        private static readonly Icon ControllerDisconnectedIcon;
        private static readonly Icon ControllerUnknownIcon;
        private static readonly Icon AccessPointIcon;
        private static readonly Icon InputIcon;
        private static readonly Icon InputConnectedIcon;
        private static readonly Icon InputConnectedTriggeredIcon;
        private static readonly Icon InputDisconnectedIcon;
        private static readonly Icon InputTriggeredIcon;
        private static readonly Icon InputUnknownIcon;
        private static readonly Icon OutputIcon;
        private static readonly Icon OutputConnectedIcon;
        private static readonly Icon OutputConnectedTriggeredIcon;
        private static readonly Icon OutputDisconnectedIcon;
        private static readonly Icon OutputTriggeredIcon;
        private static readonly Icon OutputUnknownIcon;

        /// <summary>
        /// Runs once, before the class is first used. Each icon is read from a resource embedded in
        /// this assembly, by its full manifest name. If a name has no matching resource, the stream
        /// is null and the Icon constructor throws, which leaves the type unusable for the rest of
        /// the process.
        /// </summary>
        static IconHandler()
        {
            var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            NoneIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.None.ico"));
            UnspecifiedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.Unspecified.ico"));
            CommandIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.Command.ico"));
            DoorClosedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorClosed.ico"));
            DoorClosedUnlockedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorClosedUnlocked.ico"));
            DoorClosedLockedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorClosedLocked.ico"));
            DoorClosedLockedBWIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorClosedLockedBW.ico"));
            DoorOpenIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorOpen.ico"));
            DoorOpenUnlockedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorOpenUnlocked.ico"));
            DoorOpenLockedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorOpenLocked.ico"));
            DoorOpenLockedBWIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorOpenLockedBW.ico"));
            DoorUnknownIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorUnknown.ico"));
            DoorErrorIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorError.ico"));
            ServerIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.Server.ico"));
            ServerConnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.ServerConnected.ico"));
            ServerDisconnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.ServerDisconnected.ico"));
            ServerUnknownIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.ServerUnknown.ico"));
            ControllerIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorController.ico"));
            ControllerConnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorControllerConnected.ico"));
            ControllerDisconnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorControllerDisconnected.ico"));
            ControllerUnknownIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.DoorControllerUnknown.ico"));
            AccessPointIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.AccessPoint.ico"));
            InputIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.Input.ico"));
            InputConnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.InputConnected.ico"));
            InputConnectedTriggeredIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.InputConnectedTriggered.ico"));
            InputDisconnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.InputDisconnected.ico"));
            InputTriggeredIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.InputTriggered.ico"));
            InputUnknownIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.InputUnknown.ico"));
            OutputIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.Output.ico"));
            OutputConnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.OutputConnected.ico"));
            OutputConnectedTriggeredIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.OutputConnectedTriggered.ico"));
            OutputDisconnectedIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.OutputDisconnected.ico"));
            OutputTriggeredIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.OutputTriggered.ico"));
            OutputUnknownIcon = new Icon(executingAssembly.GetManifestResourceStream(
                "VideoOS.Platform.AccessControl.Internal.Resources.OutputUnknown.ico"));
            // Static field initializers, including those for the dictionaries declared below, run
            // before this constructor body. Clear therefore finds the dictionaries created and
            // fills them with the built-in and unspecified entries.
            Clear();
        }

        /// <summary>
        /// Built-in icons by string name. They never enter the global map on their own;
        /// AddAccessControlPluginIcons copies each one into it under a GUID specific to the plugin
        /// being added.
        /// </summary>
        private static readonly Dictionary<string, Icon> _builtInIconDictionary =
            new Dictionary<string, Icon>();

        /// <summary>
        /// For each plugin id, the dictionary the plugin passed in, stored by reference rather than
        /// copied. RemoveAccessControlPluginIcons walks it to find the GUIDs to delete.
        /// </summary>
        private static readonly Dictionary<Guid, Dictionary<string, Icon>> _accessControlPluginIconDictionary =
            new Dictionary<Guid, Dictionary<string, Icon>>();

        /// <summary>
        /// Maps a GUID to an icon for every registered combination of plugin, key and strategy,
        /// plus the unspecified entry. Every GUID-based lookup reads this map.
        /// </summary>
        private static readonly Dictionary<Guid, Icon> _globalIconDictionary =
            new Dictionary<Guid, Icon>();

        /// <summary>
        /// Bitmap cache keyed by the same GUIDs, filled lazily by GetIconBitmap. Only the
        /// unspecified bitmap is added eagerly, by Clear.
        /// </summary>
        private static readonly Dictionary<Guid, Bitmap> _globalIconBitmapDictionary =
            new Dictionary<Guid, Bitmap>();

        /// <summary>
        /// Guards the maps. Monitor locks are reentrant, so a method that holds the lock can call
        /// HasAccessControlPluginIcons, which takes it again, without deadlocking.
        /// </summary>
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Resets the registry to its starting state: no plugins, the built-in names listed, and
        /// only the unspecified entry in each GUID map. After a reset, every plugin-specific lookup
        /// falls back to the unspecified icon until that plugin's icons are added again.
        /// </summary>
        public static void Clear()
        {
            _builtInIconDictionary.Clear();
            _accessControlPluginIconDictionary.Clear();

            _globalIconDictionary.Clear();
            _globalIconBitmapDictionary.Clear();

            // The unspecified icon is also listed under a built-in name, so each plugin gets a
            // GUID for the key "Unspecified" that resolves to it. Dictionary.Add throws on a
            // repeated key, so the built-in key names must be distinct.
            _builtInIconDictionary.Add("Unspecified", UnspecifiedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.None, NoneIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.Command, CommandIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorClosed, DoorClosedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorClosedLocked, DoorClosedLockedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorClosedLockedBW, DoorClosedLockedBWIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorClosedUnlocked, DoorClosedUnlockedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorOpen, DoorOpenIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorOpenLocked, DoorOpenLockedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorOpenLockedBW, DoorOpenLockedBWIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorOpenUnlocked, DoorOpenUnlockedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorUnknown, DoorUnknownIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.DoorError, DoorErrorIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.Server, ServerIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ServerConnected, ServerConnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ServerDisconnected, ServerDisconnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ServerUnknown, ServerUnknownIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.Controller, ControllerIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ControllerConnected, ControllerConnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ControllerDisconnected, ControllerDisconnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.ControllerUnknown, ControllerUnknownIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.AccessPoint, AccessPointIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.Input, InputIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.InputConnected, InputConnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.InputConnectedTriggered, InputConnectedTriggeredIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.InputDisconnected, InputDisconnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.InputTriggered, InputTriggeredIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.InputUnknown, InputUnknownIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.Output, OutputIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.OutputConnected, OutputConnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.OutputConnectedTriggered, OutputConnectedTriggeredIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.OutputDisconnected, OutputDisconnectedIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.OutputTriggered, OutputTriggeredIcon);
            _builtInIconDictionary.Add(ACBuiltInIconKeys.OutputUnknown, OutputUnknownIcon);

            _globalIconDictionary.Add(UnspecifiedIconKey, UnspecifiedIcon);
            // Seeded here because both GetIconBitmap overloads index this entry directly and would
            // throw KeyNotFoundException without it. This bitmap is the icon converted at its own
            // size, not the 16x16 conversion used for every other entry.
            _globalIconBitmapDictionary.Add(UnspecifiedIconKey, UnspecifiedIcon.ToBitmap());
        }

        /// <summary>
        /// Does nothing if the plugin id is already registered, so a second call cannot replace or
        /// extend the first dictionary; remove the plugin first to change its icons. Built-in icons
        /// are written before the plugin's icons, using the indexer rather than Add, so a plugin
        /// key equal to a built-in name overrides that built-in for this plugin only. Example: 34
        /// built-ins, a plugin dictionary with 3 keys that match no built-in name, and one strategy
        /// give 37 new global entries; two strategies give up to 74.
        /// </summary>
        public static void AddAccessControlPluginIcons(
            Guid accessControlPluginId, Dictionary<string, Icon> iconDictionary)
        {
            lock (_lockObject)
            {
                if (!HasAccessControlPluginIcons(accessControlPluginId))
                {
                    _accessControlPluginIconDictionary.Add(accessControlPluginId, iconDictionary);

                    foreach (var builtInIconKeyAndValue in _builtInIconDictionary)
                        foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                            _globalIconDictionary[
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, builtInIconKeyAndValue.Key, guidProviderStrategy)] =
                                builtInIconKeyAndValue.Value;
                    foreach (var iconKeyAndValue in iconDictionary)
                        foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                            _globalIconDictionary[
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, iconKeyAndValue.Key, guidProviderStrategy)] = iconKeyAndValue.Value;
                }
            }
        }

        /// <summary>
        /// Recomputes the GUIDs from the built-in names and the stored dictionary, using the
        /// strategy set current at the time of the call, and removes them from both maps. Removing
        /// an absent GUID is a no-op, so every entry is removed only if the strategy set matches
        /// the one used when the icons were added. An unknown plugin id is ignored.
        /// </summary>
        public static void RemoveAccessControlPluginIcons(Guid accessControlPluginId)
        {
            lock (_lockObject)
            {
                if (HasAccessControlPluginIcons(accessControlPluginId))
                {
                    var iconDictionary = _accessControlPluginIconDictionary[accessControlPluginId];

                    foreach (var builtInIconKeyAndValue in _builtInIconDictionary)
                        foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                        {
                            _globalIconDictionary.Remove(
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, builtInIconKeyAndValue.Key, guidProviderStrategy));
                            _globalIconBitmapDictionary.Remove(
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, builtInIconKeyAndValue.Key, guidProviderStrategy));
                        }

                    foreach (var iconKeyAndValue in iconDictionary)
                        foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                        {
                            _globalIconDictionary.Remove(
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, iconKeyAndValue.Key, guidProviderStrategy));
                            _globalIconBitmapDictionary.Remove(
                                BuildAccessControlPluginSpecificIconKey(
                                    accessControlPluginId, iconKeyAndValue.Key, guidProviderStrategy));
                        }

                    // The plugin's dictionary is dropped last, after it has been used to find the
                    // keys to delete. After this, HasAccessControlPluginIcons is false and the id
                    // can be added again.
                    _accessControlPluginIconDictionary.Remove(accessControlPluginId);
                }
            }
        }

        public static bool HasAccessControlPluginIcons(Guid accessControlPluginId)
        {
            lock (_lockObject)
                return _accessControlPluginIconDictionary.ContainsKey(accessControlPluginId);
        }

        /// <summary>
        /// Checks the GUID-keyed map, so this is true for the unspecified key and for registered
        /// plugin-specific GUIDs. It is false for an unknown GUID, even though GetIcon still
        /// returns the unspecified icon for that GUID.
        /// </summary>
        public static bool HasIcon(Guid iconKey)
        {
            lock (_lockObject)
                return _globalIconDictionary.ContainsKey(iconKey);
        }

        /// <summary>
        /// Returns a new dictionary holding the same icon objects, so callers can change the
        /// returned map without affecting the registry. An unknown id gives an empty map rather
        /// than null.
        /// </summary>
        public static Dictionary<string, Icon> GetAccessControlPluginIcons(Guid accessControlPluginId)
        {
            lock (_lockObject)
            {
                return HasAccessControlPluginIcons(accessControlPluginId)
                    ? new Dictionary<string, Icon>(_accessControlPluginIconDictionary[accessControlPluginId])
                    : new Dictionary<string, Icon>();
            }
        }

        public static Guid GetUnspecifiedIconKey()
        {
            return UnspecifiedIconKey;
        }

        public static Icon GetUnspecifiedIcon()
        {
            return UnspecifiedIcon;
        }

        public static Dictionary<Guid, Icon> GetGlobalIconDictionary()
        {
            // A snapshot taken under the lock; later registrations do not appear in it.
            lock (_lockObject)
                return new Dictionary<Guid, Icon>(_globalIconDictionary);
        }

        /// <summary>
        /// Tries each strategy in the set's enumeration order, which HashSet does not define, and
        /// returns the first derived GUID that is registered. Example: with only the SHA-1 strategy
        /// set, the single candidate is GuidUtil.Create(pluginId, key). If that GUID is absent, for
        /// instance because the key is unknown or the plugin was never added, the result is
        /// UnspecifiedIconKey.
        /// </summary>
        public static Guid GetIconKey(Guid accessControlPluginId, string externalIconKey)
        {
            lock (_lockObject)
            {
                foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                {
                    var iconKey = BuildAccessControlPluginSpecificIconKey(
                          accessControlPluginId, externalIconKey, guidProviderStrategy);

                    if (_globalIconDictionary.ContainsKey(iconKey))
                        return iconKey;
                }

                return UnspecifiedIconKey;
            }
        }

        public static Icon GetIcon(Guid iconKey)
        {
            // An unknown GUID yields the unspecified icon instead of throwing.
            lock (_lockObject)
                return _globalIconDictionary.ContainsKey(iconKey) ? _globalIconDictionary[iconKey] : UnspecifiedIcon;
        }

        /// <summary>
        /// On the first request for a GUID, the bitmap is created from the stored icon with the
        /// 16x16 IconToBitmap and cached, so later calls return the same Bitmap object and all
        /// callers share it. An unknown GUID returns the shared unspecified bitmap, and nothing is
        /// cached for that GUID.
        /// </summary>
        public static Bitmap GetIconBitmap(Guid iconKey)
        {
            lock (_lockObject)
            {
                if (_globalIconBitmapDictionary.ContainsKey(iconKey))
                    return _globalIconBitmapDictionary[iconKey];

                if (_globalIconDictionary.ContainsKey(iconKey))
                {
                    var iconBitmap = IconToBitmap(_globalIconDictionary[iconKey]);
                    _globalIconBitmapDictionary[iconKey] = iconBitmap;
                    return iconBitmap;
                }
                
                return _globalIconBitmapDictionary[UnspecifiedIconKey];
            }
        }

        /// <summary>
        /// Uses the same strategy walk as GetIconKey but returns the icon itself, or the
        /// unspecified icon when no derived GUID is registered.
        /// </summary>
        public static Icon GetIcon(Guid accessControlPluginId, string externalIconKey)
        {
            lock (_lockObject)
            {
                foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
                {
                    var iconKey = BuildAccessControlPluginSpecificIconKey(
                          accessControlPluginId, externalIconKey, guidProviderStrategy);

                    if (_globalIconDictionary.ContainsKey(iconKey))
                        return _globalIconDictionary[iconKey];
                }
                return UnspecifiedIcon;
            }
        }

        /// <summary>
        /// Asks the GUID overload for each strategy's derived key and keeps the first result that
        /// is not the shared unspecified bitmap. The reference comparison works because a miss
        /// returns that exact object. A registered key mapped to the unspecified icon still counts
        /// as found, because its bitmap is a separate 16x16 conversion. Each inner call takes the
        /// lock on its own.
        /// </summary>
        public static Bitmap GetIconBitmap(Guid accessControlPluginId, string externalIconKey)
        {
            var unspecifiedIcon = _globalIconBitmapDictionary[UnspecifiedIconKey];

            foreach (var guidProviderStrategy in GuidProvider.Instance.GuidProviderStrategies)
            {
                var icon = GetIconBitmap(BuildAccessControlPluginSpecificIconKey(
                       accessControlPluginId, externalIconKey, guidProviderStrategy));
                if (icon != unspecifiedIcon)
                {
                    unspecifiedIcon = icon;
                    break;
                }
            }

            return unspecifiedIcon;
        }

        /// <summary>
        /// Requests a 16x16 version of the icon, which selects the closest size the icon contains,
        /// then converts it to a bitmap; null input gives null.
        /// </summary>
        public static Bitmap IconToBitmap(Icon icon)
        {
            Bitmap iconBitmap = null;
            if (icon != null)
                iconBitmap = new Icon(icon, 16, 16).ToBitmap();
            return iconBitmap;
        }

        /// <summary>
        /// Performs the same conversion at a size chosen by the caller, and also sets the bitmap's
        /// resolution to 96 DPI.
        /// </summary>
        public static Bitmap IconToBitmap(Icon icon, int width, int height)
        {
            if (icon == null)
                return null;
            var iconBitmap = new Icon(icon, width, height).ToBitmap();
            iconBitmap.SetResolution(96, 96);
            return iconBitmap;
        }

        /// <summary>
        /// The strategy first transforms the string key, then hashes it with the plugin id as the
        /// namespace. Example: with the MD5 strategy, the key "Door" becomes "_Door", and the
        /// hashed text is the plugin id's string form followed by "_Door". With the SHA-1 strategy,
        /// the key is passed to GuidUtil.Create unchanged. A null key throws ArgumentNullException
        /// from either strategy's GetIconKey.
        /// </summary>
        private static Guid BuildAccessControlPluginSpecificIconKey(
            Guid accessControlPluginId, string externalIconKey, IGuidProviderStrategy guidProviderStrategy)
        {
            return guidProviderStrategy.Create(accessControlPluginId,
                new[] { guidProviderStrategy.GetIconKey(externalIconKey) });
        }
    }
}
