using System;

namespace VideoOS.EventServer.Reporting
{
    /// <summary>
    /// The ids that stand for a report's fixed columns in place of a name: the report DB manager
    /// and handlers key those columns by the id's string, and the intercommunication command
    /// translates them into the column texts of the event server's resources.
    /// The values are this tree's own (no other piece of the tree maps them).
    /// </summary>
    public static class ReportConstants
    {
        public static readonly Guid ReportUndefinedCount = new Guid("c0c3515b-f8dd-41fc-b7ec-1649a6bb2654");

        public static readonly Guid ReportTotalCount = new Guid("68c248ac-afe6-4956-bb95-0c16072f8b18");

        public static readonly Guid ReportStateNew = new Guid("9fc82630-45ea-49d8-8b66-b7ef26288978");

        public static readonly Guid ReportStateInProgress = new Guid("9372738f-59a8-48de-8dc8-e64379b5d6f9");

        public static readonly Guid ReportStateOnHold = new Guid("123164cd-f0c4-439f-95da-017a2fb46afa");

        public static readonly Guid ReportStateClosed = new Guid("d64ced03-5ccc-4592-a0f5-e89c8fb94194");
    }
}
