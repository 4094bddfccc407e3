/*
 * Bit flags for GetTimeLineInformation; setting both gives the value 3.
 */
namespace VideoOS.DatabaseUtility
{
    using System;

    [Flags]
    public enum TimeLineInformationType
    {
        ActivitiesDetected = 2,
        RecordedDataAvailable = 1
    }
}
