using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Command API Ids
    /// </summary>
    public static class CommandApiIDs
    {
        /// <summary>
        /// Sequence Type Guids avaialable through Command API
        /// </summary>
        public static class SequenceTypeGuids
        {
            /// <summary>
            /// Recording Sequence Type Guid
            /// </summary>
            public static readonly Guid RecordingSequence
                = new Guid("F9C62604-D0C5-4050-AE25-72DE51639B14");
            /// <summary>
            /// Motion Detection Sequence Type Guid
            /// </summary>
            public static readonly Guid MotionSequence
                = new Guid("53CB5E33-2183-44bd-9491-8364D2457480");
            /// <summary>
            /// Recording With Triggers Sequence Type Guid
            /// </summary>
            public static readonly Guid RecordingWithTriggerSequence
                = new Guid("0601D294-B7E5-4d93-9614-9658561AD5E4");
            /// <summary>
            /// Edge Jobs in Process Type Guid
            /// </summary>
            public static readonly Guid EdgeJobsInProcess
                = new Guid("2E01C2EF-0D67-44BF-B0F9-97D0EEB06A01");
            /// <summary>
            /// Edge Jobs Processed Type Guid
            /// </summary>
            public static readonly Guid EdgeJobsProcessed
                = new Guid("D829B7D5-40B4-4A10-96E6-BEFECE93CBE5");
            // The client's (240) timeline sources of retrieved and still retrieving edge recordings; this build's own
            // values (the suite sets and reads them only here).
            /// <summary>
            /// Completed Retrieval Type Guid
            /// </summary>
            public static readonly Guid CompletedRetrieval
                = new Guid("4E91B58E-2FE3-4B7C-AB3B-65F3E01E55B6");
            /// <summary>
            /// In Progress Retrieval Type Guid
            /// </summary>
            public static readonly Guid InProgressRetrieval
                = new Guid("5E192A07-538A-4B89-8BE7-DD028392E380");
        }

        /// <summary>
        /// Time Line Information Type Guids available through Command API
        /// </summary>
        public static class TimeLineInformationTypeGuids
        {

            /// <summary>
            /// RecordedDataAvailable Type Guid
            /// </summary>
            public static readonly Guid RecordedDataAvailable
                = new Guid("78289503-CBF4-43be-9DC3-9F34A8B60E6D");
            /// <summary>
            /// ActivitiesDetected Type Guid
            /// </summary>
            public static readonly Guid ActivitiesDetected
                = new Guid("F445CE14-0038-4302-994E-39D99E4C0733");
        }
    }
}
