/*
 * Finds the full path of a named resource file, looking first next to an assembly and then in the
 * application domain's base or private search directory. The constructor only stores the file name
 * and a flag, and the path is worked out again on every read of ResourceFilePath.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace VideoOS.LPR.Common
{
    /// <summary>
    /// Defines the <see cref="ResourcesFolderLocator" />
    /// </summary>
    internal class ResourcesFolderLocator : IResourcesFolderLocator
    {
        #region Private Fields

        /// <summary>
        /// Defines the _resourceFilename
        /// </summary>
        private readonly string _resourceFilename;

        /// <summary>
        /// Defines the _useGlobalResourceFile
        /// </summary>
        private readonly bool _useGlobalResourceFile;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourcesFolderLocator"/> class.
        /// </summary>
        /// <param name="resourceFileName">The resourceFileName<see cref="string"/></param>
        /// <param name="useGlobalResourceFile">The useGlobalResourceFile<see cref="bool"/></param>
        public ResourcesFolderLocator(string resourceFileName, bool useGlobalResourceFile)
        {
            _resourceFilename = resourceFileName;
            _useGlobalResourceFile = useGlobalResourceFile;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ResourceFilePath
        /// </summary>
        public string ResourceFilePath
        {
            [SuppressMessage("design", "CA1031:DoNotCatchGeneralExceptionTypes")]
            get
            {
                // The flag picks the process's entry assembly, or the assembly whose code called
                // this getter.
                var assembly = _useGlobalResourceFile ? Assembly.GetEntryAssembly() : Assembly.GetCallingAssembly();
                if (assembly == null)
                {
                    // With no assembly, the bare file name is returned, so it resolves against the
                    // current working directory.
                    return _resourceFilename;
                }

                var resourceFilePath = Path.GetDirectoryName(assembly.Location);
                // The fallback search runs only when the file is not beside the chosen assembly.
                if (!File.Exists(Path.Combine(resourceFilePath, _resourceFilename)))
                {
                    resourceFilePath = AppDomain.CurrentDomain.BaseDirectory;
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            resourceFilePath = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            // A relative search path is joined to the base directory and made
                            // absolute; for example, base "C:\App\" and "bin" give "C:\App\bin".
                            resourceFilePath = new DirectoryInfo(Path.Combine(resourceFilePath, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                        }
                    }
                }
                // The combined path is returned without checking whether the file exists there.
                return Path.Combine(resourceFilePath, _resourceFilename);
            }
        }
        #endregion
    }
}
