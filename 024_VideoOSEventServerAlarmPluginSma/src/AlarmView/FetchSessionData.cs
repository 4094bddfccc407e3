using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Defines the data object used for fetching data from a listing.
    /// Has an id that is used to compare session objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class FetchSessionData<T> : IEquatable<FetchSessionData<T>>
    {
        /// <summary>
        /// A new id is created for each instance, so two data objects with the same filter are
        /// still never equal.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        private T _filter;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter"></param>
        public FetchSessionData(T filter)
        {
            // Keeps a private copy from the subclass Copy, so later changes to the caller's filter
            // do not reach the session. The virtual call runs before the subclass constructor
            // body.
            _filter = Copy(filter);
        }

        /// <summary>
        /// The Copy method to return a clone object of T
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public abstract T Copy(T filter);

        /// <summary>
        /// The fetch filter of specified T
        /// </summary>
        public T Filter => _filter;

        /// <summary>
        /// Id used to compare session objects.
        /// </summary>
        public Guid Id => _id;

        /// <summary>
        /// equal if ids the same
        /// </summary>
        /// <param name="other">the other object</param>
        /// <returns></returns>
        public bool Equals(FetchSessionData<T> other)
        {
            // other must not be null.
            return other.Id == _id;
        }
    }
}
