using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Utility class to get closest bucket(i.e. closest color) of the detected color. This is done
    /// using the euclidean distance to compute similarity.
    /// </summary>
    internal class ColorBucketResolver : IColorBucketResolver
    {
        /// <summary>
        /// Buckets.
        /// </summary>
        private IEnumerable<Color> _buckets;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="buckets">The buckets to search.</param>
        public ColorBucketResolver(IEnumerable<Color> buckets)
        {
            // A null bucket list fails here at construction rather than later during a search.
            _buckets = buckets ?? throw new ArgumentNullException(nameof(buckets));
        }

        /// <summary>
        /// Get the closest bucket of the specified color.
        /// </summary>
        /// <param name="color">The color to find a match for.</param>
        /// <returns>The closest matching bucket.</returns>
        public Color GetClosestBucket(System.Drawing.Color color)
        {
            // Starting at Double.MaxValue lets the first bucket always win the first comparison.
            var closestDistance = Double.MaxValue;
            // With no buckets the loop never runs and this default Color, all channels zero, is
            // returned.
            var closestColor = new Color();

            // The sequence is enumerated again on every call, so a lazy sequence is re-evaluated
            // each time.
            foreach (var bucket in _buckets)
            {
                //Compute distance between the bucket and the detected color
                var distance = GetColorDistance(bucket, color);

                //Check if the distance is closer than the current closest color
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestColor = bucket;
                }
            }

            return closestColor;
        }

        /// <summary>
        /// Get the distance between two colors.
        /// </summary>
        /// <param name="a">Color A.</param>
        /// <param name="b">Color B.</param>
        /// <returns>The distance between the two colors.</returns>
        private double GetColorDistance(Color a, System.Drawing.Color b)
        {
            // For more information about the method used in this function, visit following site:
            // https://www.compuphase.com/cmetric.htm for information

            var redMean = (a.R + b.R) / 2;
            // Alpha is ignored; only red, green and blue affect the distance.
            var redDiff = Math.Abs(a.R - b.R);
            var greenDiff = Math.Abs(a.G - b.G);
            var blueDiff = Math.Abs(a.B - b.B);

            // Following formulae are different dependening on whether the redMean (i.e. the average
            // value of red for the two colors) is below a certain treshold or not.
            return redMean < 128
                ? Math.Sqrt(2 * Math.Pow(redDiff, 2) + 4 * Math.Pow(greenDiff, 2) + 3 * Math.Pow(blueDiff, 2))
                : Math.Sqrt(3 * Math.Pow(redDiff, 2) + 4 * Math.Pow(greenDiff, 2) + 2 * Math.Pow(blueDiff, 2))
                ;
        }
    }
}
