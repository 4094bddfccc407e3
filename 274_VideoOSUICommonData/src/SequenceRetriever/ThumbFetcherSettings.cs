/*
 * Holds the thumb cache capacity, 1000 items unless given, fixed at construction.
 */
namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    public class ThumbFetcherSettings
    {
        public ThumbFetcherSettings(int thumbCacheMaxItems = 1000)
        {
            ThumbCacheMaxItems = thumbCacheMaxItems;
        }

        public int ThumbCacheMaxItems { get; }
    }
}
