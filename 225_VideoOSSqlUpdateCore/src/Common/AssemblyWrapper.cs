/*
 * Gives access to the embedded resources of one assembly: either an assembly already loaded into
 * the current application domain, found by simple name, or the running assembly itself. A failure
 * while opening a resource stream is logged and returned as null, so callers must check for null.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Reflection;

namespace VideoOS.SqlUpdate.Core.Common
{
    public class AssemblyWrapper : IAssemblyWrapper
    {
        private readonly ILogger _logger;
        private readonly Assembly _assembly;

        public AssemblyWrapper(ILogger logger, string assemblyName)
        {
            _logger = logger;
            // First throws InvalidOperationException if no loaded assembly has this simple name.
            // The assembly is only looked up, not loaded, so it must already be in the domain.
            _assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == assemblyName);
        }

        /// <summary>
        /// Wraps this assembly, the program's own, which holds its embedded baseline scripts.
        /// </summary>
        public AssemblyWrapper(ILogger logger)
        {
            _logger = logger;
            _assembly = Assembly.GetExecutingAssembly();
        }

        public string GetExecutingAssemblyDirectory()
        {
            // Uses the executing assembly whatever assembly was wrapped.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public System.IO.Stream GetManifestResourceStream(string resourceName)
        {
            try
            {
                return _assembly.GetManifestResourceStream(resourceName);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the method then falls through to return null.
                _logger.LogError("{Exception}", ex.Message);
            }

            return null;
        }

        public string[] GetManifestResourceNames()
        {
            return _assembly.GetManifestResourceNames();
        }
    }
}
