using System;
using System.Collections;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Response holding an alarm together with its list of details
    /// </summary>
    [Serializable]
    public class AlarmAndDetailResponse
    {
        public AlarmInfo alarmInfo;
        public ArrayList alarmDetailList;

        /// <summary>
        /// The detail list is an untyped ArrayList, so readers cast each entry.
        /// </summary>
        public AlarmAndDetailResponse(AlarmInfo alarmInfo, ArrayList alarmDetailList)
        {
            this.alarmInfo = alarmInfo;
            this.alarmDetailList = alarmDetailList;
        }
    }
}
