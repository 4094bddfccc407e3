using System.Collections.Generic;
using System.Linq;
// @tag Atomic action;Collect different arrays, that has the same structure;aggregator;
namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    public class ConsecutiveElementAggregator
    {
        /// <summary>
        /// Method interleaves the elements of <paramref name="collections" /> into one <see cref="System.Collections.Generic.List{T}" />:
        /// first the first element of every container, then the second ones and so on. Containers that are exhausted are skipped.
        /// </summary>
        /// <typeparam name="T">Type of the object in container</typeparam>
        /// <param name="collections">list of containers</param>
        public static IEnumerable<T> Aggregate<T>(IEnumerable<IEnumerable<T>> collections)
        {
            List<T> result = new List<T>();
            int max = 0;
            List<List<T>> inputCollections = new List<List<T>>();
            // Each source is copied once, so single-pass enumerables are read only one time.
            foreach (IEnumerable<T> collection in collections)
            {
                List<T> arr = new List<T>(collection);
                inputCollections.Add(arr);
                max = System.Math.Max(max, arr.Count());
            }

            // Example: [a,b,c] and [1] give a,1,b,c.
            for (int i = 0; i < max; i++)
            {
                foreach (List<T> inputCollection in inputCollections)
                {
                    if (i < inputCollection.Count)
                    {
                        result.Add(inputCollection[i]);
                    }
                }
            }

            return result;
        }
    }
}
