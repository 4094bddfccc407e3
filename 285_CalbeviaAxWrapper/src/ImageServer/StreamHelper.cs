using System;
using System.IO;
using System.Linq;

namespace Calbevia.AxWrapper.ImageServer
{
    public static class StreamHelper
    {
        /// <summary>
        /// Reads into buffer[offset..offset+count) until pattern has been read; bytesRead includes
        /// the pattern bytes.
        /// </summary>
        public static void ReadUntilBytePattern(Stream stream, byte[] buffer, int offset, int count, byte[] pattern, out int bytesRead)
        {
            bytesRead = 0;

            #region Argument checks
            if (stream == null) { throw new ArgumentNullException("stream"); }
            if (!stream.CanRead) { throw new ArgumentException("Can't read from stream.", "stream"); }
            if (pattern == null) { throw new ArgumentNullException("pattern"); }
            var patternSize = pattern.Length;
            if (patternSize < 1) { throw new ArgumentOutOfRangeException("Pattern contains no bytes to match.", "count"); }
            // The buffer has to hold at least one full pattern, or no match could ever be found.
            if (patternSize > count) { throw new ArgumentOutOfRangeException("Pattern is longer than available buffer space.", "count"); }
            #endregion

            // NOTE: Poor man's state machine so that we can easily support partial matches
            // where the control characters are split between multiple buffer reads.
            var matchedBytes = 0;
            var currentOffset = offset;
            var endOffset = offset + count;
            while (currentOffset < endOffset)
            {
                // Read only a chunk at a time until we find a match.
                var readCount = Math.Min(patternSize - matchedBytes, endOffset - currentOffset);
                var readStep = stream.Read(buffer, currentOffset, readCount);

                // Ensure we have something to read from during this step.
                if (readStep <= 0) { throw new EndOfStreamException(); }

                #region Match check
                {
                    // Track how many bytes came back from this read.
                    bytesRead += readStep;

                    // Check to see if any of the new bytes finish off a pattern match
                    // (if so, we've found the separator and can return).
                    var step = currentOffset + readStep;
                    for (var index = currentOffset; index < step; index++)
                    {
                        // Increment the total match count (if we match a complete pattern we'll return).
                        if (buffer[index] == pattern[matchedBytes])
                        {
                            // matchedBytes carries over between reads, so a pattern split across
                            // reads is still found.
                            if (++matchedBytes == patternSize) { return; }
                        }
                        else
                        {
                            // Start matching from the beginning of the pattern, one byte past where the partial match began.
                            index -= matchedBytes;
                            matchedBytes = 0;
                        }
                    }
                }
                #endregion

                // Progress to the next sequential location in memory
                // (in case we're not out of data and continuing the search).
                currentOffset += readStep;
            }

            throw new InvalidDataException("Pattern not found before buffer space was filled.");
        }
    }
}
