/*
 * Exception for the ViewPointAlreadyExists reason that can also record the conflicting view
 * point's Guid. The Guid-taking constructors chain to a matching overload first, then store the id
 * as a string through AddData. ViewPointId retrieves it through TryGetData and converts it with
 * Guid.TryParse.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("ViewPointAlreadyExists")]
    public class MapCommandViewPointAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// Key shared by the writing constructors and the ViewPointId getter; a mismatch would make
        /// the getter always return the default.
        /// </summary>
        const string VIEW_POINT_ID_IDENTIFIER = "ViewPointId";

        public MapCommandViewPointAlreadyExistsException() : base(MapCommandErrorReason.ViewPointAlreadyExists, MapCommandErrorReason.ViewPointAlreadyExists) { }
        /// <summary>
        /// Guid.ToString writes the standard hyphenated form, which ViewPointId parses back to the
        /// same Guid.
        /// </summary>
        public MapCommandViewPointAlreadyExistsException(Guid viewPointId) : this() { AddData(VIEW_POINT_ID_IDENTIFIER, viewPointId.ToString()); }
        public MapCommandViewPointAlreadyExistsException(String errorDescription) : base(errorDescription, MapCommandErrorReason.ViewPointAlreadyExists) { }
        public MapCommandViewPointAlreadyExistsException(String errorDescription, Guid viewPointId) : this(errorDescription) { AddData(VIEW_POINT_ID_IDENTIFIER, viewPointId.ToString()); }
        public MapCommandViewPointAlreadyExistsException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.ViewPointAlreadyExists, innerException) { }
        /// <summary>
        /// The inner-exception overload runs first and sets the description, reason and cause; only
        /// then is the view point id added.
        /// </summary>
        public MapCommandViewPointAlreadyExistsException(String errorDescription, Guid viewPointId, Exception innerException) : this(errorDescription, innerException) { AddData(VIEW_POINT_ID_IDENTIFIER, viewPointId.ToString()); }
        protected MapCommandViewPointAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid ViewPointId
        {
            get
            {
                if (this.TryGetData(VIEW_POINT_ID_IDENTIFIER, out string rawValue))
                {
                    if (Guid.TryParse(rawValue, out Guid result)) return result;
                }
                // Fallback used when the key is absent or its value does not parse, so no
                // exception escapes the getter.
                return new Guid();
            }
        }
    }
}
