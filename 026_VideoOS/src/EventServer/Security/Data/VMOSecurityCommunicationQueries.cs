using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace VideoOS.EventServer.Security.Data
{
    /// <summary>
    /// Splits item read queries into chunks of a fixed size and collects the answers in order.
    /// </summary>
    public class VMOSecurityCommunicationQueries
    {
        private List<VMOSecurityCommunicationQuery> _queries = new List<VMOSecurityCommunicationQuery>();
        private int _progress;
        private int _chunkSize;

        public VMOSecurityCommunicationQueries(int chunkSize)
        {
            _chunkSize = chunkSize;
        }

        public void AddQuery(string id, int resultIndex)
        {
            _queries.Add(new VMOSecurityCommunicationQuery(id, resultIndex));
        }

        /// <summary>
        /// Results are written in order from the current progress; more results than remaining
        /// queries throws.
        /// </summary>
        public void AddResults(bool[] results)
        {
            if (results == null) return;

            foreach (bool result in results)
            {
                _queries.ElementAt(_progress).Result = result;
                _progress++;
            }
        }

        /// <summary>
        /// Number of queries in list
        /// </summary>
        public int Count { get { return _queries.Count; } }

        /// <summary>
        /// Progress / number of VMOSecurityCommunicationQuery that has been processed
        /// </summary>
        public int Progress { get { return _progress; } }

        /// <summary>
        /// Get a read-only copy of all VMOSecurityCommunicationQuery elements
        /// </summary>
        public ReadOnlyCollection<VMOSecurityCommunicationQuery> All
        {
            get { return _queries.AsReadOnly(); }
        }

        /// <summary>
        /// Get next block of VMOSecurityCommunicationQuery.
        /// Null is returned if end of list has been reached
        /// </summary>
        public ReadOnlyCollection<VMOSecurityCommunicationQuery> NextChunk
        {
            get
            {
                // Returns null, not an empty collection, once every query has a result.
                if (_progress == _queries.Count) return null; // no more chunks

                int elements = _chunkSize;
                // The last chunk holds only the remainder, e.g. 10 queries with size 4 give 4, 4
                // and 2.
                if (elements > (_queries.Count - _progress))
                {
                    elements = _queries.Count - _progress;
                }
                // NextChunk does not advance; progress moves only when AddResults is called, so
                // reading twice gives the same chunk.
                return _queries.GetRange(_progress, elements).AsReadOnly();
            }
        }
    }

    public class VMOSecurityCommunicationQuery
    {
        private string _id;
        private int _resultIndex;
        private bool _result;

        public VMOSecurityCommunicationQuery(string id, int resultIndex)
        {
            Id = id;
            ResultIndex = resultIndex;
            // Every query counts as not allowed until a result is stored.
            Result = false;
        }

        /// <summary>
        /// ID of VMOSecurityCommunicationQuery
        /// </summary>
        public string Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        /// <summary>
        /// The index in the original query array
        /// </summary>
        public int ResultIndex
        {
            get { return _resultIndex; }
            private set { _resultIndex = value; }
        }

        /// <summary>
        /// The result if this item is allowed to read
        /// </summary>
        public bool Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
