/*
 * Builds the full path of the resource file. It looks first beside an assembly; if the file is not
 * there, it uses the application domain's base directory or its private search folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.LPR.Common.OEM
{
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
                // Global mode takes the process entry assembly; otherwise it takes the assembly
                // whose code invoked this getter.
                var callingAssembly = _useGlobalResourceFile
                    ? Assembly.GetEntryAssembly()
                    : Assembly.GetCallingAssembly();
                // The entry assembly can be null, for example when the process was started from
                // unmanaged code; the bare file name is returned then.
                if (callingAssembly == null)
                    return _resourceFilename;
                var dllPath = Path.GetDirectoryName(callingAssembly.Location);
                var resourcePath = Path.Combine(dllPath, _resourceFilename);
                // The fallback folder is chosen without checking that the file exists there
                // either.
                if (!File.Exists(resourcePath))
                {
                    dllPath = AppDomain.CurrentDomain.BaseDirectory;
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null &&
                        AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        // A relative search path is combined with the base directory and
                        // normalized through DirectoryInfo.FullName, so base C:\App\ plus bin
                        // gives C:\App\bin.
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            dllPath = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            dllPath = new DirectoryInfo(
                                Path.Combine(dllPath, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                        }
                    }
                }
                return Path.Combine(dllPath, _resourceFilename);
            }
        }
    }
}
