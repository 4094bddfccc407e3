using System.IO;

namespace VideoOS.SqlUpdate.Core.Common
{
    /// <summary>
    /// Abstracts reflection over an assembly's embedded resources so script loading can be replaced
    /// in tests.
    /// </summary>
    public interface IAssemblyWrapper
    {
        /// <summary>
        /// Gets the specified manifest resource from a resource assembly.
        /// </summary>
        /// <param name="resourceName">The case-sensitive name of the manifest resource being requested.</param>
        Stream GetManifestResourceStream(string resourceName);

        /// <summary>
        /// Gets the names of all the resources in the assembly.
        /// </summary>
        string[] GetManifestResourceNames();

        /// <summary>
        /// Gets the folder of the running program, the default scripts path.
        /// </summary>
        string GetExecutingAssemblyDirectory();
    }
}
