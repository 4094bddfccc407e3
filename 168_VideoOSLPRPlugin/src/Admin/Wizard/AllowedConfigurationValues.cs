/*
 * Defines the fixed sets of values each recognition setting may take, and snaps an arbitrary value
 * to the nearest allowed one. Each list is built once per instance by a static factory in a field
 * initializer and exposed read-only. Five settings have a -1 "disable" sentinel, which sits last
 * in their lists, so callers showing a list also see it. The GetBestPossible methods return the
 * sentinel unchanged when given it. Otherwise they pick the nearest non-sentinel entry, and on a
 * tie the earlier entry wins. Partial recognition avoidance has a list but no snapping method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.LPR.Plugin.Admin.Wizard
{
    internal class AllowedConfigurationValues
    {
        public const float DisableFrameRate = -1.0f;
        public const int DisableTimeLimit = -1;
        public const int DisableMaxPlates = -1;
        public const float DisableMinimumConfidence = -1.0f;
        public const float DisableRejectConfidence = -1.0f;

        /// <summary>
        /// Initializers run per instance, so every instance builds its own identical lists.
        /// </summary>
        private readonly ReadOnlyCollection<float> _allowedFrameRates = CreateAllowedFrameRates();
        private readonly ReadOnlyCollection<int> _allowedTimeLimits = CreateAllowedTimeLimits();
        private readonly ReadOnlyCollection<int> _allowedMaxPlates = CreateAllowedMaxPlates();
        private readonly ReadOnlyCollection<float> _allowedMinimumConfidence = CreateAllowedMinimumConfidence();
        private readonly ReadOnlyCollection<float> _allowedRejectConfidence = CreateAllowedRejectConfidence();
        private readonly ReadOnlyCollection<float> _allowedCharacterHeights = CreateAllowedCharacterHeights();
        private readonly ReadOnlyCollection<float> _allowedPartialRecognitionAvoidance = CreateAllowedPartialRecognitionAvoidance();


        public ReadOnlyCollection<float> AllowedFrameRates { get { return _allowedFrameRates; } }
        public ReadOnlyCollection<int> AllowedTimeLimits { get { return _allowedTimeLimits; } }
        public ReadOnlyCollection<int> AllowedMaxPlates { get { return _allowedMaxPlates; } }
        public ReadOnlyCollection<float> AllowedMinimumConfidence { get { return _allowedMinimumConfidence; } }
        public ReadOnlyCollection<float> AllowedRejectConfidence { get { return _allowedRejectConfidence; } }
        public ReadOnlyCollection<float> AllowedCharacterHeights { get { return _allowedCharacterHeights; } }
        public ReadOnlyCollection<float> AllowedPartialRecognitionAvoidance { get { return _allowedPartialRecognitionAvoidance; } }


        public float GetBestPossibleFrameRateValue(float value)
        {
            // Example: 12 lies 2 from 10 and 3 from 15, so it gives 10. For 12.5, both are 2.5
            // away and the earlier 10 wins.
            return FindClosestElementIn(_allowedFrameRates, value, DisableFrameRate);
        }

        public int GetBestPossibleTimeLimitValue(int value)
        {
            // Example: 1234 gives 1000 (234 away) over 1500 (266 away). Any negative value other
            // than -1 gives 100.
            return FindClosestElementIn(_allowedTimeLimits, value, DisableTimeLimit);
        }

        public int GetBestPossibleMaxPlatesValue(int value)
        {
            return FindClosestElementIn(_allowedMaxPlates, value, DisableMaxPlates);
        }

        public float GetBestPossibleMinConfidenceValue(float value)
        {
            return FindClosestElementIn(_allowedMinimumConfidence, value, DisableMinimumConfidence);
        }

        public float GetBestPossibleRejectConfidenceValue(float value)
        {
            return FindClosestElementIn(_allowedRejectConfidence, value, DisableRejectConfidence);
        }

        public float GetBestPossibleCharacterHeightValue(float value)
        {
            // Character height has no disable value. float.MinValue is passed so that only that
            // exact input is returned as is, and no list entry is filtered out.
            return FindClosestElementIn(_allowedCharacterHeights, value, float.MinValue);
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed character heights.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed character heights.</returns>
        private static ReadOnlyCollection<float> CreateAllowedCharacterHeights()
        {
            // This yields 49 heights in three step sizes. There are 0.01 to 0.10 in steps of 0.005
            // (x from 0 to 18), then 0.11 to 0.30 in steps of 0.01, then 0.32 to 0.50 in steps of
            // 0.02.
            return
                new ReadOnlyCollection<float>(
                    Enumerable.Range(0, 19).Select(x => ((x * 0.5f) + 1) / 100).Concat(
                        Enumerable.Range(1, 20).Select(x => ((x * 1.0f) + 10) / 100)).Concat(
                            Enumerable.Range(1, 10).Select(x => ((x * 2.0f) + 30) / 100)).ToList());
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed reject confidence values.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed reject confidence values.</returns>
        private static ReadOnlyCollection<float> CreateAllowedRejectConfidence()
        {
            // This gives 0.01 to 1.00 in hundredths, then -1 appended as the 101st entry. Unlike
            // minimum confidence, it has 1.00 but not 0.
            return
                new ReadOnlyCollection<float>(
                    Enumerable.Range(1, 100)
                        .Select(val => val / 100f)
                        .Concat(Enumerable.Repeat(0, 1).Select(f => DisableRejectConfidence))
                        .ToList());
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed minimum confidence values.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed minimum confidence values.</returns>
        private static ReadOnlyCollection<float> CreateAllowedMinimumConfidence()
        {
            // This gives 0.00 to 0.99 in hundredths, then -1, so 1.00 is not allowed here.
            return
                new ReadOnlyCollection<float>(
                    Enumerable.Range(0, 100)
                        .Select(val => val / 100f)
                        .Concat(Enumerable.Repeat(0, 1).Select(f => DisableMinimumConfidence))
                        .ToList());
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed partial recognition avoidance levels.
        /// </summary>
        /// <returns>The levels 0 (off, the default) to 5.</returns>
        private static ReadOnlyCollection<float> CreateAllowedPartialRecognitionAvoidance()
        {
            return new ReadOnlyCollection<float>(new[] { 0.0f, 1.0f, 2.0f, 3.0f, 4.0f, 5.0f });
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed max plates values.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed max plates values.</returns>
        private static ReadOnlyCollection<int> CreateAllowedMaxPlates()
        {
            // Sentinel -1 sits after 1 to 5, so a request for 0 snaps to 1.
            return new ReadOnlyCollection<int>(new[] { 1, 2, 3, 4, 5, DisableMaxPlates });
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed time limits.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed time limits.</returns>
        private static ReadOnlyCollection<int> CreateAllowedTimeLimits()
        {
            return new ReadOnlyCollection<int>(new[]
            {
                100, 200, 300, 400, 500, 600, 700, 800, 900, 1000,
                1500, 2000, DisableTimeLimit
            });
        }

        /// <summary>
        /// Creates a ReadOnlyCollection of the allowed frame rates.
        /// </summary>
        /// <returns>A ReadOnlyCollection of the allowed frame rates.</returns>
        private static ReadOnlyCollection<float> CreateAllowedFrameRates()
        {
            return new ReadOnlyCollection<float>(new[]
            {
                1.0f, 2.0f, 3.0f, 4.0f, 5.0f, 6.0f, 7.0f, 8.0f, 9.0f, 10.0f,
                15.0f, 20.0f, 25.0f, 30.0f, 45.0f, 60.0f, DisableFrameRate
            });
        }

        private static int FindClosestElementIn(IEnumerable<int> collection, int targetValue, int disableValue)
        {
            if (targetValue.Equals(disableValue))
            {
                return disableValue;
            }
            // Distances are taken in long, so neither the subtraction nor Math.Abs can overflow,
            // e.g. for int.MinValue. OrderBy is stable, so ties keep list order. First() needs a
            // non-empty list after filtering, which every list here satisfies.
            var res = collection.Where(x => !x.Equals(disableValue)).OrderBy(x => Math.Abs((long)x - (long)targetValue)).First();
            return res;
        }

        private static float FindClosestElementIn(IEnumerable<float> collection, float targetValue, float disableValue)
        {
            if (targetValue.Equals(disableValue))
            {
                return disableValue;
            }
            // Computing in double keeps the distance exact for any float pair. As in the int
            // version, ties resolve to the entry that comes first in the list.
            var res = collection.Where(x => !x.Equals(disableValue)).OrderBy(x => Math.Abs((double)x - (double)targetValue)).First();
            return res;
        }
    }
}
