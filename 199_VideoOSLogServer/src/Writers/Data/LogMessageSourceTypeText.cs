/*
 * One language's display text for a message source type.
 */
namespace VideoOS.LogServer.Writers.Data
{
    internal struct LogMessageSourceTypeText
    {
        public string LanguageCode { get; set; }

        public string Text { get; set; }
    }
}
