namespace VideoOS.Event.Server.Alarm
{
    using System;
    using System.Collections.Generic;

    using VideoOS.Event.Server.WebService.Alarm;

    /// <summary>
    /// Restore the data changes since last fetch in a session.
    /// </summary>
    /// <typeparam name="T">
    /// The line types
    /// </typeparam>
    public class FetchSessionUpdateData<T>
    {
        #region Fields

        /// <summary>
        /// Ids that dropped off the end of the cache because it grew past its size limit, as
        /// opposed to lines that were deleted.
        /// </summary>
        private HashSet<Guid> _outsideItems = new HashSet<Guid>();

        private HashSet<Guid> _deletedItems = new HashSet<Guid>();

        /// <summary>
        /// Keyed by line id, so a line can appear at most once in each set per update pass.
        /// </summary>
        private Dictionary<Guid, T> _insertedItems = new Dictionary<Guid, T>();

        private Dictionary<Guid, T> _updatedItems = new Dictionary<Guid, T>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FetchSessionUpdateData{T}"/> class.
        /// </summary>
        public FetchSessionUpdateData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FetchSessionUpdateData{T}"/> class.
        /// </summary>
        /// <param name="outsideItems">
        /// The items pushed outside the cache.
        /// </param>
        /// <param name="deletedItems">
        /// The deleted items.
        /// </param>
        /// <param name="insertedItems">
        /// The inserted items.
        /// </param>
        /// <param name="updatedItems">
        /// The updated items.
        /// </param>
        public FetchSessionUpdateData(HashSet<Guid> outsideItems, HashSet<Guid> deletedItems, Dictionary<Guid, T> insertedItems, Dictionary<Guid, T> updatedItems)
        {
            // The given collections are stored as they are, not copied, so changes made by the
            // caller afterwards show up here.
            this._outsideItems = outsideItems;
            this._deletedItems = deletedItems;
            this._insertedItems = insertedItems;
            this._updatedItems = updatedItems;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the deleted items.
        /// </summary>
        public HashSet<Guid> Deleted
        {
            get
            {
                return this._deletedItems;
            }

            set
            {
                this._deletedItems = value;
            }
        }

        /// <summary>
        /// Gets or sets the inserted items.
        /// </summary>
        public Dictionary<Guid, T> Inserted
        {
            get
            {
                return this._insertedItems;
            }

            set
            {
                this._insertedItems = value;
            }
        }

        /// <summary>
        /// Gets or sets the updated items.
        /// </summary>
        public Dictionary<Guid, T> Updated
        {
            get
            {
                return this._updatedItems;
            }

            set
            {
                this._updatedItems = value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the items pushed outside the cache.
        /// </summary>
        internal HashSet<Guid> Outside
        {
            get
            {
                return this._outsideItems;
            }

            // Internal because only the cache fills it; callers outside the assembly see only
            // deleted, inserted and updated items.
            set
            {
                this._outsideItems = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Merges newer data into this instance.
        /// </summary>
        /// <param name="newData">
        /// The new data.
        /// </param>
        public virtual void Merge(FetchSessionUpdateData<T> newData)
        {
        }

        #endregion
    }
}
