/*
 * Exception for the MapAlreadyExists reason that can also record the conflicting map's Guid. Guid
 * overloads chain to a matching constructor and then store the id as text through AddData. MapId
 * recovers it through TryGetData and Guid.TryParse.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("MapAlreadyExists")]
    public class MapCommandMapAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// Key under which the map id text is stored and later looked up; the constructors and
        /// MapId must agree on it.
        /// </summary>
        const string MAP_ID_IDENTIFIER = "MapId";

        public MapCommandMapAlreadyExistsException() : base(MapCommandErrorReason.MapAlreadyExists, MapCommandErrorReason.MapAlreadyExists) { }
        public MapCommandMapAlreadyExistsException(Guid mapId) : this() { AddData(MAP_ID_IDENTIFIER, mapId.ToString()); }
        public MapCommandMapAlreadyExistsException(String errorDescription) : base(errorDescription, MapCommandErrorReason.MapAlreadyExists) { }
        public MapCommandMapAlreadyExistsException(String errorDescription, Guid mapId) : this(errorDescription) { AddData(MAP_ID_IDENTIFIER, mapId.ToString()); }
        public MapCommandMapAlreadyExistsException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.MapAlreadyExists, innerException) { }
        /// <summary>
        /// Chains to the inner-exception overload, so the description and inner exception reach the
        /// base before the map id is added.
        /// </summary>
        public MapCommandMapAlreadyExistsException(String errorDescription, Guid mapId, Exception innerException) : this(errorDescription, innerException) { AddData(MAP_ID_IDENTIFIER, mapId.ToString()); }
        protected MapCommandMapAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid MapId
        {
            get
            {
                if (this.TryGetData(MAP_ID_IDENTIFIER, out string rawValue))
                {
                    if (Guid.TryParse(rawValue, out Guid result)) return result;
                }
                // Any missing or unparsable stored value falls back to the default Guid rather
                // than throwing.
                return new Guid();
            }
        }
    }
}
