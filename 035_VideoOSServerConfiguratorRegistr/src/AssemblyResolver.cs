/*
 * Resolves assemblies inside the isolated container domain, sending some of them to fixed files.
 * Three simple names are matched case-insensitively, ignoring version and culture, and mapped to
 * paths under the directory that holds this assembly. Any other request falls back to the handling
 * inherited from BindingRedirector.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

using VideoOS.ServerConfigurator.Common;

namespace VideoOS.ServerConfigurator.RegistrationProxy
{
    public class AssemblyResolver : BindingRedirector
    {
        private string _resolverPath;
        private string _legacyResourcePath;

        public AssemblyResolver()
        {
            // CodeBase is a file URI, so it is turned into a local path before taking its
            // directory; every resolved path is built from this folder.
            _resolverPath = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            _legacyResourcePath = Path.Combine(_resolverPath, "LegacyResources");
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification="test")]
        protected override Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args?.Name);
            string assemblyPath = null;
            // Example: with this assembly in C:\App and a request named
            // VideoOS.CertificateRegistration.Common with any version, the path becomes
            // C:\App\LegacyResources\VideoOS.CertificateRegistration.Common_2020R2\VideoOS.CertificateRegistration.Common.dll.
            switch (assemblyName.Name)
            {
                case string cr when cr.Equals("VideoOS.ServerConfigurator.CertificateRegistration", StringComparison.OrdinalIgnoreCase):
                    assemblyPath = Path.Combine(_legacyResourcePath, "VideoOS.ServerConfigurator.CertificateRegistration_2020R2", assemblyName.Name + ".dll");
                    break;
                case string cr when cr.Equals("VideoOS.CertificateRegistration.Common", StringComparison.OrdinalIgnoreCase):
                    assemblyPath = Path.Combine(_legacyResourcePath, "VideoOS.CertificateRegistration.Common_2020R2", assemblyName.Name + ".dll");
                    break;
                case string cr when cr.Equals("VideoOS.ServerConfigurator.RegistrationContainer", StringComparison.OrdinalIgnoreCase):
                    // The container assembly is loaded from beside this resolver, not from the
                    // legacy folder.
                    assemblyPath = Path.Combine(_resolverPath, assemblyName.Name + ".dll");
                    break;
                default:
                    return base.CurrentDomainAssemblyResolve(sender, args);
            }

            // Only reached for the three matched names; the loading itself is left to the
            // inherited CreateAssembly.
            return CreateAssembly(assemblyPath);
        }
    }
}
