using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Finds plug-in types in the assemblies of the installer's folder: the public, creatable
    /// classes of an assembly file that implement the interface.
    /// </summary>
    public class PluginTypeLoader : IPluginTypeLoader
    {
        private readonly string _folder;

        public PluginTypeLoader(string folder)
        {
            _folder = folder;
        }

        public IEnumerable<Type> GetSpecificTypes(string assemblyFileName, Type interfaceType)
        {
            var assembly = Assembly.LoadFrom(Path.Combine(_folder, assemblyFileName));
            return assembly.GetExportedTypes()
                .Where(t => t.IsClass && !t.IsAbstract && interfaceType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
        }
    }
}
