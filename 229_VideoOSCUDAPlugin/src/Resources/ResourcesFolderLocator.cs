using System;
using System.IO;
using System.Reflection;

namespace VideoOS.CUDAPlugin.Resources
{

/// <summary>
/// Picks the folder of the entry assembly (global) or the calling assembly. If that assembly is
/// null, it returns the bare file name, which resolves against the current directory. If the file
/// is not next to the assembly, it falls back to the application base directory or its relative
/// search path. The fallback path is returned without checking that the file exists.
/// </summary>
internal class ResourcesFolderLocator : IResourcesFolderLocator
{
    private readonly string _resourceFilename;
    private readonly bool _useGlobalResourceFile;

    public ResourcesFolderLocator(string resourceFileName, bool useGlobalResourceFile)
    {
        _resourceFilename = resourceFileName;
        _useGlobalResourceFile = useGlobalResourceFile;
    }

    public string ResourceFilePath
    {
        get
        {
            var entryAssembly = _useGlobalResourceFile ? Assembly.GetEntryAssembly() : Assembly.GetCallingAssembly();
            if (entryAssembly == null)
            {
                return _resourceFilename;
            }

            var folder = Path.GetDirectoryName(entryAssembly.Location);
            if (!File.Exists(Path.Combine(folder, _resourceFilename)))
            {
                //No resource file in base folder, try a bit harder.
                folder = AppDomain.CurrentDomain.BaseDirectory;
                if (AppDomain.CurrentDomain.RelativeSearchPath != null &&
                    AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    // A relative search path is combined with the base directory and normalized.
                    // For example, base "app" with "bin" gives "app\bin\resources.xml".
                    folder = Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath)
                        ? AppDomain.CurrentDomain.RelativeSearchPath
                        : new DirectoryInfo(Path.Combine(folder, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                }
            }

            return Path.Combine(folder, _resourceFilename);
        }
    }
}
}
