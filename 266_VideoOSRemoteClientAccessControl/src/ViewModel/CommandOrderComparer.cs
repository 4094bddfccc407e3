using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
    /// <summary>
    /// Compare used for AccessRequest commands sorting. Commands granting access are ordered above all other commands.
    /// </summary>
    public class CommandOrderComparer : IComparer<AccessControlCommandType>
    {
        /// <summary>
        /// The result is false &lt; true on "has grant access", and a null counts as lower than a
        /// grant-access command. Callers sort in descending order so grant access comes first. For
        /// two nulls, or a null and a non-grant command, it returns 0.
        /// </summary>
        public int Compare(AccessControlCommandType x, AccessControlCommandType y)
        {
            if ((x != null) && (y != null))
            {
                return x.Categories.Contains(CategoryHandler.CategoryCommandTypeGrantAccess).CompareTo(y.Categories.Contains(CategoryHandler.CategoryCommandTypeGrantAccess));
            }
            else if ((x != null) && x.Categories.Contains(CategoryHandler.CategoryCommandTypeGrantAccess))
            {
                return 1; // x is greater than y
            }
            else if ((y != null) && y.Categories.Contains(CategoryHandler.CategoryCommandTypeGrantAccess))
            {
                return -1; // x is less than y
            }

            return 0; // equal
        }
    }
}
