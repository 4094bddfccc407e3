using System;

namespace VideoOS.DatabaseUtility
{
    /// <summary>
    /// Read-only record of one recorded sequence. The three times are stored as given: nothing here
    /// checks that begin, trigger and end are in order, and each DateTime keeps the Kind it was
    /// passed with.
    /// </summary>
    public class SequencesResponse
    {
        private DateTime m_TimeBegin;
        private DateTime m_TimeTrigged;
        private DateTime m_TimeEnd;

        /// <summary>
        /// constructor of SequencesResponse
        /// </summary>
        /// <param name="timeBegin">time at which the start criteria was met.</param>
        /// <param name="timeTrigged">Time at which the event occured.</param>
        /// <param name="timeEnd">time at which the end criteria was met.</param>
        public SequencesResponse(DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd)
        {
            m_TimeBegin = timeBegin;
            m_TimeTrigged = timeTrigged;
            m_TimeEnd = timeEnd;
        }
        /// <summary>
        /// Time at which the start criteria was met.
        /// </summary>
        public DateTime TimeBegin
        {
            get { return m_TimeBegin; }
        }

        

        /// <summary>
        /// time at which the event occured.
        /// </summary>
        public DateTime TimeTrigged
        {
            get { return m_TimeTrigged; }
        }

        /// <summary>
        /// Time at which the end criteria was met.
        /// </summary>
        public DateTime TimeEnd
        {
            get { return m_TimeEnd; }
        }

        
    }
}
