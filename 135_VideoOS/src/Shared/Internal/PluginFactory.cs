/*
 * Catalogues classes marked with PluginAttribute and creates them on request by GUID. Refresh
 * empties the catalogue and calls DllScanner.Scan on PluginsPath, passing ProcessPluginClass as
 * the callback for each scanned type. ProcessPluginClass records the assembly path, class name and
 * attribute under the attribute's GUID. CreateObject then returns a cached singleton or loads the
 * class from its assembly file. Locking on the factory keeps these steps from running at the same
 * time.
 */
using System;
using System.Runtime.Remoting;
using System.Collections;

using VideoOS.Shared;

using VideoOS.Common.Drivers;
using VideoOS.Common.Plugins;

namespace VideoOS.Shared.Internal
{
	public class PluginInfo
	{
		string _assemblyFile;
		string _className;
		PluginAttribute _attribute;

		public PluginInfo(string assemblyFile, string className, PluginAttribute attribute)
		{
			_assemblyFile = assemblyFile;
			_className = className;
			_attribute = attribute;
		}

		public string AssemblyFile
		{
			get
			{
				return _assemblyFile;
			}
		}
		public string ClassName
		{
			get
			{
				return _className;
			}
		}		
		public PluginAttribute Attribute
		{
			get
			{
				return _attribute;
			}
		}
	}
	
	public class PluginFactory
	{
		private Hashtable _singletons = new Hashtable();
		private Hashtable _pluginInfos = new Hashtable();
		private string _pluginsPath = "./Plugins";

		public PluginFactory()
		{
		}


		/// <summary>
		/// Plugin list
		/// </summary>
		public Hashtable PluginInfos
		{
			get
			{
				return _pluginInfos;
			}
		}

		/// <summary>
		/// Base path for loading assemblies
		/// </summary>
		public string PluginsPath
		{
			get
			{
				return _pluginsPath;
			}
			set
			{
				_pluginsPath = value;
			}
		}
	
		/// <summary>
		/// Service
		/// </summary>
		public IPlugin CreateObject(Guid id)
		{
			// SYNC BLOCK
			lock (this) 
			{
				// Singletons are checked before the catalogue and are not cleared by Refresh, so
				// an instance created earlier is still returned after a rescan.
				if (_singletons.Contains(id))
				{
					return _singletons[id] as IPlugin;
				}

				if (_pluginInfos.Contains(id))
				{
					PluginInfo info = _pluginInfos[id] as PluginInfo;
					if (info == null)
						return null;

					ObjectHandle handle = Activator.CreateInstanceFrom(info.AssemblyFile, info.ClassName);
					IPlugin instance = handle.Unwrap() as IPlugin;
					// A class that does not implement IPlugin yields null and is never cached. The
					// cache key is the attribute GUID, which equals id because catalogue entries
					// are keyed the same way.
					if (instance != null && info.Attribute.IsSingleton)
					{
						_singletons.Add(info.Attribute.Guid, instance);
					}
					return instance;
				}
			}
			return null;
		}
		
		public PluginInfo GetPluginInfo(Guid id)
		{
			lock (this) 
			{
				return _pluginInfos[id] as PluginInfo;
			}
		}

		
		public void Refresh()
		{
			lock (this) 
			{
				_pluginInfos.Clear();
				DllScanner.Scan(_pluginsPath, new DllScanner.ClassTypeCallback(ProcessPluginClass));
			}
		}

		private void ProcessPluginClass(Type type)
		{
			if (!type.IsDefined(typeof(PluginAttribute), false))  // Skip classes that don't implement Attribute
				return;

			object[] objAttributes = type.GetCustomAttributes(typeof(PluginAttribute), false);
			if (objAttributes.Length == 0)
				return;

			PluginAttribute pluginAttribute = objAttributes[0] as PluginAttribute;
			if (pluginAttribute == null)
				return;

			// Hashtable.Add throws ArgumentException if two classes in one scan declare the same
			// GUID.
			_pluginInfos.Add(pluginAttribute.Guid, new PluginInfo(type.Assembly.Location, type.FullName, pluginAttribute));
		}
	}
}
