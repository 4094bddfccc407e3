using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// This Datasource is obsolete!
    /// </summary>
    [Obsolete("Alerts are not supported for C-Code products")]
    public class AlertDataSource : DataSource
    {
        /// <summary>
        /// Not supported. 
        /// </summary>
        /// <param name="item">not supported</param>
        public AlertDataSource(Item item)
            : base(item)
        {
            // Construction always fails here, so the GetData and Command overrides below are
            // reachable only through a subclass or a type that skips this constructor.
            throw new NotSupportedDRARIVELException("Alerts are no longer supported");
        }
        /// <summary>
        /// Not supported. 
        /// </summary>
        /// <param name="dateTime">not supported</param>
        /// <param name="maxTimeBefore">not supported</param>
        /// <param name="maxCountBefore">not supported</param>
        /// <param name="maxTimeAfter">not supported</param>
        /// <param name="maxCountAfter">not supported</param>
        /// <returns>not supported</returns>
        public override List<object> GetData(DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // Returns an empty list rather than null, so callers that enumerate the result still
            // work without a null check.
            return new List<object>();
        }
        /// <summary>
        /// Not supported. 
        /// </summary>
        /// <param name="objectData">not supported</param>
        /// <param name="command">not supported</param>
        /// <param name="args">not supported</param>
        /// <returns>not supported</returns>
        public override string Command(object objectData, string command, string[] args)
        {
            // This is a fixed marker string and not a command result; callers cannot tell success
            // from failure by parsing it.
            return "Not Supported";
        }
    }

    /// <summary>
    /// This type is obsolete.
    /// </summary>
    [Obsolete("Alert are no longer supported")]
    public class AlertData : EventData
    {
        /// <summary>
        /// This type is no longer supported.
        /// </summary>
        public AlertData()
        {
        }
    }
}
