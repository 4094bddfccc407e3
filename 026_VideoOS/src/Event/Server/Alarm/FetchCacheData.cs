namespace VideoOS.Event.Server.Alarm
{
    using System;

    /// <summary>
    /// The fetch cache data.
    /// </summary>
    /// <typeparam name="T">
    /// Updated Alarm or Alarm
    /// </typeparam>
    public abstract class FetchCacheData<T>
    {
        #region Fields

        /// <summary>
        /// Id, time and line are fixed at construction; only the update type changes as the cache
        /// classifies the entry.
        /// </summary>
        private readonly Guid _id;

        private readonly DateTime _time;

        private readonly T _line;

        /// <summary>
        /// Starts as Non; the cache overwrites it with its own verdict before deciding what to do
        /// with the entry.
        /// </summary>
        private LineFetchUpdateType _updatetype = LineFetchUpdateType.Non;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FetchCacheData{T}"/> class.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="time">
        /// The time.
        /// </param>
        /// <param name="line">
        /// The line.
        /// </param>
        public FetchCacheData(Guid id, DateTime time, T line)
        {
            this._id = id;
            this._time = time;
            this._line = line;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the id.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// Gets the time.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return this._time;
            }
        }

        /// <summary>
        /// Gets the line.
        /// </summary>
        public T Line
        {
            get
            {
                return this._line;
            }
        }

        /// <summary>
        /// Gets or sets the update type.
        /// </summary>
        public LineFetchUpdateType UpdateType
        {
            get
            {
                return this._updatetype;
            }

            // Written by the session cache during an update pass, so the value seen later is the
            // latest classification, not the one the entry arrived with.
            set
            {
                this._updatetype = value;
            }
        }

        #endregion
    }
}
