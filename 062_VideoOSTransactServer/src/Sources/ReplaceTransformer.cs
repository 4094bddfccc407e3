/*
 * Replaces every occurrence of a non-empty string in streamed text and passes the result
 * downstream. A match can span two fragments, so the tail that RemovePartialMatch cuts off is held
 * and put in front of the next fragment before replacing. At the end of a line the held characters
 * are sent as they are, with no replacement, followed by the line end.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Sources
{
    internal sealed class ReplaceTransformer : FragmentSourceBase, IFragmentSink
    {
        private readonly string _oldValue;
        private readonly string _newValue;

        private string _bufferedChars = string.Empty;

        public ReplaceTransformer(string oldValue, string newValue)
        {
            if (oldValue == null)
                throw new ArgumentNullException(nameof(oldValue));
            // StringBuilder.Replace rejects an empty oldValue, so it is refused here; an empty
            // newValue is allowed and deletes matches.
            if (String.IsNullOrEmpty(oldValue))
                throw new ArgumentException("oldValue cannot be empty", nameof(oldValue));
            if (newValue == null)
                throw new ArgumentNullException(nameof(newValue));

            _oldValue = oldValue;
            _newValue = newValue;
        }

        public async Task TransformFragment(StringBuilder fragment, DateTime timestampUtc)
        {
            if (!string.IsNullOrEmpty(_bufferedChars))
            {
                fragment.Insert(0, _bufferedChars);
                _bufferedChars = string.Empty;
            }

            fragment.Replace(_oldValue, _newValue);
            _bufferedChars = fragment.RemovePartialMatch(_oldValue);

            // A fragment that became empty, for example one wholly held back, is not forwarded.
            if (fragment.Length > 0)
                await SendFragment(fragment, timestampUtc);
        }

        public async Task TerminateLine(DateTime timestampUtc)
        {
            if (!string.IsNullOrEmpty(_bufferedChars))
            {
                await SendFragment(new StringBuilder(_bufferedChars), timestampUtc);
                _bufferedChars = string.Empty;
            }

            await SendTerminateLine(timestampUtc);
        }
    }
}
