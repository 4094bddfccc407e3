/*
 * Names an implementation type by assembly-qualified name, with a file location that can be filled
 * in once after creation. The other constructors are internal, so only code in this assembly
 * creates these definitions directly.
 */
using System;

namespace VideoOS.ServerConfigurator.Interfaces
{
    [Serializable]
    public class ImplementationDefinition
    {
        public string AssemblyQualifiedName { get; }
        public string FileLocation { get; private set; }

        private ImplementationDefinition()
        {
            // For serialization (parameter less constructor)
        }

        internal ImplementationDefinition(string assemblyQualifiedName) : this(assemblyQualifiedName, null)
        {
        }

        internal ImplementationDefinition(string assemblyQualifiedName, string fileLocation)
        {
            AssemblyQualifiedName = assemblyQualifiedName;
            FileLocation = fileLocation;
        }

        /// <summary>
        /// Only a null location can be set. Passing null keeps it unset, and a second non-null set
        /// throws InvalidOperationException.
        /// </summary>
        internal void SetFileLocation(string fileLocation)
        {
            if (FileLocation != null)
                throw new InvalidOperationException(FormattableString.Invariant($"File location already set to {FileLocation}. The file location cannot be changed"));

            FileLocation = fileLocation;
        }
    }
}
