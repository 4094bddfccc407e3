/*
 * Walks a string one character at a time for the filter parser. HasMore turns false at the end,
 * and Current then reads a space.
 */
using System;

namespace VideoOS.EventServer.Common.RestApi.Helpers {
    sealed class EvsCharEnumerator {
        System.CharEnumerator charEnumerator;

        internal bool HasMore { get; set; }
        internal EvsCharEnumerator(string inputString) {
            HasMore = !string.IsNullOrEmpty(inputString);
            if (HasMore) {
                charEnumerator = inputString.GetEnumerator();
                HasMore = charEnumerator.MoveNext();
            }
        }

        internal char Current {
            // The space past the end lets the whitespace and digit loops stop without extra end
            // checks.
            get { return HasMore ? charEnumerator.Current : ' '; }
        }

        internal bool MoveNext() {
            if (HasMore) {
                HasMore = charEnumerator.MoveNext();
            }
            return HasMore;
        }
    }
}
