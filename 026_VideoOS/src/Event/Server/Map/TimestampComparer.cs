/*
 * Orders visual element storage objects by comparing their Timestamp values, giving ascending
 * order when used for sorting.
 */
namespace VideoOS.Event.Server.Map
{
    public class TimestampComparer : System.Collections.Generic.IComparer<VideoOS.Event.Server.Map.Data.IVisualElementStorage>
    {
        public int Compare(VideoOS.Event.Server.Map.Data.IVisualElementStorage x, VideoOS.Event.Server.Map.Data.IVisualElementStorage y)
        {
            // Uses Timestamp's own CompareTo, so a null x throws instead of sorting first.
            return x.Timestamp.CompareTo(y.Timestamp);
        }
    }
}
