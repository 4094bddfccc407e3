/*
 * Compares two sequences as multisets under a given comparer, ignoring order but counting
 * duplicates.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.Utilities
{
	public class EqualityHelper
	{
        public static bool Equals<T>(IEnumerable<T> list1, IEnumerable<T> list2, IEqualityComparer<T> compare)
        {
            var cnts = new Dictionary<T, int>(compare);
            foreach (T s in list1)
            {
                if (cnts.ContainsKey(s))
                {
                    cnts[s]++;
                }
                else
                {
                    cnts.Add(s, 1);
                }
            }
            foreach (T s in list2)
            {
                if (cnts.ContainsKey(s))
                {
                    cnts[s]--;
                }
                else
                {
                    // An item of list2 never seen in list1 ends the check early.
                    return false;
                }
            }
            // Every count must return to zero: [a,a,b] against [a,b,b] leaves a at 1 and b at -1,
            // so the result is false.
            return cnts.Values.All(c => c == 0);
       }
    }
}
