/*
 * Holds the string identifiers that label the plugin's communication messages. Each request
 * message and its matching reply presumably share one identifier. Receivers compare the strings
 * exactly, so a changed value no longer matches the other side.
 */
namespace VideoOS.LPR.Plugin.Client.Communication
{
    internal static class MessageIds
    {
        internal static string GetSitesMessageId = "VideoOS.LPRPlugin.Communication.GetSitesMessageId";
        internal static string MessageCommunicationInitialized = "VideoOS.LPRPlugin.Communication.MessageCommunicationInitialized";
        internal static string GetAllSitesMessageId = "VideoOS.LPRPlugin.Communication.GetAllSitesMessageId";
        internal static string GetVideoSourcesMessageId = "VideoOS.LPRPlugin.Communication.GetVideoSourcesMessageId";
        internal static string AddToListMessageId = "VideoOS.LPRPlugin.Communication.AddToListMessageId";
        internal static string RemoveFromListMessageId = "VideoOS.LPRPlugin.Communication.RemoveFromListMessageId";
        internal static string SetSearchFilterMessageId = "VideoOS.LPRPlugin.Communication.SetSearchFilterMessageId";
        /// <summary>
        /// Unlike the other entries, this value ends in Request, and anything that matches on it
        /// must use the same text.
        /// </summary>
        internal static string GetLicensePlateListPropertiesMessageId = "VideoOS.LPRPlugin.Communication.GetLicensePlateListPropertiesMessageIdRequest";
    }
}
