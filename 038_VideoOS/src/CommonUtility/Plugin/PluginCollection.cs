using System;
using System.Collections;

namespace VideoOS.CommonUtility.Plugin
{
    /// <summary>
    /// The plug-in instances of one or more plug-in assemblies. Serializable, so it can be handed
    /// out of a plug-in domain; plug-ins that derive from MarshalByRefObject cross as proxies.
    /// </summary>
    [Serializable]
    public class PluginCollection : CollectionBase
    {
        public int Add(object plugin)
        {
            return List.Add(plugin);
        }
    }
}
