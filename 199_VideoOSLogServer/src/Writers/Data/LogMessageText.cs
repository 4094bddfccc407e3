/*
 * One language's text for a message type definition.
 */
namespace VideoOS.LogServer.Writers.Data
{
    internal struct LogMessageText
    {
        public string LanguageCode { get; set; }

        public string MessageText { get; set; }
    }
}
