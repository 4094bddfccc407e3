/*
 * Loads a registrar type from a plugin assembly. It splits the assembly-qualified name, builds the
 * file path, authenticates the file and only then instantiates the type, leaving the object in
 * RegistrarObject for derived containers to wrap. Deriving from MarshalByRefObject lets a
 * container be reached by reference from another application domain.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public abstract class RegistrationContainerBase : MarshalByRefObject, IRegistrationContainer
    {
        /// <inheritdoc cref="IRegistrationContainer.CreateInstance"/>
        public virtual void CreateInstance(string assemblyLocation, string assemblyQualifiedName)
        {
            var qualifiedName = new AssemblyQualifiedName(assemblyQualifiedName);
            var normalizedPath = Path.Combine(assemblyLocation, qualifiedName.AssemblyFileName);
            // Authentication runs before activation, so a file failing the strong-name check
            // throws SecurityException before any of its code executes.
            AssemblyAuthenticator.Authenticate(normalizedPath);
            var instance = Activator.CreateInstanceFrom(normalizedPath, qualifiedName.FullTypeName);
            RegistrarObject = instance?.Unwrap();
        }

        protected object RegistrarObject { get; private set; }
    }

    internal class AssemblyQualifiedName
    {
        private readonly string[] _qualifiedNameparts;

        internal AssemblyQualifiedName(string assemblyQualifiedName)
        {
            _qualifiedNameparts = assemblyQualifiedName.Split(new[] { ',' }).Select(x => x.Trim()).ToArray();
        }

        /// <summary>
        /// For example, "Ns.Registrar, Plugin" gives FullTypeName Ns.Registrar and AssemblyFileName
        /// Plugin.DLL, and any text after the second comma is ignored.
        /// </summary>
        internal string AssemblyFileName => _qualifiedNameparts[1] + ".DLL";

        internal string FullTypeName => _qualifiedNameparts[0];
    }
}
