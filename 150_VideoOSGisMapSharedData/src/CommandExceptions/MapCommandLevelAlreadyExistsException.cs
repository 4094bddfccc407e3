/*
 * Exception for the LevelAlreadyExists reason that can also record the conflicting level's Guid.
 * Constructors that take a Guid chain to a matching overload first and then store the id as a
 * string through AddData. LevelId reads that string back through TryGetData and Guid.TryParse.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LevelAlreadyExists")]
    public class MapCommandLevelAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// Shared key between the Guid constructors and the LevelId getter; both must use the same
        /// text for the lookup to succeed.
        /// </summary>
        const string LEVEL_ID_IDENTIFIER = "LevelId";

        public MapCommandLevelAlreadyExistsException() : base(MapCommandErrorReason.LevelAlreadyExists, MapCommandErrorReason.LevelAlreadyExists) { }
        public MapCommandLevelAlreadyExistsException(Guid levelId) : this() { AddData(LEVEL_ID_IDENTIFIER, levelId.ToString()); }
        public MapCommandLevelAlreadyExistsException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LevelAlreadyExists) { }
        /// <summary>
        /// The chained constructor sets the description and reason, and only then is the level id
        /// added as data.
        /// </summary>
        public MapCommandLevelAlreadyExistsException(String errorDescription, Guid levelId) : this(errorDescription) { AddData(LEVEL_ID_IDENTIFIER, levelId.ToString()); }
        public MapCommandLevelAlreadyExistsException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LevelAlreadyExists, innerException) { }
        public MapCommandLevelAlreadyExistsException(String errorDescription, Guid levelId, Exception innerException) : this(errorDescription, innerException) { AddData(LEVEL_ID_IDENTIFIER, levelId.ToString()); }
        protected MapCommandLevelAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid LevelId
        {
            get
            {
                if (this.TryGetData(LEVEL_ID_IDENTIFIER, out string rawValue))
                {
                    if (Guid.TryParse(rawValue, out Guid result)) return result;
                }
                // Returned when the key is absent or its value is not a valid Guid, so a missing
                // id reads as the default Guid.
                return new Guid();
            }
        }
    }
}
