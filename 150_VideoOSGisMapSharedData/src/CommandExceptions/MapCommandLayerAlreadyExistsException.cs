/*
 * Exception for the LayerAlreadyExists reason that can also record the conflicting layer's Guid.
 * The Guid-taking constructors first chain to a matching overload, so the base receives the reason
 * before the Guid is stored as text through AddData. LayerId reads that text back through
 * TryGetData and parses it.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    [Serializable]
    [MapCommandExceptionAttribute("LayerAlreadyExists")]
    public class MapCommandLayerAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// Key written by the Guid constructors and read by LayerId; both sides depend on this one
        /// string.
        /// </summary>
        const string LAYER_ID_IDENTIFIER = "LayerId";

        public MapCommandLayerAlreadyExistsException() : base(MapCommandErrorReason.LayerAlreadyExists, MapCommandErrorReason.LayerAlreadyExists) { }
        /// <summary>
        /// Guid.ToString gives the hyphenated 36-character form, which Guid.TryParse in LayerId
        /// turns back into the same value.
        /// </summary>
        public MapCommandLayerAlreadyExistsException(Guid layerId) : this() { AddData(LAYER_ID_IDENTIFIER, layerId.ToString()); }
        public MapCommandLayerAlreadyExistsException(String errorDescription) : base(errorDescription, MapCommandErrorReason.LayerAlreadyExists) { }
        public MapCommandLayerAlreadyExistsException(String errorDescription, Guid layerId) : this(errorDescription) { AddData(LAYER_ID_IDENTIFIER, layerId.ToString()); }
        public MapCommandLayerAlreadyExistsException(String errorDescription, Exception innerException) : base(errorDescription, MapCommandErrorReason.LayerAlreadyExists, innerException) { }
        public MapCommandLayerAlreadyExistsException(String errorDescription, Guid layerId, Exception innerException) : this(errorDescription, innerException) { AddData(LAYER_ID_IDENTIFIER, layerId.ToString()); }
        protected MapCommandLayerAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public Guid LayerId
        {
            get
            {
                if (this.TryGetData(LAYER_ID_IDENTIFIER, out string rawValue))
                {
                    if (Guid.TryParse(rawValue, out Guid result)) return result;
                }
                // Reached when no layer id was stored or the stored text does not parse, so
                // callers get the default Guid instead of an exception.
                return new Guid();
            }
        }
    }
}
