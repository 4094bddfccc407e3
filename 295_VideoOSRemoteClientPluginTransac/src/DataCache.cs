using System;
using System.Collections.Generic;

using VideoOS.Transact.Webservice;
namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Class with data fields as used by CacheControl
    /// </summary>
    public class DataCache
    {       
        /// <summary>
        /// new Guid() equals Guid.Empty.
        /// </summary>
        private Guid _sourceId = new Guid();      // Current transaction source
        private bool _sourceStateInvalidToken = false;
        private WSTransactSourceState _sourceState;
      
        private int _currentPage = 0;                // The global current page (so we can jump back and forth)
        
        /// <summary>
        /// The window covers lines CacheStart up to, but not including, CacheStart +
        /// CacheDbMaxCount. For example, 200 and 100 hold lines 200 through 299.
        /// </summary>
        private int _cacheStart = 0;                 // Current cache [cacheStart, cacheStart+cacheDbMaxCount)
        private int _cacheDbMaxCount = 0;            // Max number of lines in cache (from db). 

        private List<String> _sourceNames = new List<string>();
        private List<Guid> _sourceIds = new List<Guid>();
        private List<WSTransactSourceState> _sourceStates = new List<WSTransactSourceState>();

        private String _sourceName = "";     // Source name for the source id. 
        private List<WSTransactLine> _dataLines = new List<WSTransactLine>();              // All cached lines in the db.
        private List<AlertLine> _alertLines = new List<AlertLine>();               // Only current alert lines

        /// <summary>
        /// -1 means no selection. Otherwise it indexes DataLines, so it has to be adjusted whenever
        /// DataLines is replaced or trimmed.
        /// </summary>
        private int _currentLine = -1;                // always keep the current line selection: index into _dataLines

        private List<SearchPattern> _searchPatterns = new List<SearchPattern>();  // Stored current alert search patterns

        private bool _top = true;

        /// <summary>
        /// Plain field holder with no locking. Callers that share it across threads must
        /// synchronize themselves.
        /// </summary>
        public DataCache()
        {
        }

        /// <summary>
        /// Gets the source name for the source ID.
        /// </summary>
        /// <value>The name of the source.</value>
        #region Properties
        public String SourceName
        {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        public List<String> SourceNames
        {
            get { return _sourceNames; }
            set { _sourceNames = value; }
        }

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        public List<Guid> SourceIds
        {
            get { return _sourceIds; }
            set { _sourceIds = value; }
        }

        public int CacheStart
        {
            get { return _cacheStart; }
            set { _cacheStart = value; }
        }

        public int CacheDbMaxCount
        {
            set { _cacheDbMaxCount = value; }
            get { return _cacheDbMaxCount; }
        }

        public bool Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public bool SourceStateInvalidToken
        {
            get { return _sourceStateInvalidToken; }
            set { _sourceStateInvalidToken = value; }
        }

        public WSTransactSourceState SourceState
        {
            get { return _sourceState; }
            set { _sourceState = value; }
        }

        public List<WSTransactSourceState> SourceStates
        {
            get { return _sourceStates; }
            set { _sourceStates = value; }
        }

        public List<WSTransactLine> DataLines
        {
            get { return _dataLines; }
            set
            {
                _dataLines = value;
            }
        }
        public List<AlertLine> AlertLines
        {
            get { return _alertLines; }
            set
            {
                _alertLines = value;
            }
        }
        /// <summary>
        /// Linear search. Returns the first alert line with this id, or null when none matches.
        /// </summary>
        public AlertLine GetAlertLine(int lineId)
        {
            foreach (AlertLine alertLine in AlertLines)
            {
                if (alertLine.LineId == lineId)
                    return alertLine;
            }
            return null;
        }

        public int CurrentLine
        {
            get { return _currentLine; }
            set { _currentLine = value; }
        }

        public List<SearchPattern> SearchPatterns
        {
            get { return _searchPatterns; }
            set { _searchPatterns = value; }
        }
        #endregion
    }    
}
