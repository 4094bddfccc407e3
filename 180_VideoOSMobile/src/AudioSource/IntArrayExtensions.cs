/*
 * Sums two, three or any number of int sample arrays element by element into a result array
 * supplied by the caller. Only the shortest length among the result and the inputs is written, and
 * result entries past that length keep their old values. No clamping is done, so a sum can go
 * beyond the sample range of its inputs.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.AudioSource
{
    /// <summary>
    /// Extension methods to mix two or more int arrays
    /// </summary>
    public static class IntArrayExtensions
    {

        /// <summary>
        /// Example: a result of length 4 with inputs of lengths 3 and 5 gives mixLen 3, so only
        /// result[0..2] are written and result[3] stays untouched.
        /// </summary>
        public static void Mix(this int[] result, int[] first, int[] second)
        {
            var mixLen = Math.Min(result.Length, Math.Min(first.Length, second.Length));

            for (var i = 0; i < mixLen; ++i)
            {
                result[i] = first[i] + second[i];
            }
        }

        public static void Mix(this int[] result, int[] first, int[] second, int[] third)
        {
            var mixLen = Math.Min(result.Length, Math.Min(first.Length, Math.Min(second.Length, third.Length)));

            for (var i = 0; i < mixLen; ++i)
            {
                result[i] = first[i] + second[i] + third[i];
            }
        }

        public static void Mix(this int[] result, IEnumerable<int[]> inputs)
        {
            int minLen = result.Length;

            foreach (var input in inputs)
            {
                minLen = Math.Min(minLen, input.Length);
            }

            // The inputs are copied into a list so the inner loop can index each input by
            // position.
            var inputArray = new List<int[]>(inputs);

            for (var i = 0; i < minLen; ++i)
            {
                // clean the old value
                result[i] = 0;

                for (var j = 0; j < inputArray.Count; ++j)
                {
                    // mix
                    result[i] += inputArray[j][i];
                }
            }
        }
    }
}
