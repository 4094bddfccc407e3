using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{    /// <summary>
    /// Thrown when trying to add a building that already exists. 
    /// </summary>
    [MapCommandException("BuildingAlreadyExists")]
    [Serializable]
    public class MapCommandBuildingAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// The Data key under which the id is stored. The BuildingId getter reads the same key, so
        /// both places must keep the same text.
        /// </summary>
        private const string BUILDING_ID_IDENTIFIER = "BuildingId";

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        public MapCommandBuildingAlreadyExistsException()
            : base(MapCommandErrorReason.BuildingAlreadyExists, MapCommandErrorReason.BuildingAlreadyExists)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        /// <param name="buildingId">The id of the building that already exists.</param>
        public MapCommandBuildingAlreadyExistsException(Guid buildingId)
            : this()
        {
            // The id is stored as a string in Exception.Data, so it survives serialization along
            // with the base Data dictionary.
            this.AddData(BUILDING_ID_IDENTIFIER, buildingId.ToString());
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandBuildingAlreadyExistsException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.BuildingAlreadyExists)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="buildingId">The id of the building that already exists.</param>
        public MapCommandBuildingAlreadyExistsException(string errorDescription, Guid buildingId)
            : this(errorDescription)
        {
            // Runs after this(errorDescription), so the reason is already set to
            // BuildingAlreadyExists before the id is added.
            this.AddData(BUILDING_ID_IDENTIFIER, buildingId.ToString());
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandBuildingAlreadyExistsException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.BuildingAlreadyExists, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandBuildingAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="buildingId">The id of the building that already exists.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandBuildingAlreadyExistsException(string errorDescription, Guid buildingId, Exception innerException)
            : this(errorDescription, innerException)
        {
            // Chains through the inner-exception constructor, then adds the id. Passing Guid.Empty
            // stores that value, which reads back the same as an absent id.
            this.AddData(BUILDING_ID_IDENTIFIER, buildingId.ToString());
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandBuildingAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The id of the building that already exists.
        /// </summary>
        public Guid BuildingId
        {
            get
            {
                string buildingIdString;
                Guid buildingId;
                // Returns Guid.Empty when the key is missing or the stored text does not parse as
                // a Guid, so callers cannot tell an absent id from an empty one.
                if (this.TryGetData(BUILDING_ID_IDENTIFIER, out buildingIdString) && Guid.TryParse(buildingIdString, out buildingId))
                {
                    return buildingId;
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }
    }
}
