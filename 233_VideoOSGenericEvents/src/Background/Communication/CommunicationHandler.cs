/*
 * Splits byte streams from several clients into separator-terminated frames. AddClientData appends
 * each chunk to a per-client byte queue keyed by client Id, scans the unframed tail for separators
 * and records each frame length in one shared processing queue. GetEnumerable later drains that
 * queue in order, removing each frame's bytes from the matching byte queue. The two must stay in
 * step, because a recorded length assumes that earlier frames for that client were removed first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Generic.Events.Background.Communication
{
  internal class CommunicationHandler
  {
    /// <summary>
    /// Gets a value indicating whether there is any data.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has data; otherwise, <c>false</c>.
    /// </value>
    public bool HasData => !_processingQueue.IsEmpty;

    /// <summary>
    /// Gets the enumerable.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public IEnumerable<(ClientDetails clientDetails, byte[] buffer)> GetEnumerable()
    {
      // Being an iterator, this runs only while the caller enumerates, and frames queued during
      // enumeration are yielded too.
      while (!_processingQueue.IsEmpty)
      {
        if (_processingQueue.TryDequeue(out var valueTuple))
        {
          if (!_clients.TryGetValue(valueTuple.key, out var dataSource))
          {
            throw new Exception(FormattableString.Invariant($"Cound not find client details by key [{valueTuple.key}]."));
          }

          // With a separator set, the count is the frame length plus the separator length, so the
          // returned bytes end with the separator.
          byte[] buffer = DequeueDataFromBuffer(valueTuple.key, valueTuple.index + dataSource.DataSource.Separator?.Length ?? 0);

          yield return (dataSource, buffer);
        }
        else
        {
          throw new Exception(FormattableString.Invariant($"Cound not dequeue from processing queue."));
        }
      }
    }

    /// <summary>
    /// Adds the data from client to appropriate queue (key), returns true if separator was found.
    /// </summary>
    /// <param name="clientDetails">The client details.</param>
    /// <param name="buffer">The buffer.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentException"></exception>
    public bool AddClientData(ClientDetails clientDetails, byte[] buffer)
    {
      string key = clientDetails.Id.ToString();
      // adding or updating client ensures platform restart does not impact operation
      if (!AddOrUpdateClientDetails(key, clientDetails))
      {
        throw new ArgumentException(FormattableString.Invariant($"Unable to add or update details for client [{key}]."));
      }

      var data = AddBufferData(key, buffer);
      var separatorLength = clientDetails.DataSource.Separator?.Length ?? 0;
      // Counts the bytes already framed but not yet drained, since each queued entry covers its
      // length plus one separator. For example, entries 3 and 2 with a 2-byte separator give 9.
      var pending = _processingQueue.Where(e => e.key == key).Sum(e => e.index + separatorLength);
      // An existing queue is snapshotted whole, and a new client's queue holds just this buffer;
      // skipping the pending bytes leaves only unframed data to scan.
      var remaining = (data?.ToArray() ?? buffer).Skip(pending).ToArray();
      var found = false;
      int separatorIndex;

      while ((separatorIndex = remaining.IndexOfSeparator(clientDetails.DataSource.Separator, true)) != -1) 
      {
        Trace.WriteLine(FormattableString.Invariant($"Found separator bytes in buffer."));
        
        // The index is relative to the current remaining slice, so it equals the frame length. For
        // example, 10 bytes with 2-byte separators starting at 3 and 7 enqueue 3, then 2, leaving
        // 1 byte for later calls.
        _processingQueue.Enqueue((key, separatorIndex));
        found = true;

        var consumed = separatorIndex + separatorLength;
        // If nothing would be skipped, remaining stays the same and the search would return the
        // same index forever.
        if (consumed <= 0)
        {
          break;
        }

        remaining = remaining.Skip(consumed).ToArray();
      }

      return found;
    }

    /// <summary>
    /// Dequeues data from buffer to specific index.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="index">The index to which to dequeue.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentException">
    /// </exception>
    private byte[] DequeueDataFromBuffer(string header, int index)
    {
      if (_data.TryGetValue(header, out ConcurrentQueue<byte> dataQueue)) 
      {
        var item = 0;
        // An index of 0 yields an empty array; bytes dequeued before a throw are not put back.
        byte[] dequeuedData = new byte[index];

        while (item < index)
        {
          if (dataQueue.TryDequeue(out var dequeueItem))
          {
            dequeuedData[item] = dequeueItem;
            item += 1;
          }
          else
          {
            throw new ArgumentException(FormattableString.Invariant($"Unable to dequeue bytes from dataQueue [{header}]."));
          }
        }

        return dequeuedData;
      }
      else
      {
        throw new ArgumentException(FormattableString.Invariant($"Unable to find buffer [{header}]."));
      }
    }

    /// <summary>
    /// Adds data to internal buffer with specified key.
    /// </summary>
    /// <param name="key">The key, usually header.</param>
    /// <param name="buffer">The buffer.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentException"></exception>
    private ConcurrentQueue<byte> AddBufferData(string key, byte[] buffer)
    {
      if (_data.TryGetValue(key, out var dataQueue))
      {
        for (int j = 0; j < buffer.Length; j++)
        {
          dataQueue.Enqueue(buffer[j]);
        }

        return dataQueue;
      }
      else
      {
        // A new client's queue is seeded with the buffer, and returning null tells AddClientData
        // to scan buffer directly.
        _data.TryAdd(key, new ConcurrentQueue<byte>(buffer));

        return null;
      }
    }

    /// <summary>
    /// Adds or updates client details to internal storage with specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="newClient">The new client.</param>
    /// <returns></returns>
    private bool AddOrUpdateClientDetails(string key, ClientDetails newClient)
    {
      if (_clients.TryGetValue(key, out var client))
      {
        // The update compares against the value just read, so a concurrent change in between makes
        // this return false and AddClientData throw.
        return _clients.TryUpdate(key, newClient, client);
      }
      else
      {
        return _clients.TryAdd(key, newClient);
      }
    }

    private ConcurrentDictionary<string, ClientDetails> _clients = new ConcurrentDictionary<string, ClientDetails>();
    private ConcurrentDictionary<string, ConcurrentQueue<byte>> _data = new ConcurrentDictionary<string, ConcurrentQueue<byte>>();
    /// <summary>
    /// Holds one entry per found frame, in discovery order across all clients; HasData and
    /// GetEnumerable read it.
    /// </summary>
    private ConcurrentQueue<(string key, int index)> _processingQueue = new ConcurrentQueue<(string key, int index)>();
  }
}
