/*
 * Splits incoming text on a terminator string, sending each piece before a terminator downstream
 * followed by a line end. A trailing piece that could be the start of a terminator split across
 * two fragments is held back and put in front of the next fragment. With terminator "\r\n", "ab\r"
 * sends "ab" and holds "\r"; a following "\ncd" becomes "\r\ncd", which sends an empty fragment, a
 * line end, then "cd".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

namespace VideoOS.Transact.Server.Sources
{
    /// <summary>
    /// Splits fragments into lines.
    /// </summary>
    class LineTerminatorTransformer : FragmentSourceBase, IFragmentSink
    {
        private static readonly Int32 MaxFragmentSize = (Int32)Math.Pow(2, 14);

        public LineTerminatorTransformer(String lineTerminator)
        {
            if (lineTerminator == null)
            {
                throw new ArgumentNullException("lineTerminator");
            }

            // An empty terminator would make IndexOf return the start index every time, so the
            // search loop would never advance.
            if (String.IsNullOrEmpty(lineTerminator))
            {
                throw new ArgumentException("lineTerminator cannot be empty", "lineTerminator");
            }

            _lineTerminator = lineTerminator;
        }

        /// <param name="timestampUtc">The timestamp of the moment that first non-empty character appeared.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "timestampUtc")]
        public async Task TransformFragment(StringBuilder fragment, DateTime timestampUtc)
        {
            if (!String.IsNullOrEmpty(_bufferedChars))
            {
                // Held-back characters go first so a terminator split across fragments is found
                // whole; this changes the caller's builder in place.
                fragment.Insert(0, _bufferedChars);
                _bufferedChars = String.Empty;
            }

            // Keeps only the newest 16384 characters, counted after the held-back characters were
            // added.
            if (fragment.Length > MaxFragmentSize)
            {
                fragment.Remove(0, fragment.Length - MaxFragmentSize);
            }

            Int32 searchStartIndex = 0;
            String searchString = fragment.ToString();

            Int32 startFoundIndex;
            do
            {
                startFoundIndex = searchString.IndexOf(_lineTerminator, searchStartIndex, StringComparison.Ordinal);

                if (startFoundIndex != -1)
                {
                    StringBuilder fragmentSoFar = new StringBuilder(fragment.ToString(searchStartIndex, startFoundIndex - searchStartIndex));
                    await this.SendFragment(fragmentSoFar, timestampUtc);
                    await this.SendTerminateLine(timestampUtc);

                    searchStartIndex = startFoundIndex + _lineTerminator.Length;
                }
            }
            while (startFoundIndex != -1);

            StringBuilder remainingFragment = new StringBuilder(fragment.ToString(searchStartIndex, fragment.Length - searchStartIndex));
            // Cuts from the remainder the longest tail that is a proper start of the terminator
            // and keeps it for the next fragment or line end.
            _bufferedChars = StringBuilderExtensions.RemovePartialMatch(remainingFragment, _lineTerminator);

            if (remainingFragment.Length > 0)
            {
                await this.SendFragment(remainingFragment, timestampUtc);
            }
        }

        /// <param name="timestampUtc">The timestamp of the moment that final character for this line appeared.</param>
        public async Task TerminateLine(DateTime timestampUtc)
        {
            // At an upstream line end no more input can complete the terminator, so held
            // characters are sent as plain text.
            if (!String.IsNullOrEmpty(_bufferedChars))
            {
                await this.SendFragment(new StringBuilder(_bufferedChars), timestampUtc);
                _bufferedChars = String.Empty;
            }
            await this.SendTerminateLine(timestampUtc);
        }

        private readonly String _lineTerminator;
        private String _bufferedChars = String.Empty;
    }
}
