/*
 * One language's display text for a message category.
 */
namespace VideoOS.LogServer.Writers.Data
{
    internal struct LogMessageCategoryText
    {
        public string LanguageCode { get; set; }

        public string Text { get; set; }
    }
}
