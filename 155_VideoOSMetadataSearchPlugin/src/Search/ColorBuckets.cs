/*
 * Maps any System.Drawing color to the nearest of a fixed list of WPF colors. It scans every
 * candidate, scores each with a weighted RGB distance and keeps the smallest.
 */
using System.Collections.Generic;
using System;
using System.Drawing;

namespace VideoOS.MetadataSearch.Plugin.Search
{
    /// <summary>
    /// Removes nuance. Categorizes color into "bucket" colors, i.e. red, green, blue, etc.
    /// </summary>
    internal class ColorBuckets
    {
        /// <summary>
        /// Order matters on ties: the scan uses strict less-than, so the earlier entry wins.
        /// </summary>
        private readonly IEnumerable<System.Windows.Media.Color> _buckets = new[] { System.Windows.Media.Colors.White, System.Windows.Media.Colors.Beige, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Gray };

        /// <summary>
        /// Finds the closest bucket color to the color specified.
        /// </summary>
        /// <param name="color">The color to match against core "bucket" colors.</param>
        public System.Windows.Media.Color GetClosestBucket(System.Drawing.Color color)
        {
            var min = double.MaxValue;
            // Placeholder only: every distance is finite and below double.MaxValue, so the first
            // bucket always replaces it.
            var closestBucket = new System.Windows.Media.Color();
            foreach (var bucketColor in _buckets)
            {
                var dist = GetColorDistance(bucketColor, color);
                if (dist < min)
                {
                    min = dist;
                    closestBucket = bucketColor;
                }
            }

            return closestBucket;
        }

        private double GetColorDistance(System.Windows.Media.Color a, System.Drawing.Color b)
        {
            var redDiff = Math.Abs((int)a.R - b.R);
            var greenDiff = Math.Abs(a.G - b.G);
            var blueDiff = Math.Abs(a.B - b.B);
            // The weights depend on the red difference. Under 128, red weighs 2 and blue 3;
            // otherwise red weighs 3 and blue 2. Green always weighs 4. For example, pure red
            // (255,0,0) scores 0 against Red, and sqrt(3·255²)≈441.7 against Black.
            if (redDiff < 128)
            {
                return Math.Sqrt(2 * Math.Pow(redDiff, 2) + 4 * Math.Pow(greenDiff, 2) + 3 * Math.Pow(blueDiff, 2));
            }

            return Math.Sqrt(3 * Math.Pow(redDiff, 2) + 4 * Math.Pow(greenDiff, 2) + 2 * Math.Pow(blueDiff, 2));
        }
    }
}
