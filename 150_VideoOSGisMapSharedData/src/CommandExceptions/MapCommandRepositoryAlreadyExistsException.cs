/*
 * Exception for the RepositoryAlreadyExists reason that can also record the conflicting
 * repository's Guid. Each Guid-taking constructor chains to a matching overload, which sets the
 * reason in the base, and then saves the id as text through AddData. RepositoryId reads it back
 * through TryGetData and parses it with Guid.TryParse.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("RepositoryAlreadyExists")]
    public class MapCommandRepositoryAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// Key for the repository id text, used both when it is written in the constructors and
        /// when it is read in RepositoryId.
        /// </summary>
        const string REPOSITORY_ID_IDENTIFIER = "RepositoryId";

        public MapCommandRepositoryAlreadyExistsException() : base(MapCommandErrorReason.RepositoryAlreadyExists, MapCommandErrorReason.RepositoryAlreadyExists) { }
        /// <summary>
        /// Chains to the parameterless constructor so the reason is set before the id is added;
        /// Guid.ToString produces text that Guid.TryParse accepts later.
        /// </summary>
        public MapCommandRepositoryAlreadyExistsException(Guid repositoryId) : this() { AddData(REPOSITORY_ID_IDENTIFIER, repositoryId.ToString()); }
        public MapCommandRepositoryAlreadyExistsException(String errorDescription) : base(errorDescription, MapCommandErrorReason.RepositoryAlreadyExists) { }
        public MapCommandRepositoryAlreadyExistsException(String errorDescription, Guid repositoryId) : this(errorDescription) { AddData(REPOSITORY_ID_IDENTIFIER, repositoryId.ToString()); }
        public MapCommandRepositoryAlreadyExistsException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.RepositoryAlreadyExists, innerException) { }
        /// <summary>
        /// The description and inner exception reach the base through the chained overload before
        /// the repository id is stored.
        /// </summary>
        public MapCommandRepositoryAlreadyExistsException(String errorDescription, Guid repositoryId, Exception innerException) : this(errorDescription, innerException) { AddData(REPOSITORY_ID_IDENTIFIER, repositoryId.ToString()); }
        protected MapCommandRepositoryAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid RepositoryId
        {
            get
            {
                if (this.TryGetData(REPOSITORY_ID_IDENTIFIER, out string rawValue))
                {
                    if (Guid.TryParse(rawValue, out Guid result)) return result;
                }
                // Returned when nothing was stored under the key or the text is not a Guid, so a
                // missing id reads as the default Guid.
                return new Guid();
            }
        }
    }
}
