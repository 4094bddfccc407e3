namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Error reasons, used when creating new MapCommandExceptions
    /// </summary>
    public static class MapCommandErrorReason
    {
        #region Private members

        /// <summary>
        /// Each value must equal the string given to the matching exception's MapCommandException
        /// attribute. For example, ArgumentIsNull pairs with
        /// [MapCommandException("ArgumentIsNull")].
        /// </summary>
        private static string _unknown = @"Unknown";
        /// <summary>
        /// Reasons travel as plain strings, so renaming one breaks agreement with the other side of
        /// the call. The fields are not readonly, but they are exposed only through getters.
        /// </summary>
        private static string _invalidAuthentication = @"InvalidAuthentication";
        private static string _invalidAuthorization = @"InvalidAuthorization";
        private static string _databaseExtraRows = @"DatabaseExtraRows";
        private static string _itemNotFound = @"ItemNotFound";
        private static string _layerNotFound = @"LayerNotFound";
        private static string _mapNotFound = @"MapNotFound";
        private static string _repositoryNotFound = @"RepositoryNotFound";
        private static string _viewPointNotFound = @"ViewPointNotFound";
        private static string _invalidType = @"InvalidType";
        private static string _sqlDatabase = @"SqlDatabase";
        private static string _argumentIsNull = @"ArgumentIsNull";
        private static string _operationNotSupported = @"OperationNotSupported";
        private static string _sanityCheckFailed = @"SanityCheckFailed";
        private static string _mapAlreadyExists = @"MapAlreadyExists";
        private static string _layerAlreadyExists = @"LayerAlreadyExists";
        private static string _itemAlreadyExists = @"ItemAlreadyExists";
        private static string _repositoryAlreadyExists = @"RepositoryAlreadyExists";
        private static string _viewPointAlreadyExists = @"ViewPointAlreadyExists";
        /// <summary>
        /// The layer-order reasons are separate from OrderDuplicateFound and OrderGapFound further
        /// down, which cover level orders.
        /// </summary>
        private static string _layerOrderDuplicateFound = @"LayerOrderDuplicateFound";
        private static string _layerOrderGapFound = @"LayerOrderGapFound";
        private static string _obsoleteItemType = @"ObsoleteItemType";
        private static string _buildingNotFound = @"BuildingNotFound";
        private static string _buildingAlreadyExists = @"BuildingAlreadyExists";
        private static string _levelAlreadyExists = @"LevelAlreadyExists";
        private static string _nonUniqueBuildingId = @"NonUniqueBuildingId";
        private static string _nonUniqueMapId = @"NonUniqueMapId";
        /// <summary>
        /// Used for level orders. The Layer-prefixed pair above it covers layer ordering.
        /// </summary>
        private static string _orderDuplicateFound = @"OrderDuplicateFound";
        private static string _orderGapFound = @"OrderGapFound";
        private static string _levelNotFound = @"LevelNotFound";

        #endregion

        /// <summary>
        /// The server failed to identify the reason for the error
        /// </summary>
        public static string Unknown { get { return _unknown; } }

        /// <summary>
        /// The server could not authenticate the command.
        /// </summary>
        public static string InvalidAuthentication { get { return _invalidAuthentication; } }

        /// <summary>
        /// The server could not authorize the command for the current user.
        /// </summary>
        public static string InvalidAuthorization { get { return _invalidAuthorization; } }

        /// <summary>
        /// The database operation returned too many rows.
        /// </summary>
        public static string DatabaseExtraRows { get { return _databaseExtraRows; } }

        /// <summary>
        /// A referenced item does not exists.
        /// </summary>
        public static string ItemNotFound { get { return _itemNotFound; } }

        /// <summary>
        /// A referenced layer does not exists.
        /// </summary>
        public static string LayerNotFound { get { return _layerNotFound; } }

        /// <summary>
        /// A referenced map does not exists.
        /// </summary>
        public static string MapNotFound { get { return _mapNotFound; } }

        /// <summary>
        /// The <see cref="Guid"/> representing the repository does not exist on the destination server.
        /// </summary>
        public static string RepositoryNotFound { get { return _repositoryNotFound; } }

        /// <summary>
        /// A referenced view point does not exists.
        /// </summary>
        public static string ViewPointNotFound { get { return _viewPointNotFound; } }

        /// <summary>
        /// An invalid type was specified. These are user defined types that does not exist.
        /// </summary>
        public static string InvalidType { get { return _invalidType; } }
        
        /// <summary>
        /// An Sql exception caused the command to terminate with an error.
        /// </summary>
        public static string SqlDatabase { get { return _sqlDatabase; } }

        /// <summary>
        /// A needed argument is null
        /// </summary>
        public static string ArgumentIsNull { get { return _argumentIsNull; } }

        /// <summary>
        /// Operation is not supported by the receiving server.
        /// </summary>
        public static string OperationNotSupported { get { return _operationNotSupported; } }

        /// <summary>
        /// Server sanity check failed.
        /// </summary>
        public static string SanityCheckFailed { get { return _sanityCheckFailed; } }

        /// <summary>
        /// Trying to add a map that already exists
        /// </summary>
        public static string MapAlreadyExists { get { return _mapAlreadyExists; } }

        /// <summary>
        /// Trying to add a layer that already exists
        /// </summary>
        public static string LayerAlreadyExists { get { return _layerAlreadyExists; } }

        /// <summary>
        /// Trying to add an item that already exists
        /// </summary>
        public static string ItemAlreadyExists { get { return _itemAlreadyExists; } }

        /// <summary>
        /// Trying to add a repository that already exists
        /// </summary>
        public static string RepositoryAlreadyExists { get { return _repositoryAlreadyExists; } }

        /// <summary>
        /// Trying to add a view point that already exists
        /// </summary>
        public static string ViewPointAlreadyExists { get { return _viewPointAlreadyExists; } }

        /// <summary>
        /// Trying to update layer order with duplicae orders
        /// </summary>
        public static string LayerOrderDuplicateFound { get { return _layerOrderDuplicateFound; } }

        /// <summary>
        /// Trying to update order with gaps
        /// </summary>
        public static string LayerOrderGapFound { get { return _layerOrderGapFound; } }

        /// <summary>
        /// The item type is no longer supported.
        /// </summary>
        public static string ObsoleteItemType { get { return _obsoleteItemType; } }

        /// <summary>
        /// A referenced building does not exist.
        /// </summary>
        public static string BuildingNotFound { get { return _buildingNotFound; } }

        /// <summary>
        /// The building exists on the server the request was sent to.
        /// </summary>
        public static string BuildingAlreadyExists { get { return _buildingAlreadyExists; } }

        /// <summary>
        /// The level exists on the server the request was sent to.
        /// </summary>
        public static string LevelAlreadyExists { get { return _levelAlreadyExists; } }

        /// <summary>
        /// A command trying to add a non-unique building Id.
        /// </summary>
        public static string NonUniqueBuildingId { get { return _nonUniqueBuildingId; } }

        /// <summary>
        /// A command trying to add a non-unique map Id.
        /// </summary>
        public static string NonUniqueMapId { get { return _nonUniqueMapId; } }

        /// <summary>
        /// A command is trying to save levels with duplicate orders
        /// </summary>
        public static string OrderDuplicateFound { get { return _orderDuplicateFound; } }

        /// <summary>
        /// A command is trying to save levels with a gap in the orders
        /// </summary>
        public static string OrderGapFound { get { return _orderGapFound; } }

        /// <summary>
        /// A referenced level does not exist.
        /// </summary>
        public static string LevelNotFound { get { return _levelNotFound; } }
    }
}
