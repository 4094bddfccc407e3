using System.Reflection;

namespace Calbevia.Patch.DbHotfixes;
#pragma warning disable IDE0055

/// <summary>
/// Provides methods for loading and discovering embedded SQL migration script resources in the assembly.
/// </summary>
public class SqlResourceLoader
{
    private const string SqlFileExtension = ".sql";
    private const string RTMSqlFileSuffix = "_RTM";

    /// <summary>
    /// Retrieves the contents of an embedded SQL file resource by its full resource name.
    /// </summary>
    /// <param name="resourceName">The full qualified name of the embedded SQL file resource.</param>
    /// <returns>The raw contents of the SQL file as a string.</returns>
    /// <exception cref="Exception">Thrown when the specified resource is not found.</exception>
    public static string LoadEmbeddedSqlFile(string resourceName)
    {
        // Resource names are matched exactly and case-sensitively; a missing name throws instead
        // of returning null. StreamReader decodes as UTF-8 unless a byte order mark says
        // otherwise.
        using (Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName)
                               ?? throw new Exception($"Resource '{resourceName}' not found."))
        {
            using (StreamReader reader = new(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// Discovers embedded SQL migration script resources based on the hotfix version and system component.
    /// </summary>
    /// <param name="version">The target system version to discover scripts for (e.g.: 2021R3).</param>
    /// <param name="component">The system component to discover scripts for (e.g.: security, retail, journal).</param>
    /// <param name="isUpgrade">Whether the discovered scripts apply to a database update operation.</param>
    /// <returns>An array of fully qualified embedded resource names matching the specified version and component.</returns>
    public static string[] ListSqlResources(string version, string component, bool isUpgrade)
    {
        // Plain ordinal substring tests: the version and component may appear anywhere in the
        // resource name, and their casing must match.
        IEnumerable<string> filteredResources = Assembly.GetExecutingAssembly().GetManifestResourceNames().Where(r => r.Contains(version) && r.Contains(component));

        if (!isUpgrade)
        {
            // Rollback takes only files ending in _RTM.sql; an upgrade takes every other .sql file
            // for the same version and component, e.g. a.2021R3.security_01.sql.
            return filteredResources.Where(r => r.EndsWith(RTMSqlFileSuffix + SqlFileExtension)).ToArray();
        }

        // skip RTM files as they have no upgrade
        return filteredResources.Where(r => !r.Contains(RTMSqlFileSuffix) && r.EndsWith(SqlFileExtension)).ToArray();
    }
}
