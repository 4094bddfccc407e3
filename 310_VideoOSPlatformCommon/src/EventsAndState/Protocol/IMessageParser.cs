using Newtonsoft.Json.Linq;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// This interface defines a common behaviours of parsing incoming messages.
    /// </summary>
    public interface IMessageParser
    {
        /// <summary>
        /// This method returns a type of the incoming message.
        /// </summary>
        /// <param name="messageData">A JSON object containing the received message.</param>
        /// <returns>A message type.</returns>
        MessageType GetMessageType(JObject messageData);

        /// <summary>
        /// This method returns an id of the command that the sent response refers to.
        /// It is assumed that this method is called only for responses of specific messages.
        /// </summary>
        /// <param name="responseMessage">A JSON object containing the received message.</param>
        /// <returns>A command id.</returns>
        /// <exception cref="ProtocolException">Thrown if a message cannot be parsed.</exception>
        ulong GetCommandId(JObject responseMessage);

        /// <summary>
        /// This method parses an incoming message into a JSON object.
        /// </summary>
        /// <param name="receivedMessage">A received string that could be interpreted as a JSON object.</param>
        /// <returns>A JSON object.</returns>
        /// <exception cref="ProtocolException">Thrown if a message cannot be parsed.</exception>
        JObject ParseMessage(string receivedMessage);

        /// <summary>
        /// This method checks if the status code of the response message indicates success.
        /// It is assumed that this method is called only for responses of specific messages.
        /// </summary>
        /// <param name="responseMessage">A JSON object containing the received message.</param>
        /// <returns>True if the request was successful, False otherwise.</returns>
        bool IsSuccessStatusCode(JObject responseMessage);
    }
}
