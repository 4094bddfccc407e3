/*
 * Holds one timeline answer as read-only values: the constructor copies its five arguments into
 * private fields, and each property returns one of them unchanged, so an instance never changes
 * after it is built.
 */
using System;

namespace VideoOS.DatabaseUtility
{
    public class TimelineResponse
    {
        private TimeLineInformationType m_ActivityType;
        private DateTime m_BeginTime;
        private int m_Count;
        private string m_Data;
        private TimeSpan m_IntervalMicroSecs;
        
        public TimelineResponse(TimeLineInformationType activityType,
                                DateTime  beginTime,
                                int count,
                                string Data,
                                TimeSpan interval)
        {
            m_ActivityType = activityType;
            m_BeginTime = beginTime;
            m_Count = count;
            m_Data =Data;
            // The interval arrives as a TimeSpan and is stored as given, with no conversion to
            // microseconds here.
            m_IntervalMicroSecs =interval;
        }
               
        public TimeLineInformationType ActivityType { get { return m_ActivityType; }}       

        
        public DateTime BeginTime { get { return m_BeginTime; } }
        
        public int Count { get { return m_Count; } }
        
        public string Data { get { return m_Data; } }
        
        public TimeSpan IntervalMicroSecs { get { return m_IntervalMicroSecs; } }
        

    }
}
