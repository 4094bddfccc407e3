using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.DRARIVEL.Plugin.Interfaces;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    /// Definition of the Map Plug-ins with the details that are given via the
    /// Admin interface.
    /// </summary>
    public class ESPluginDefinition : IMapPluginInternal, IMapPlugin
    {
        private IMapPluginEvents _plugInEvents;
        private PluginDefinition _pluginDefinition;
        private IMapPlugInManager _mapPlugInManager;
        private Guid _pluginKind;
        private ESPlugInIcon _icon;
        private IMapPluginType[] _mapPluginTypes;

        /// <summary>
        /// Create a new Map Plug-in definition
        /// </summary>
        /// <param name="pluginDefinition">The Map Plug-in definition used to create this definition.</param>
        /// <param name="pluginKind">Plugin kind from the Management Server</param>
        /// <param name="mapPluginManager">The Map Plug-in Manager that created this plugin definition</param>
        public ESPluginDefinition(PluginDefinition pluginDefinition, Guid pluginKind, IMapPlugInManager mapPluginManager)
        {
            // Nothing is initialized here; item managers are only started by Initialize, and the
            // icon stays null until then.
            _pluginDefinition = pluginDefinition;
            _pluginKind = pluginKind;
            _mapPlugInManager = mapPluginManager;
        }

        /// <summary>
        /// Initialize the plugin
        /// </summary>
        /// <param name="pluginEvents">Capability for sending events from DRARIVEL plugin to ESS respectively Maps</param>
        public void Initialize(IMapPluginEvents pluginEvents)
        {
            _plugInEvents = pluginEvents;
            // Item managers must be started before any item or type is asked for; Init is called
            // depth first, parent before its children.
            InitAll(_pluginDefinition.ItemNodes);
            // The plug-in icon reuses the plug-in Id as its icon id, so it shares that id with no
            // other icon from this definition.
            _icon = new ESPlugInIcon(Id, _pluginDefinition.Icon);
        }

        /// <summary>
        /// Request the plugin to shut down
        /// </summary>
        public void Shutdown()
        {
            // Close is called in the same parent-first order as Init, not in reverse, so a child
            // is closed after its parent.
            CloseAll(_pluginDefinition.ItemNodes);
        }

        /// <summary>
        /// Get the id of the Map Plug-in definition
        /// </summary>
        public Guid Id
        {
            get { return _pluginDefinition.Id; }
        }

        /// <summary>
        /// Get the name of the Map Plug-in definition
        /// </summary>
        public string Name
        {
            get { return _pluginDefinition.Name; }
        }

        /// <summary>
        /// Get a list of all the types that this Map Plug-in delivers
        /// </summary>
        public IMapPluginType[] Types
        {
            get
            {
                // The type list is built once on first access and cached; later changes to
                // ItemNodes are not reflected.
                if (_mapPluginTypes == null)
                {
                    _mapPluginTypes = BuildMapPlugInTypes(_pluginDefinition.ItemNodes)
                        .ToArray();
                }
                return _mapPluginTypes;
            }
        }

        /// <summary>
        /// Get the icon of the Map Plug-in definition
        /// </summary>
        public IMapPluginIcon Icon
        {
            get { return _icon; }
        }

        /// <summary>
        /// Plugin kind from management server
        /// </summary>
        public Guid PluginKind
        {
            get { return _pluginKind; }
        }

        /// <summary>
        /// Flattens the node tree into one list in depth-first order, each parent directly followed
        /// by its descendants. A null list gives an empty result.
        /// </summary>
        private List<IMapPluginType> BuildMapPlugInTypes(List<ItemNode> itemNodes)
        {
            List<IMapPluginType> nodes = new List<IMapPluginType>();
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    IMapPluginType node = new ESPlugInType(itemNode, this._mapPlugInManager);
                    nodes.Add(node);
                    if (itemNode.ItemNodes != null)
                    {
                        // Recursion has no depth limit or cycle check, so the node tree must be
                        // acyclic.
                        nodes.AddRange(BuildMapPlugInTypes(itemNode.ItemNodes));
                    }
                }
            }

            return nodes;
        }

        /// <summary>
        /// Nodes without an ItemManager are skipped, but their children are still initialized.
        /// </summary>
        private static void InitAll(List<ItemNode> itemNodes)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    ItemManager plugInThing = itemNode.ItemManager;
                    if (plugInThing != null)
                    {
                        TraceCallToPlugin(itemNode.Name, "ItemNode.ItemManager.Init()");
                        plugInThing.Init();
                    }
                    if (itemNode.ItemNodes != null)
                    {
                        InitAll(itemNode.ItemNodes);
                    }
                }
            }
        }

        private static void CloseAll(List<ItemNode> itemNodes)
        {
            if (itemNodes != null)
            {
                foreach (ItemNode itemNode in itemNodes)
                {
                    ItemManager plugInThing = itemNode.ItemManager;
                    if (plugInThing != null)
                    {
                        TraceCallToPlugin(itemNode.Name, "ItemNode.ItemManager.Close()");
                        plugInThing.Close();
                    }
                    if (itemNode.ItemNodes != null)
                    {
                        CloseAll(itemNode.ItemNodes);
                    }
                }
            }
        }

        private static void TraceCallToPlugin(string name, string where)
        {
            // The log call is made only when function-call tracing is turned on, so tracing costs
            // nothing otherwise.
            if (EnvironmentManager.Instance.TraceFunctionCalls)
            {
                EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", "Calling:" + name + ", in " + where);
            }
        }
    }
}
