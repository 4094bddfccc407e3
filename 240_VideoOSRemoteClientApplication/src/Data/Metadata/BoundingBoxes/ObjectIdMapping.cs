/*
 * Hands out small positive overlay ids and takes them back for reuse. Every check and change
 * happens under one lock, so concurrent callers never receive the same id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    internal class ObjectIdMapping
    {
        private List<short> _numbersInUse = new List<short>();
        private object _lockObject = new object();

        public short GetNextOverlayId()
        {
            lock (_lockObject)
            {
                // The linear scan returns the lowest free id from 1 to 32766, so a freed id is
                // handed out again first.
                for (short i = 1; i < short.MaxValue; i++)
                {
                    if (!_numbersInUse.Contains(i))
                    {
                        _numbersInUse.Add(i);
                        return i;
                    }
                }
            }

            // Reached only when every id in the range is taken.
            return -1;
        }

        public void RemoveId(short id)
        {
            lock (_lockObject)
            {
                // Removing an id that was never issued has no effect.
                _numbersInUse.Remove(id);
            }
        }
    }
}
