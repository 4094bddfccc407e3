using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when trying to add an item to a layer that already contains an item with the same id. 
    /// </summary>
    [MapCommandException("ItemAlreadyExists")]
    [Serializable]
    public class MapCommandItemAlreadyExistsException : MapCommandException
    {
        /// <summary>
        /// The Data key for the item id. It must stay the same in the constructors and in the
        /// ItemId getter.
        /// </summary>
        private const string ITEM_ID_IDENTIFIER = "ItemId";

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        public MapCommandItemAlreadyExistsException()
            : base(MapCommandErrorReason.ItemAlreadyExists, MapCommandErrorReason.ItemAlreadyExists)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        /// <param name="itemId">The id of the item that already exists.</param>
        public MapCommandItemAlreadyExistsException(Guid itemId)
            : this()
        {
            // Chains to the parameterless constructor, so the message and reason are both
            // ItemAlreadyExists text before the id is stored.
            this.AddData(ITEM_ID_IDENTIFIER, itemId.ToString());
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandItemAlreadyExistsException(string errorDescription)
            : base(errorDescription, MapCommandErrorReason.ItemAlreadyExists)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="itemId">The id of the item that already exists.</param>
        public MapCommandItemAlreadyExistsException(string errorDescription, Guid itemId)
            : this(errorDescription)
        {
            // Runs after this(errorDescription), so the reason is already set to ItemAlreadyExists
            // before the id is stored.
            this.AddData(ITEM_ID_IDENTIFIER, itemId.ToString());
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandItemAlreadyExistsException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandErrorReason.ItemAlreadyExists, innerException)
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandItemAlreadyExistsException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="itemId">The id of the item that already exists.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandItemAlreadyExistsException(string errorDescription, Guid itemId, Exception innerException)
            : this(errorDescription, innerException)
        {
            // Stores the id only after the inner-exception constructor has set the reason, so the
            // order of steps is the same as in the other overloads.
            this.AddData(ITEM_ID_IDENTIFIER, itemId.ToString());
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandItemAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The id of the item that already exists.
        /// </summary>
        public Guid ItemId
        {
            get
            {
                string itemIdString;
                Guid itemId;
                // A missing key or text that will not parse yields Guid.Empty, so a stored
                // Guid.Empty is indistinguishable from no id at all.
                if (this.TryGetData(ITEM_ID_IDENTIFIER, out itemIdString) && Guid.TryParse(itemIdString, out itemId))
                {
                    return itemId;
                }
                else
                {
                    return Guid.Empty;
                }
            }
        }
    }
}
