using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Represents a current or retrievable source for metadata
    /// </summary>
    public abstract class DataSource
    {
        /// <summary>
        /// Constructor for use by CLR deriving classes.
        /// </summary>
        /// <param name="item"></param>
        [SuppressMessage("Microsoft.Usage", "CA2214")]
        protected DataSource(Item item)
        {
            // Only stores the item. Setup that derived classes need should go in Init, not in this
            // constructor.
            Item = item;
        }

        /// <summary>
        /// Initialies this data source instance
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Releases resources used by this data source instance
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// The item to which this data source belongs
        /// </summary>
        public virtual Item Item { get; set; }

        /// <summary>
        /// Gets the types (corresponding to implemented interfaces or abstract classes) for this data source
        /// </summary>
        /// <returns></returns>
		public virtual List<DataType> GetTypes()
        {
            // The base source supports no types; derived classes override this to list what they
            // provide.
            return new List<DataType>();
        }

        /// <summary>
        /// Gets data stored near a specified time
        /// </summary>
        /// <param name="dateTime">Center point of data retrieval</param>
        /// <param name="maxTimeBefore">Maximum time size of the retrieved data before the center point</param>
        /// <param name="maxCountBefore">Maximum amount of data samples retrieved before the center point</param>
        /// <param name="maxTimeAfter">Maximum time size of the retrieved data after the center point</param>
        /// <param name="maxCountAfter">Maximum amount of data samples retrieved after the center point</param>
        /// <returns></returns>
		public virtual List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // The base version returns an empty list, so a source without data gives no samples
            // instead of throwing.
            return new List<object>();
        }

        /// <summary>
        /// Gets data stored near a specified time
        /// </summary>
        /// <param name="dateTime">Center point of data retrieval</param>
        /// <param name="maxTimeBefore">Maximum time size of the retrieved data before the center point</param>
        /// <param name="maxCountBefore">Maximum amount of data samples retrieved before the center point</param>
        /// <param name="maxTimeAfter">Maximum time size of the retrieved data after the center point</param>
        /// <param name="maxCountAfter">Maximum amount of data samples retrieved after the center point</param>
        /// <param name="typeOfData">Type of data identified by GUID</param>
        /// <returns></returns>
		public virtual List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid typeOfData)
        {
            // Unless overridden, the type filter is ignored and the call uses the overload without
            // a type.
            return GetData(dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <summary>
        /// Gets data stored near a specified time, with result delivered asynchronously via a callback method
        /// </summary>
        /// <param name="asyncState">Payload to be returned with callback result (correlation)</param>
        /// <param name="dateTime">Center point of data retrieval</param>
        /// <param name="maxTimeBefore">Maximum time size of the retrieved data before the center point</param>
        /// <param name="maxCountBefore">Maximum amount of data samples retrieved before the center point</param>
        /// <param name="maxTimeAfter">Maximum time size of the retrieved data after the center point</param>
        /// <param name="maxCountAfter">Maximum amount of data samples retrieved after the center point</param>
        /// <param name="resultCallbackHandler">Result callback delegate</param>
        public virtual void GetDataAsync(object asyncState, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, AsyncCallbackHandler resultCallbackHandler)
        {
            // The callback is called at once on the caller's thread with an empty list. A null
            // handler throws NullReferenceException.
            resultCallbackHandler.Invoke(new List<object>(), asyncState);
        }

        /// <summary>
        /// Gets data stored near a specified time, with result delivered asynchronously via a callback method
        /// </summary>
        /// <param name="asyncState">Payload to be returned with callback result (correlation)</param>
        /// <param name="dateTime">Center point of data retrieval</param>
        /// <param name="maxTimeBefore">Maximum time size of the retrieved data before the center point</param>
        /// <param name="maxCountBefore">Maximum amount of data samples retrieved before the center point</param>
        /// <param name="maxTimeAfter">Maximum time size of the retrieved data after the center point</param>
        /// <param name="maxCountAfter">Maximum amount of data samples retrieved after the center point</param>
        /// <param name="typeOfData">Type of data identified by GUID</param>
        /// <param name="resultCallbackHandler">Result callback delegate</param>
        public virtual void GetDataAsync(object asyncState, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid typeOfData, AsyncCallbackHandler resultCallbackHandler)
        {
            // Unless overridden, the type filter is ignored, as in the synchronous overload.
            GetDataAsync(asyncState, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, resultCallbackHandler);
        }
		
        /// <summary>
        /// Send a data specific command. If a pair of functions are needed, the command and args parameters shall reflect that.
        /// arg.Length, 0: <get 'command'> without 'param'
        /// command: <get 'command' state>
        /// args.Length, 1: <get 'command' for 'param'>
        /// command: <get 'command' state>
        /// args.Length, 2: <set 'command' for 'param'; on|off>
        /// command: <set 'command' state; on|off>
        /// </summary>
        /// <param name="objectData">Specifying if a sub device or context needs to be specified</param>
        /// <param name="command">Text string</param>
        /// <param name="args">An array of strings, can try and use return of string.Split method</param>
        /// <returns>A valid response or an empty string ("")</returns>
        public virtual string Command(object objectData, string command, string[] args)
        {
            // The base source understands no commands and answers every one with an empty string.
            return "";
        }
    }
}
