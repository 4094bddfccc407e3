/*
 * Hands out a StreamWithStorage by transfer id, and ReturnStream takes it back under the same id.
 */
using System;

namespace VideoOS.Server
{
    interface IServerStorageManager
    {
        StreamWithStorage GetStreamWithId(Guid transferId);
        void ReturnStream(Guid transferId);
    }
}
