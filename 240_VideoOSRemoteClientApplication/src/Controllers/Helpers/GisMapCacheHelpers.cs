/*
 * Builds the GIS map cache folder name from the file version of the loaded ThinkGeo.Core assembly,
 * so each library version gets its own cache folder. The first computed value is kept for all
 * later reads.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Controllers.Helpers
{
    public static class GisMapCacheHelpers
    {
        public const string GisMapCacheFolderNameBase = "GisMapCache";
        private static string _cacheFolderName;

        public static string GisMapCacheFolderName
        {
            get
            {
                if (_cacheFolderName == null)
                {
                    _cacheFolderName = GisMapCacheFolderNameBase + "-" + GetCacheVersion();
                }
                return _cacheFolderName;
            }
        }

        private static string GetCacheVersion()
        {
            var ver = "";
            try
            {
                // If no such assembly is loaded, the exception is swallowed and the name ends in a
                // bare hyphen.
                var thinkGeoAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.StartsWith("ThinkGeo.Core"));
                ver = FileVersionInfo.GetVersionInfo(thinkGeoAssembly.Location).FileVersion;
            }
            catch { }
            return ver;
        }
    }
}
