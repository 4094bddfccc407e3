/*
 * Declares a disposable contract for opening, checking and closing a metadata source, and for
 * querying it for sequences around a centre time and for timeline information.
 */
namespace VideoOS.DatabaseUtility
{
    using System;
    using System.Runtime.InteropServices;

    public interface IDatabaseMetaData : IDisposable
    {
        /// <summary>
        /// U1 marshals each bool result as a single byte for interop callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool Close();
        SequencesResponse[] SequencesGetAroundWithSpan(SequenceType sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter);
        TimelineResponse[] GetTimeLineInformation(MediaType mediaType, TimeLineInformationType activityType, DateTime beginTime, TimeSpan resolution, int count);
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsOpen();
        [return: MarshalAs(UnmanagedType.U1)]
        bool Open();
    }
}
