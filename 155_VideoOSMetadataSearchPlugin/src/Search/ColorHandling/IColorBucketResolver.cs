/*
 * Converts a System.Drawing color into a System.Windows.Media color bucket.
 */
using System.Drawing;
using System.Windows.Media;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    interface IColorBucketResolver
    {
        System.Windows.Media.Color GetClosestBucket(System.Drawing.Color color);
    }
}
