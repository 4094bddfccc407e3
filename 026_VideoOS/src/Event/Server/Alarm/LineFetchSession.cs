namespace VideoOS.Event.Server.Alarm
{
    using System;

    using VideoOS.Event.Server.WebService.Alarm;

    /// <summary>
    /// The line fetch session class.
    /// </summary>
    public abstract class LineFetchSession
    {
        #region Fields

        /// <summary>
        /// Each session gets a fresh id at creation, which the manager uses as the key in its
        /// session and last-access tables.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the running status.
        /// </summary>
        public abstract bool IsRunning { get; }

        /// <summary>
        /// Gets the session ID.
        /// </summary>
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        #endregion

        #region Public abstract methods

        /// <summary>
        /// This should open the cursors etc. and possible set initial line cache size.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Closes and clears all resources
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Updates the session. Meant to be called by alarmFetchManager that 
        /// manage threaded calls.
        /// </summary>
        /// <param name="values">
        /// The values (EventLine[]
        /// </param>
        public abstract void Update(object values);

        /// <summary>
        /// Get max alarms ordered by the filter.
        /// </summary>
        /// <param name="maxCount">
        /// Max count.
        /// </param>
        /// <returns>
        /// Return the Alarm that've been fetched
        /// </returns>
        public abstract FetchUpdateData GetLines(int maxCount);

        #endregion

        #region Methods

        /// <summary>
        /// Makes a copy of a filter object.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <returns>
        /// The <see cref="AlarmFilter"/>.
        /// </returns>
        protected static AlarmFilter Copy(AlarmFilter filter)
        {
            // Builds a new filter and new condition and order objects so later changes to the
            // caller's filter, such as appended conditions, do not reach the session's copy.
            AlarmFilter tempFilter = new AlarmFilter
                                         {
                                             ExtensionData =
                                                 filter.ExtensionData 
                                         };
            // A null conditions or orders array stays null in the copy rather than becoming empty.
            if (filter.Conditions != null)
            {
                Condition[] tempconditions = new Condition[filter.Conditions.Length];
                for (int i = 0; i < filter.Conditions.Length; i++)
                {
                    Condition temp = new Condition
                                         {
                                             Operator = filter.Conditions[i].Operator,
                                             Target = filter.Conditions[i].Target,
                                             Value = filter.Conditions[i].Value,
                                             ExtensionData = filter.Conditions[i].ExtensionData 
                                         };

                    tempconditions[i] = temp;
                }

                tempFilter.Conditions = tempconditions;
            }

            if (filter.Orders != null)
            {
                OrderBy[] tempOrderBy = new OrderBy[filter.Orders.Length];
                for (int i = 0; i < filter.Orders.Length; i++)
                {
                    OrderBy temp = new OrderBy
                                       {
                                           Order = filter.Orders[i].Order,
                                           Target = filter.Orders[i].Target,
                                           ExtensionData = filter.Orders[i].ExtensionData
                                       };
                    tempOrderBy[i] = temp;
                }

                tempFilter.Orders = tempOrderBy;
            }

            return tempFilter;
        }

        #endregion
    }
}
