using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi.Converters
{
    /// <summary>
    /// Converts between FQIDs and configuration item paths.
    /// </summary>
    internal interface IFQIDConverter
    {
        /// <summary>
        /// Joins the paths of all the FQIDs into one string.
        /// </summary>
        string ConvertFQIDsToPaths(IEnumerable<FQID> fqids);
        string ConvertFQIDToPath(FQID fqid);

        FQID[] ConvertPathsToFQIDs(IGeminiRequestContext requestContext, IEnumerable<ConfigurationItemPath> paths);
        /// <summary>
        /// defaultDrarivelKind is used as the kind when the path does not supply one.
        /// </summary>
        FQID ConvertPathToFQID(IGeminiRequestContext requestContext, ConfigurationItemPath path, System.Guid defaultDrarivelKind);
    }
}
