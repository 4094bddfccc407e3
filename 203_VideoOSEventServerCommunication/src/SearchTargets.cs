/*
 * Holds string constants that name search targets for three kinds of search: license plate (Lpr),
 * generic and access control. Each Lpr constant has a Generic counterpart with the same suffix but
 * often a different value, and the access control targets mostly come in Id and Name pairs.
 */
namespace VideoOS.EventServer.Communication
{
    public static class SearchTargets
    {
        /// <summary>
        /// Because these are const, their values are compiled into every assembly that uses them,
        /// so changing one requires rebuilding those assemblies.
        /// </summary>
        public const string LprSearchTargetGlobal = "Global";
        public const string LprSearchTargetSource = "Source";
        public const string LprSearchTargetTime = "Time";
        public const string LprSearchTargetType = "Type";
        public const string LprSearchTargetCountry = "Country";
        public const string LprSearchTargetList = "List";
        public const string LprSearchTargetNumber = "Number";

        /// <summary>
        /// In the generic set, Global and Number share the value "ObjectValue", so comparing values
        /// cannot tell those two targets apart.
        /// </summary>
        public const string GenericSearchTargetGlobal = "ObjectValue";
        public const string GenericSearchTargetSource= "SourceName";
        public const string GenericSearchTargetTime = "Timestamp";
        public const string GenericSearchTargetType = "Type";
        public const string GenericSearchTargetCountry = "CustomTag";
        public const string GenericSearchTargetList = "Message";
        public const string GenericSearchTargetNumber = "ObjectValue";

        public const string AccessControlSearchTargetSystemId = "SystemId";
        public const string AccessControlSearchTargetSystemName = "SystemName";
        public const string AccessControlSearchTargetTime = "Time";
        public const string AccessControlSearchTargetSourceId = "SourceId";
        public const string AccessControlSearchTargetSourceName = "SourceName";
        public const string AccessControlSearchTargetEventTypeId = "EventTypeId";
        public const string AccessControlSearchTargetEventTypeName = "EventTypeName";
        public const string AccessControlSearchTargetCardholderId = "CardholderId";
        public const string AccessControlSearchTargetCardholderName = "CardholderName";
    }
}
