namespace VideoOS.Event.Server.Alarm
{
    using System;

    /// <summary>
    /// The line fetch update args.
    /// </summary>
    /// <typeparam name="T">
    /// Line Type, Alarm or Event
    /// </typeparam>
    public class LineFetchUpdateArgs<T> : EventArgs
    {
        #region Fields

        private readonly T[] _lines;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFetchUpdateArgs{T}"/> class. 
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        public LineFetchUpdateArgs(T[] lines)
        {
            // The array is stored without copying, so every handler shares it with the caller.
            this._lines = lines;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets lines.
        /// </summary>
        public T[] Lines
        {
            get
            {
                return this._lines;
            }
        }

        #endregion
    }
}
