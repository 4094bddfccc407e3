/*
 * Holds the item type, folder type and property name strings for LPR match-list items;
 * RegistrationNumbers and RegistrationNumber are distinct names.
 */
namespace VideoOS.Management.Server.ConfigurationApi.LprMatchList
{
    internal static class Constants
    {
        public const string ItemType = "LprMatchList";
        public const string FolderType = "LprMatchListFolder";
        public const string PropertyNameCustomFields = "CustomFields";
        public const string PropertyNameRegistrationNumbers = "RegistrationNumbers";
        public const string PropertyNameRegistrationNumber = "RegistrationNumber";
        public const string PropertyNameTriggerEventList = "TriggerEventList";
    }
}
