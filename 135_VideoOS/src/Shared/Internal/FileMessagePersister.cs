/*
 * Keeps a queue of binary-serialized messages in one file, writing each as its serialized bytes
 * followed by a 4-byte length and a 16-byte separator. It reads them back from the end by
 * following the lengths backwards. Every public member takes _fileLock, and CheckFile opens the
 * file lazily through Repair, which truncates anything after the last complete separator or
 * empties a file that has none. GetRecentMessages reads newest first and then truncates the file
 * where reading stopped, so the messages it returns are removed. Close drops the stream, and the
 * next call reopens and repairs the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace VideoOS.Shared.Internal
{
	/// <summary>
	/// A message persister implementing <c>IMessagePersister</c>.
	/// Persists messages serially in a file.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <remarks>
	/// <p>
	/// Persists messages serially in a file. 
	/// Used by the <c>FileMessageQueue</c> to persist messages.
	/// A persistent messages queue that survives application restarts. FIFO.
	/// </p>
	/// <p>The format of the file is described below.
	/// There is a stack of blobs where a blob is a binary serialization of an object with a 4 bytes length and a 16 bytes separator.
	/// The length has to do with fast seeking to the previous blob.
	/// A blob could also be corrupted or contain an object that have been modified.
	/// Regarding finding blobs, we assume that the seperator and blob are everything (reasonably) that is relevant,
	/// when a blob is found we assume juding from the lengths that there is not a corrupted blob before the found blob.
	/// 
	///	Example
	///	[blob of zero length][16 bytes of file separator][blob of zero length][16 separators][blob of zero length][16 separators]
	///	The blob length and separator is virtual in that they are not stored in the files. 
	/// The separators are added by the writer, and interpreted by the reader. The blob length is implicit also.
	///	When either reader or writer is opened it *will* be able to find the last blob in the file. The goal is to be able to handle these 
	///	types of file corruptions:
	///		1. End of file corrupted.
	///		2. Blob corrupted.
	///	so that if many threads write and one of them aborts between two blobs, then we are able to recover.
	///	the requirements are that we make a file access that takes the MAX blob size + corruption case size from
	///the end of file and then read. The MAX sizes are estimations
	/// </p> 
	/// </remarks>	
	public class FileMessagePersister<T> : IMessagePersister<T>
	{
		/// <summary>
		/// A record is laid out as [serialized object][length][separator], and the length counts
		/// only the serialized bytes. For example, a 100-byte object written at offset 0 puts its
		/// length at 100–103 and the separator at 104–119, leaving the file 120 bytes long.
		/// </summary>
		private const int SEPARATORBYTES =  16;
		private const int LENGTHBYTES = 4;

	    private string _fileName;
		private FileStream _file;			
		/// <summary>
		/// This constant 16-byte marker follows every record. Changing it would make Repair find no
		/// separator in files written earlier and empty them.
		/// </summary>
		byte[] _separatorTag = new Guid("E2BF2FFE-E414-43b0-AA6D-6BFEA390A3C3").ToByteArray();
		private object _fileLock = new object ();
		/// <summary>
		/// The single formatter is reused for all reads and writes, always under _fileLock.
		/// </summary>
		BinaryFormatter _formatter = new BinaryFormatter();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName">The file name used to persist messages.</param>
		public FileMessagePersister(string fileName)
		{
			_fileName = fileName;
		}

		#region IMessagePersister members

		/// <summary>
		/// Opens the <see cref="FileStream"/> and tries to repair corrupted files.
		/// </summary>
		public void Open()
		{
			lock (_fileLock)
			{
				Repair();					
			}
		}
        /// <summary>
        /// Closes the <see cref="FileStream"/>.
        /// </summary>
		public void Close()
		{
			lock (_fileLock)
			{
				try
				{
					// Errors on close are ignored. After a normal close the reference is cleared,
					// so the next operation reopens and repairs the file through CheckFile.
					if (_file != null) _file.Close();
					_file = null;
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Persists a collection of Messages.
		/// </summary>
		/// <param name="messages">The messages that will be serialized to the end of the file.</param>			
		public void PersistMessages(params T[] messages)
		{
			lock(_fileLock)
			{
				CheckFile();

				// Find end of file, invariant: after seekEnd (regardless of file corruptions and messages appended by other threads) stream position should be at eof.
				_file.Seek(0, SeekOrigin.End);

				foreach(T serializableObject in messages)
				{
					// Persisting objects does not check that there are no file corruptions
					if (!PersistObject(serializableObject)) // Repair and try again.
					{
						Repair();
						if (!PersistObject(serializableObject))
						{
							// Leaving the loop here means this message and any later ones in the
							// same call are not written.
							break; // If fail again, just discard this message.
						}
					}
				}
			}
		}

		/// <summary>
		/// Retrieves the most recent messages.
		/// </summary>
		/// <param name="maxCount">The maximum number of messages to return.</param>
		/// <returns>An array of Messages.</returns>
		/// <remarks> Assumes FIFO so that messages are read fron last position in file to the first postion and then returned in order.</remarks>
		public T[] GetRecentMessages(int maxCount)
		{
			List<T> retrievedObjects = new List<T>();
			T serializableObject = default(T);

			lock (_fileLock)
			{
				CheckFile();

				try
				{
					// SeekLastObject leaves the position at the start of the newest record. Each
					// ReadObject restores that position, so SeekPreviousObject can step to the
					// start of the record before, and messages come back newest first. A record
					// that fails to deserialize is skipped but still counts against maxCount.
					if (SeekLastObject())
					{
						// Read objects
						for (int i = 0; i < maxCount; ++i)
						{
							if (ReadObject(ref serializableObject))
							{
								retrievedObjects.Add(serializableObject);
							}
							if (i + 1 >= maxCount || !SeekPreviousObject())
							{
								break;
							}
						}
					}
				}
				finally
				{
					// Fix end of file corruption
					// Set the EOF after the last found serializable... when we repaired EOF to last found separator, we might have moved passed a blob that was not ended with a separator
					try
					{
						// After normal reads the position is the start of the oldest record
						// returned, so truncating there removes exactly the records just read and
						// leaves the rest for later calls.
						_file.SetLength(_file.Position);
					}
					catch 
					{}
				}
			}
			return retrievedObjects.ToArray();
		}

		/// <summary>
		/// Check if the message queue contain any messages
		/// </summary>
		public bool HasMessages
		{
			get
			{
				lock (_fileLock)
				{
					// Every public operation leaves the position at end of file, so once the file
					// is open this amounts to the file being non-empty.
					if (_file == null) return false;
					return _file.Position > 0;				
				}
			}
		}

		#endregion
        /// <summary>
        /// Check whether the file can be opened, if not then try to repair it.
        /// </summary>
		void CheckFile()
		{
			if (_file == null)
			{
				Repair();

				if (_file == null)
				{
					// A file that can be neither opened nor recreated surfaces as
					// FileLoadException from every public member except Open, Close and
					// HasMessages.
					throw new FileLoadException();
				}
			}
		}

		/// <summary>
		/// Opens the <see cref="FileStream"/> and tries to repair corrupted files.
		/// </summary>
		private void Repair()
		{
			// Our goals are are to repair a file so that
			// Get last object succeed.
			// Persist a new object succeeds.

			// Two efficiency goals are:
			// Persisting a new object is done at the end of the file
			// Accessing the last object is either immidiatly found since none has been corrupted or o(N) where N is the nomber of bytes in the file.

			try
			{
                // Try open file
			    if (_file == null)
					_file = File.Open(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);

				// An empty file needs no repair; a newly created file also lands here.
				if (_file.Length > 0)
				{
					if (!FindLastSeparator())
					{
						// file corrupted, no available object.
						System.Diagnostics.Trace.WriteLine("FileMessagePersister: Repairing file, no separator found, file is emptied.");
						// No record can be located without any separator, so all bytes are
						// dropped.
						_file.SetLength(0);
					}
					else
					{
						// Fix corrupted end of file iff not EOF, if interrupts are reused (even indirectly via multithreads) the last file might be corrupted. we'll make it our own loss.
						if (_file.Length > _file.Position)
						{
							System.Diagnostics.Trace.WriteLine("FileMessagePersister: Repairing file, truncating to last found separator.");
							// Bytes after the last separator belong to an incomplete write.
							// Cutting them keeps the file ending with a separator.
							_file.SetLength(_file.Position);
						}
					}
				}
			}
			catch
			{
				// Any failure, such as a file that cannot be opened, ends with the file recreated
				// empty by FileMode.Create, and its old records are lost. The directory is created
				// first in case it is missing, and if even that open fails the stream stays null
				// for CheckFile to report.
				try
				{
					if (_file != null)
						_file.Close();
				}
				catch
				{}

				try
				{
					try
					{
						Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
					}
					catch
					{}
					_file = File.Open(_fileName, FileMode.Create, FileAccess.ReadWrite);
				}
				catch
				{
					_file = null;
				}
			}
		}

		/// <summary>
		/// Persist a serializable object to file.
		/// </summary>
		/// <param name="serializableObject">The object to serialize and persist in the file.</param>
		/// <returns>if successful</returns>
		private bool PersistObject(T serializableObject)
		{
			try
			{
				long orgPos = _file.Position;
				// If serialization throws midway, partial bytes remain after the last separator,
				// and the caller's Repair removes them.
				_formatter.Serialize(_file, serializableObject);
				// write length
				byte[] blobLength = BitConverter.GetBytes((int)(_file.Position - orgPos));
				_file.Write(blobLength, 0, LENGTHBYTES);
				// Write separator
				_file.Write(_separatorTag, 0, SEPARATORBYTES);

			    return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Read a serializable object from the current location in file. (Does not move the stream as a result of the read).
		/// </summary>
		/// <param name="serializableObject">The object to read (deserialize) at the current location in the file.</param>
		/// <returns>if succesfull</returns>
		private bool ReadObject(ref T serializableObject)
		{
			long oldPos = 0;
			try
			{
				oldPos = _file.Position;
				serializableObject = (T)_formatter.Deserialize(_file);
				// Restoring the position lets GetRecentMessages call SeekPreviousObject from this
				// record's start next.
				_file.Position = oldPos;
				return true;
			}
			catch
			{
				try
				{
					_file.Position = oldPos;
				}
				catch
				{}
			}
			return false;
		}

		/// <summary>
		/// Seek preceding the last serializable.
		/// </summary>
		/// <remarks>
		/// Finding the last serializable is O(N) in that the only support we have is blob lengths to re-read from the start.
		/// Overall the FIFO queue have O(1) performance for dequeue and enqueue operations.
		/// </remarks>
		/// <returns>if successful</returns>
		private bool SeekPreviousObject()
		{
			long originalPos = 0;
			int blobLength;
			try
			{
				originalPos = _file.Position;					
				// Fewer than 20 bytes before the position means no earlier record exists, as at
				// the start of the file.
				if (originalPos < LENGTHBYTES + SEPARATORBYTES)
				{
					return false;
				}
				
				// In the 120-byte example, starting at 120 this steps back to 100, and ReadLength
				// returns 100 and leaves the position at 104. The check 120 >= 100 + 20 holds, and
				// seeking back 104 lands at 0, which equals 120 − 100 − 4 − 16, so the record
				// start is confirmed.
				_file.Seek(-LENGTHBYTES-SEPARATORBYTES, SeekOrigin.Current);
				bool success = ReadLength(out blobLength);
				if (success 
					&& originalPos >= blobLength + LENGTHBYTES + SEPARATORBYTES 
					&& _file.Seek(-blobLength - LENGTHBYTES, SeekOrigin.Current) == originalPos - blobLength - LENGTHBYTES - SEPARATORBYTES)					
					return true;
			}
			catch
			{
				try
				{
					_file.Position = originalPos;
				}
				catch
				{}
			}
			return false;
		}

		/// <summary>
		/// Find last serializable in file.
		/// </summary>
		/// <returns>if succesfull</returns>
		private bool SeekLastObject()
		{
			try
			{
				// FindLastSeparator leaves the position just past the last separator, which is
				// where SeekPreviousObject expects to start.
				if (FindLastSeparator())
					return SeekPreviousObject();
			}
			catch
			{
				_file.Position = 0;
			}
			return false;
		}

		/// <summary>
		/// Read blob length at the current file postion.
		/// </summary>
		/// <param name="blobLength">The blob length read in bytes.</param>
		/// <returns>if successful</returns>
		private bool ReadLength(out int blobLength)
		{
			blobLength = 0;
			byte[] lengthBuffer = new byte[LENGTHBYTES];
			// Fewer than four bytes means the end of file was reached; blobLength stays 0 and
			// false is returned.
			if (_file.Read(lengthBuffer, 0, LENGTHBYTES) == LENGTHBYTES)
			{
				blobLength = BitConverter.ToInt32(lengthBuffer, 0);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks to see if the last seperator is in the correct position or else find a new one.
		/// </summary>
		/// <returns>if succesfull</returns>
		private bool FindLastSeparator()
		{
			// The quick check succeeds when the file already ends with a separator. Otherwise the
			// whole file may be scanned backwards from its last byte.
			if (CheckSeparator())
			{
				return true;
			}

			_file.Seek(-1, SeekOrigin.End);
			return FindSeparatorBackwards();
		}

		/// <summary>
		/// Find seperator backwards from the current postion in file.
		/// </summary>
		/// <returns>if succesfull</returns>
		/// <remarks>
		/// This operation will stop at last seperator when the reader and writer cannot agree that a seperator have been read using probabilities alone.
		/// </remarks>
		private bool FindSeparatorBackwards()
		{
			int count = 0;
			while (count < SEPARATORBYTES)
			{
				// Walks backwards one byte at a time: ReadByte moves forward one, and the −2 seek
				// below moves to the byte before. count holds how many separator bytes have
				// matched, compared from the separator's last byte towards its first.
				byte currentByte = (byte) _file.ReadByte();
				if (currentByte == _separatorTag[SEPARATORBYTES - count - 1])
				{
					count++;
				}
				else if (currentByte == _separatorTag[SEPARATORBYTES-1])
				{
					// A mismatching byte that equals the separator's last byte can begin a new
					// match, so count restarts at 1 instead of 0.
					count = 1;
				}
				else 
				{
					count = 0;
				}
				if (count == SEPARATORBYTES)
				{
					// After the separator's first byte is read the position is one past it, so
					// moving forward 15 lands just past its last byte.
					_file.Seek(SEPARATORBYTES-1, SeekOrigin.Current); // jump to last position of the separator.
					break;
				}
				else
				{
					// Near the start of the file the scan stops at offset 0, and unless all 16
					// bytes matched, false is returned.
					if (_file.Position < 2)
					{
						_file.Seek(0, SeekOrigin.Begin);
						break;
					}
					else
					{
						_file.Seek(-2, SeekOrigin.Current);
					}
				}
			}
			if (count == SEPARATORBYTES)
				return true;
			return false;
		}

		/// <summary>
		/// Checks to see if the last seperator is in the correct position.
		/// </summary>
		/// <returns>if succesfull</returns>
		private bool CheckSeparator()
		{
			// A file of 16 bytes or fewer never passes this check and falls back to the backward
			// scan. On a match the position is left at end of file.
			if (_file.Length > SEPARATORBYTES)
			{					
				_file.Seek(-SEPARATORBYTES, SeekOrigin.End);
				byte[] lastSeparator = new byte[SEPARATORBYTES];
				if (_file.Read(lastSeparator, 0, SEPARATORBYTES) == SEPARATORBYTES)
				{
					for (int i = 0; i < SEPARATORBYTES; i++)
					{
						if (lastSeparator[i] != _separatorTag[i])
						{
							return false;							
						}
					}
					return true;
				}
			}
			return false;
		}
	}
}
