using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{

    /// <summary>
    /// Thrown when trying to modify, remove or reference a building that does not exists.
    /// </summary>
    [MapCommandException("BuildingNotFound")]
    [Serializable]
    public class MapCommandBuildingNotFoundException : MapCommandException
    {
        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingNotFoundException"/>.
        /// </summary>
        public MapCommandBuildingNotFoundException()
            : base(MapCommandErrorReason.BuildingNotFound, MapCommandErrorReason.BuildingNotFound)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingNotFoundException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandBuildingNotFoundException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.BuildingNotFound)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingNotFoundException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandBuildingNotFoundException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.BuildingNotFound, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandBuildingNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
