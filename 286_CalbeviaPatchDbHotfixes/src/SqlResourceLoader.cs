/*
 * Finds and reads SQL scripts embedded in the executing assembly, selecting them by substrings of
 * their manifest resource names.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Calbevia.Patch.DbHotfixes
{
    public class SqlResourceLoader
    {
        private const string SqlFileExtension = ".sql";
        private const string RTMSqlFileSuffix = "_RTM";

        public static string LoadEmbeddedSqlFile(string resourceName)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new Exception($"Resource '{resourceName}' not found.");

                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Both version and component must occur in the name. Upgrades take ".sql" names without
        /// "_RTM", and downgrades take names ending "_RTM.sql". For example, with version "2" and
        /// component "Core", "A.2.Core.fix.sql" is an upgrade and "A.2.Core.fix_RTM.sql" is a
        /// downgrade.
        /// </summary>
        public static string[] ListSqlResources(string version, string component, bool isUpgrade)
        {
            var names = Assembly.GetExecutingAssembly()
                .GetManifestResourceNames()
                .Where(r => r.Contains(version)).Where(r => r.Contains(component));
            return  isUpgrade ? 
                names.Where(r => !(r.Contains(RTMSqlFileSuffix)) && r.EndsWith(SqlFileExtension)).ToArray()
                : names.Where(r => r.EndsWith("_RTM.sql")).ToArray();
        }
    }
}
