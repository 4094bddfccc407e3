/*
 * Keeps a queue of serializable messages in one file. Each message is stored as a record of
 * BinaryFormatter bytes, then a four-byte length, then a 16-byte separator tag. PersistMessages
 * appends records at the end. GetRecentMessages walks back from the last tag, reading newest
 * first, then cuts the file at the oldest record it reached, so reading also removes. Repair trims
 * the file to its last complete tag, or recreates it empty when that fails. Every file step runs
 * under _fileLock, and the stream position carries the queue state between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Stores something on disk.
    /// </summary>
    public class FileMessagePersister<T> : IMessagePersister<T>
    {
        private string _fileName;
        /// <summary>
        /// Null until Repair opens it, and again after Close or a failed Repair; CheckFile reopens
        /// it on demand, so the persist and read calls also work without Open.
        /// </summary>
        private FileStream _file;
        /// <summary>
        /// Written after every record and looked for when scanning backwards; both readers compare
        /// it byte by byte over SEPARATORBYTES entries, so it must stay exactly 16 bytes.
        /// </summary>
        private byte[] _separatorTag = new Guid("E2BF2FFE-E414-43b0-AA6D-6BFEA390A3C3").ToByteArray();

        private object _fileLock = new object();

        public FileMessagePersister(string fileName)
        {
            _fileName = fileName;
        }


        public void Open()
        {
            lock (_fileLock)
            {
                Repair();
            }
        }

        /// <summary>
        /// Errors other than OutOfMemoryException are swallowed; on success the field is nulled, so
        /// the next persist or read reopens the file through CheckFile.
        /// </summary>
        public void Close()
        {
            lock (_fileLock)
            {
                try
                {
                    if (_file != null)
                        _file.Close();
                    _file = null;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                { }
            }
        }

        private System.Runtime.Serialization.Formatters.Binary.BinaryFormatter _formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
       
        public void PersistMessages(T[] messages)
        {
            if (messages == null)
                throw new ArgumentNullException("messages");

            lock (_fileLock)
            {
                CheckFile();

                _file.Seek(0, System.IO.SeekOrigin.End);
                foreach (T serializableMessage in messages)
                {
                    if (!PersistObject(serializableMessage))
                    {
                        // Repair cuts off any partial bytes the failed write left after the last
                        // tag and leaves the position there; if it had to recreate the file,
                        // earlier records are lost.
                        Repair();
                        //Try file operation again
                        if (!PersistObject(serializableMessage))
                        {
                            // A second failure abandons this message and any after it in the
                            // array, without reporting an error.
                            return;
                        }
                    }
                }
            }
        }


        public T[] GetRecentMessages(int maxCount)
        {
            List<T> messages = new List<T>();
            T retrieved = default(T);

            lock (_fileLock)
            {
                CheckFile();

                try
                {
                    // Places the position at the start of the newest record; when none is found
                    // nothing is read.
                    if (SeekLastObject())
                    {
                        for (int i = 0; i < maxCount; ++i)
                        {
                            // ReadObject puts the position back at the record start, so the
                            // backward step measures from there; a record that does not
                            // deserialize is not added but is still stepped over.
                            bool hadData = ReadObject(ref retrieved);
                            if (hadData)
                            {
                                messages.Add(retrieved);
                            }
                            // Example: with records A, B, C and maxCount 2, it reads C, steps back
                            // to B, reads B, then stops with the position at the start of B.
                            if (i + 1 >= maxCount || !SeekPreviousObject())
                                break;
                        }
                    }
                }
                finally
                {
                    try
                    {
                        // Truncating at the current position removes every record just walked
                        // over, which dequeues them; in the example above the file keeps only A
                        // and the call returns C then B.
                        _file.SetLength(_file.Position);
                    }
                    catch
                    { }
                }
            }
            return messages.ToArray();
        }

        /// <summary>
        /// Indicates state of queue.
        /// </summary>
        public bool HasMessages
        {
            get
            {
                lock (_fileLock)
                {
                    if (_file == null)
                        return false;
                    // Relies on the position sitting at the file end, where appends, Repair and
                    // the truncation in GetRecentMessages leave it; zero then means an empty
                    // queue.
                    return (_file.Position > 0);
                }
            }
        }

        private void CheckFile()
        {
            if (_file == null)
            {
                Repair();
                if (_file == null)
                    throw new FileLoadException();
            }
        }


        private const int SEPARATORBYTES = 16; //Length of guid 
        private const int LENGTHBYTES = 4; //Length of integer
        /// <summary>
        /// With the file open and non-empty, the position moves to just after the last complete tag
        /// and later bytes are cut off; with no tag at all the whole file is emptied. Any exception
        /// closes the stream, creates the folder and recreates the file empty, or leaves _file null
        /// if that also fails.
        /// </summary>
        private void Repair()
        {
            try
            {
                if (_file == null)
                {
                    _file = System.IO.File.Open(_fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                }
                if (_file.Length > 0)
                {
                    //Seek to end of last complete transaction
                    if (FindLastSeparator())
                    {
                        //Truncate file (it may have some bytes afterwards)
                        if (_file.Length > _file.Position)
                        {
                            _file.SetLength(_file.Position);
                        }
                    }
                    else
                    {
                        _file.SetLength(0);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                //On errors, close close and retry open
                //if file is still corrupt, create an empty queue
                try
                {
                    if (_file != null)
                        _file.Close();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                { }
                try
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_fileName));
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
                    { }
                    _file = System.IO.File.Open(_fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                    _file = null;
                }
            }

        }

        private bool PersistObject(T serializableObject)
        {
            try
            {
                //Append message
                long start = _file.Position;
                _formatter.Serialize(_file, serializableObject);
                long end = _file.Position;

                //Append length
                int messageLength = (int)(end - start);
                // The length counts only the serialized bytes, not the length field or tag;
                // SeekPreviousObject relies on this to step back exactly one record.
                byte[] lengthbytes = BitConverter.GetBytes(messageLength);
                _file.Write(lengthbytes, 0, LENGTHBYTES);

                //Append tag
                _file.Write(_separatorTag, 0, SEPARATORBYTES);

                //Dont set file length here, because on save operation its faster to just truncate the file when reading.
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                return false;
            }
        }

        private bool ReadObject(ref T serializableObject)
        {
            long pos = 0;
            try
            {
                pos = _file.Position;
                serializableObject = (T)this._formatter.Deserialize(_file);

                //Reset position, so we can read the message again if necessary
                _file.Position = pos;

                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                try
                {
                    _file.Position = pos;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                { }
                return false;
            }
        }

        /// <summary>
        /// Expects the position just after a tag and moves it to the start of that record. Example:
        /// a 100-byte message at file start fills bytes 0 to 119; from 120 it reads the length at
        /// 100, leaving the position at 104, then seeks back 104 to 0 and checks that 0 equals 120
        /// - 100 - 20.
        /// </summary>
        private bool SeekPreviousObject()
        {
            long oldLength = 0;
            try
            {
                //MSG (variable length) - LENGTH (4 bytes) - TAG (16 bytes)
                oldLength = _file.Position;

                if (oldLength < (LENGTHBYTES + SEPARATORBYTES))
                    return false;

                //Go back separator and length
                _file.Seek(-(LENGTHBYTES + SEPARATORBYTES), SeekOrigin.Current);

                int messageLength;
                bool ok = ReadLength(out messageLength);
                // Rejects a stored length that would point before the file start; when the read
                // fails or the length is rejected, false is returned with the position left where
                // the read ended.
                if (ok && oldLength >= (messageLength + LENGTHBYTES + SEPARATORBYTES))
                {
                    //Go back to start of previous message and validate
                    //At the end of function we want to be just before the previous message 
                    long expected = _file.Seek(-(messageLength + LENGTHBYTES), SeekOrigin.Current);
                    if (expected == oldLength - messageLength - LENGTHBYTES - SEPARATORBYTES)
                    {
                        return true;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                try
                {
                    _file.Position = oldLength;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                { }
            }
            return false;
        }

        private bool SeekLastObject()
        {
            try
            {
                if (FindLastSeparator())
                {
                    return SeekPreviousObject();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                _file.Position = 0;
            }

            return false;
        }

        private bool ReadLength(out int blobLength)
        {
            blobLength = 0;
            byte[] lengthbytes = new byte[LENGTHBYTES];
            if (_file.Read(lengthbytes, 0, 4) == 4)
            {
                blobLength = BitConverter.ToInt32(lengthbytes, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The fast path checks whether the file ends with the tag; otherwise the scan starts at
        /// the last byte and moves backwards.
        /// </summary>
        private bool FindLastSeparator()
        {
            if (CheckSeparator())
            {
                return true;
            }
            _file.Seek(-1, System.IO.SeekOrigin.End);
            return FindSeparatorBackwards();
        }

        /// <summary>
        /// Find tag starting at current position
        /// </summary>
        /// <returns></returns>
        private bool FindSeparatorBackwards()
        {
            // tags counts the tag bytes matched so far, compared from the tag's last byte toward
            // its first because the file is read backwards.
            int tags = 0;
            while (tags < SEPARATORBYTES)
            {
                byte newb = (byte)this._file.ReadByte();

                if (newb == _separatorTag[SEPARATORBYTES - tags - 1])
                {
                    tags++;
                }
                else if (newb == _separatorTag[15])
                {
                    // A mismatching byte that equals the tag's last byte may begin a new match, so
                    // the count restarts at one instead of zero.
                    tags = 1;
                }
                else
                {
                    tags = 0;
                }
                if (tags == SEPARATORBYTES)
                {
                    // ReadByte has moved one past the tag's first byte, so 15 more bytes put the
                    // position right after the tag.
                    _file.Seek(15, SeekOrigin.Current);
                    break;
                }
                if (_file.Position < 2)
                {
                    //Already at start of file
                    _file.Seek(0, SeekOrigin.Begin);
                    break;
                }
                else
                {
                    // Minus two undoes the byte just read and moves one earlier, a net step of one
                    // byte back per iteration.
                    _file.Seek(-2, SeekOrigin.Current);
                }
            }

            if (tags == SEPARATORBYTES)
                return true;
            else
                return false;
        }

        private bool CheckSeparator()
        {
            if (_file.Length > SEPARATORBYTES)
            {
                _file.Seek(-SEPARATORBYTES, System.IO.SeekOrigin.End);
                byte[] endofqueue = new byte[SEPARATORBYTES];
                if (_file.Read(endofqueue, 0, SEPARATORBYTES) == SEPARATORBYTES)
                {
                    for (int i=0; i<SEPARATORBYTES; i++)
                    {
                        if (endofqueue[i] != _separatorTag[i])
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
