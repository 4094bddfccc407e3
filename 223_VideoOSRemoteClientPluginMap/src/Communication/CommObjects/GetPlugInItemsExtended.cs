/*
 * Defines the extended plug-in item request, which adds a Kinds Guid array and a Language string,
 * and a comparer for it. The comparer treats two requests as equal when their language and kind
 * sequences match. It never reads RequestID, so requests that differ only in ID compare equal,
 * hash alike and collapse to one key in a hash-based collection that uses this comparer.
 */
using System.Linq;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInItemsExtended : RequestObject
    {
        private System.Guid[] _kinds;
        internal System.Guid[] Kinds
        {
            get { return _kinds; }
            set { _kinds = value; }
        }

        private string _language;
        internal string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        internal GetPlugInItemsExtended(int requestId, System.Guid[] kinds, string language)
        {
            _requestID = requestId;
            _kinds = kinds;
            _language = language;
        }
    }

    internal class GetPlugInItemsExtendedEqualityComparer : System.Collections.Generic.IEqualityComparer<GetPlugInItemsExtended>
    {
        public bool Equals(GetPlugInItemsExtended x, GetPlugInItemsExtended y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
            {
                return true;
            }

            // Both-null was handled above, so a pair with exactly one null exits here through the
            // XOR before x.Language is read. String != compares values, so equal text held in
            // different instances passes.
            if (ReferenceEquals(x, null) ^ ReferenceEquals(y, null) || x.Language != y.Language ||
                ReferenceEquals(x.Kinds, null) ^ ReferenceEquals(y.Kinds, null))
            {
                return false;
            }

            if (ReferenceEquals(x.Kinds, null) && ReferenceEquals(y.Kinds, null))
            {
                return true;
            }

            // SequenceEqual needs equal length and equal Guids in the same order, so kinds {A, B}
            // and {B, A} are unequal.
            if (!x.Kinds.SequenceEqual(y.Kinds))
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(GetPlugInItemsExtended obj)
        {
            // Mixes in Language and each Kinds element in order, matching what Equals compares.
            int result = obj.Language != null ? obj.Language.GetHashCode() : 0;
            if (obj.Kinds != null)
            {
                foreach (System.Guid kind in obj.Kinds)
                {
                    // Order-sensitive fold that matches SequenceEqual. With Language null and
                    // Kinds {A}, the result is 0 * 397 ^ hash(A), which is A's hash. The multiply
                    // wraps on overflow under default unchecked arithmetic.
                    result = (result * 397) ^ kind.GetHashCode();
                }
            }

            return result;
        }
    }
}
