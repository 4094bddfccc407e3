using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Finds the platform plug-ins of the process and keeps them. A plug-in is a non-abstract class derived
    /// from <see cref="PluginDefinition"/> with a parameterless constructor, in an assembly that is loaded
    /// in the process or lies in the plug-in folder. The host calls <see cref="Initialize()"/> once, then
    /// Init on each plug-in of <see cref="GetPluginDefinitions"/>.
    /// </summary>
    public static class PluginManager
    {
        /// <summary>
        /// The folder below the host's own folder from which plug-in assemblies are loaded.
        /// </summary>
        private const string PluginRootFolderName = "QuadaRo";

        private static readonly object _lock = new object();
        private static readonly ArrayList _pluginDefinitions = new ArrayList();
        private static readonly HashSet<Type> _loadedTypes = new HashSet<Type>();
        private static readonly HashSet<Guid> _embeddedPluginIds = new HashSet<Guid>();
        private static readonly HashSet<Guid> _initializedPluginIds = new HashSet<Guid>();

        /// <summary>
        /// Finds the plug-ins in the assemblies of the process and in the plug-in folder.
        /// </summary>
        public static void Initialize()
        {
            Initialize(true);
        }

        /// <summary>
        /// Finds the plug-ins in the assemblies of the process and, when <paramref name="loadPluginFolder"/>
        /// is true, in the plug-in folder below the host's folder.
        /// </summary>
        public static void Initialize(bool loadPluginFolder)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                AddPluginsOf(assembly);
            }
            if (loadPluginFolder)
            {
                InitializeMore(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginRootFolderName));
            }
        }

        /// <summary>
        /// Loads the plug-ins of the assemblies in a folder and its sub-folders.
        /// </summary>
        public static void InitializeMore(string folder)
        {
            foreach (Assembly assembly in LoadAssemblies(folder, null))
            {
                AddPluginsOf(assembly);
            }
        }

        /// <summary>
        /// Adds plug-ins that the host creates itself. They belong to the host and are not registered as integrations.
        /// </summary>
        public static void AddEmbeddedPlugins(List<PluginDefinition> pluginDefinitions)
        {
            if (pluginDefinitions == null)
                return;
            lock (_lock)
            {
                foreach (PluginDefinition pluginDefinition in pluginDefinitions)
                {
                    if (pluginDefinition == null || _pluginDefinitions.Contains(pluginDefinition))
                        continue;
                    _pluginDefinitions.Add(pluginDefinition);
                    _loadedTypes.Add(pluginDefinition.GetType());
                    _embeddedPluginIds.Add(pluginDefinition.Id);
                }
            }
        }

        /// <summary>
        /// True for plug-ins that the host embeds itself, which are not registered as integrations.
        /// </summary>
        public static bool ShouldBeExcludedFromRegistration(Guid pluginId)
        {
            lock (_lock)
            {
                return _embeddedPluginIds.Contains(pluginId);
            }
        }

        /// <summary>
        /// The plug-ins found so far (the list itself: clone it before calling into plug-ins).
        /// </summary>
        public static ArrayList GetPluginDefinitions()
        {
            return _pluginDefinitions;
        }

        /// <summary>
        /// The plug-in with the given id, or null.
        /// </summary>
        public static PluginDefinition GetPluginDefinition(Guid pluginId)
        {
            lock (_lock)
            {
                return _pluginDefinitions.OfType<PluginDefinition>().FirstOrDefault(p => p.Id == pluginId);
            }
        }

        /// <summary>
        /// The plug-in that defines the item kind, or null.
        /// </summary>
        public static PluginDefinition GetPluginDefinitionFromKind(Guid kind)
        {
            foreach (PluginDefinition pluginDefinition in Snapshot())
            {
                if (FindNode(SafeItemNodes(pluginDefinition), kind) != null)
                    return pluginDefinition;
            }
            return null;
        }

        /// <summary>
        /// The item node of a kind, searched through the item nodes of all plug-ins and their children, or null.
        /// </summary>
        public static ItemNode GetItemNode(Guid kind)
        {
            foreach (PluginDefinition pluginDefinition in Snapshot())
            {
                ItemNode node = FindNode(SafeItemNodes(pluginDefinition), kind);
                if (node != null)
                    return node;
            }
            return null;
        }

        /// <summary>
        /// Removes a plug-in, after calling its Close.
        /// </summary>
        public static void UnloadPluginDefinition(PluginDefinition pluginDefinition)
        {
            if (pluginDefinition == null)
                return;
            lock (_lock)
            {
                _pluginDefinitions.Remove(pluginDefinition);
                _loadedTypes.Remove(pluginDefinition.GetType());
                _initializedPluginIds.Remove(pluginDefinition.Id);
            }
            pluginDefinition.Close();
        }

        /// <summary>
        /// In the standalone SDK the configuration comes after the plug-ins are found: initialises each plug-in
        /// that has not been initialised yet.
        /// </summary>
        public static void PluginInitCheckForStandalone()
        {
            foreach (PluginDefinition pluginDefinition in Snapshot())
            {
                lock (_lock)
                {
                    if (!_initializedPluginIds.Add(pluginDefinition.Id))
                        continue;
                }
                try
                {
                    pluginDefinition.Init();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance?.ExceptionHandler("PluginManager.PluginInitCheckForStandalone " + pluginDefinition.Name, ex);
                }
            }
        }

        /// <summary>
        /// The standalone SDK's counterpart of PluginInitCheckForStandalone at logout: closes each plug-in that it
        /// initialised, so that the next login initialises them again.
        /// </summary>
        public static void CloseCheckForStandalone()
        {
            foreach (PluginDefinition pluginDefinition in Snapshot())
            {
                lock (_lock)
                {
                    if (!_initializedPluginIds.Remove(pluginDefinition.Id))
                        continue;
                }
                try
                {
                    pluginDefinition.Close();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance?.ExceptionHandler("PluginManager.CloseCheckForStandalone " + pluginDefinition.Name, ex);
                }
            }
        }

        /// <summary>
        /// Loads plug-ins of another base type from the sub-folders of the plug-in folder that hold the given
        /// definition file, and returns new instances of them.
        /// </summary>
        public static ArrayList LoadCustomPlugins(Type pluginType, string definitionFileName)
        {
            ArrayList result = new ArrayList();
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginRootFolderName);
            foreach (Assembly assembly in LoadAssemblies(root, definitionFileName))
            {
                foreach (Type type in PluginTypesOf(assembly, pluginType))
                {
                    result.Add(Activator.CreateInstance(type, true));
                }
            }
            return result;
        }

        private static List<PluginDefinition> Snapshot()
        {
            lock (_lock)
            {
                return _pluginDefinitions.OfType<PluginDefinition>().ToList();
            }
        }

        private static List<ItemNode> SafeItemNodes(PluginDefinition pluginDefinition)
        {
            try
            {
                return pluginDefinition.ItemNodes;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance?.ExceptionHandler("PluginManager.ItemNodes " + pluginDefinition.Name, ex);
                return null;
            }
        }

        private static ItemNode FindNode(List<ItemNode> nodes, Guid kind)
        {
            if (nodes == null)
                return null;
            foreach (ItemNode node in nodes)
            {
                if (node == null)
                    continue;
                if (node.ItemKind == kind)
                    return node;
                ItemNode child = FindNode(node.ItemNodes, kind);
                if (child != null)
                    return child;
            }
            return null;
        }

        private static void AddPluginsOf(Assembly assembly)
        {
            foreach (Type type in PluginTypesOf(assembly, typeof(PluginDefinition)))
            {
                lock (_lock)
                {
                    if (_loadedTypes.Contains(type))
                        continue;
                }
                PluginDefinition pluginDefinition;
                try
                {
                    pluginDefinition = (PluginDefinition)Activator.CreateInstance(type, true);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance?.ExceptionHandler("PluginManager: creating " + type.FullName, ex);
                    continue;
                }
                lock (_lock)
                {
                    if (_loadedTypes.Add(type))
                    {
                        _pluginDefinitions.Add(pluginDefinition);
                    }
                }
            }
        }

        private static IEnumerable<Type> PluginTypesOf(Assembly assembly, Type baseType)
        {
            if (assembly.IsDynamic || !ReferencesAssemblyOf(assembly, baseType))
                return Enumerable.Empty<Type>();
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => IsPluginType(t, baseType));
        }

        /// <summary>
        /// A concrete class of the base type with a parameterless constructor. A type that cannot
        /// be loaded (a field or base type from an assembly that is not present) is no plug-in.
        /// </summary>
        private static bool IsPluginType(Type type, Type baseType)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && baseType.IsAssignableFrom(type)
                       && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        /// <summary>Whether the assembly is, or references, the one that declares the plug-in base type
        /// (an access-control plug-in references VideoOS.Platform.AccessControl, not VideoOS.Platform).</summary>
        private static bool ReferencesAssemblyOf(Assembly assembly, Type baseType)
        {
            string platformName = baseType.Assembly.GetName().Name;
            if (assembly == baseType.Assembly)
                return true;
            return assembly.GetReferencedAssemblies().Any(a => string.Equals(a.Name, platformName, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<Assembly> LoadAssemblies(string folder, string requiredFileName)
        {
            List<Assembly> assemblies = new List<Assembly>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return assemblies;
            foreach (string directory in new[] { folder }.Concat(Directory.GetDirectories(folder, "*", SearchOption.AllDirectories)))
            {
                if (requiredFileName != null && !File.Exists(Path.Combine(directory, requiredFileName)))
                    continue;
                foreach (string file in Directory.GetFiles(directory, "*.dll"))
                {
                    try
                    {
                        assemblies.Add(Assembly.LoadFrom(file));
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance?.Log(true, "PluginManager", string.Format(CultureInfo.InvariantCulture, "Cannot load {0}: {1}", file, ex.Message));
                    }
                }
            }
            return assemblies;
        }
    }
}
