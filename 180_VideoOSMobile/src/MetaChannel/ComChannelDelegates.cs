using System;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.MetaChannel
{
    /// <summary>
    /// Groups common delegate definitions used within this component. 
    /// </summary>
    public class ComChannelDelegates
    {
        /// <summary>
        /// Get the encryption for the channel communication. 
        /// </summary>
        /// <param name="channelId">the channel id</param>
        /// <returns>DHEncryption or null</returns>
        public delegate Tuple<DHEncryption, bool> GetChannelEncryption(string channelId);

        /// <summary>
        /// Use CommunicationEntryInput for the input entries only.
        /// </summary>
        public delegate void OnCommunicationEntry(CommunicationEntry tEntry, string tChannelID, IInputResponse iResponse);

        /// <summary>
        /// Process CommunicationEntry entry.
        /// </summary>
        /// <seealso cref="CommunicationEntry"/>
        /// <param name="tEntry">Instance of the CommunicationEntry</param>
        /// <param name="isFinal">Is final Entry</param>
        public delegate void OnEntryResponse(CommunicationEntry tEntry, bool isFinal);

        /// <summary>
        /// Use CommunicationEntryInput for the input entries only. This method is used for handling input channels
        /// </summary>
        public delegate void OnCommunicationEntryInput(CommunicationEntry tEntry, string tChannelID, IInputChannelResponse iInputChannelResponse);
    }
}
