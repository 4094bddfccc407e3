/*
 * Thread-safe holder of the highest message sequence number processed so far. A reader/writer lock
 * lets reads overlap, while resets and updates run exclusively.
 */
using System;
using System.Threading;

namespace VideoOS.Platform.Common.MessageClient
{
  internal class LastProcessedMessageSequence : ILastProcessedMessageSequence
  {
    /// <summary>
    /// -1 means nothing has been processed yet; Initialize restores it.
    /// </summary>
    private int _lastProcessedMessageSequence = -1;
    private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
    
    public void Initialize()
    {
      _lock.EnterWriteLock();
      try
      {
      _lastProcessedMessageSequence = -1;
      }
      finally
      {
        _lock.ExitWriteLock();
      }
    }

    public int GetLastProcessedMessageSequence()
    {
      _lock.EnterReadLock();
      try
      {
      return _lastProcessedMessageSequence;
      }
      finally
      {
        _lock.ExitReadLock();
      }
    }

    public void UpdateLastProcessedMessageSequence(int newSequence)
    {
      _lock.EnterWriteLock();
      try
      {
      // Max keeps the value from moving backwards: at 5, an update with 3 leaves 5, and an update
      // with 7 sets 7.
      _lastProcessedMessageSequence = Math.Max(_lastProcessedMessageSequence, newSequence);
      }
      finally
      {
        _lock.ExitWriteLock();
      }
    }

    public void Dispose()
    {
      _lock?.Dispose();
    }
  }
}
