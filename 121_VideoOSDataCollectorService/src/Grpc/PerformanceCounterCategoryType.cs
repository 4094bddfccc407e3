using Google.Protobuf.Reflection;

namespace VideoOS.DataCollector.Service.Grpc
{
    /// <summary>
    /// Defines whether the category contains one instance only or multiple instances  as described
    /// in https://msdn.microsoft.com/en-us/library/system.diagnostics.performancecountercategorytype.aspx
    /// System.Diagnostics.PerformanceCounterCategoryType  System.ServiceProcess.ServiceController.
    /// </summary>
    public enum PerformanceCounterCategoryType
    {
        /// <summary>Category has only one instance</summary>
        [OriginalName("SINGLE_INSTANCE")]
        SingleInstance = 0,

        /// <summary>Category has multiple instances</summary>
        [OriginalName("MULTI_INSTANCE")]
        MultiInstance = 1,

        /// <summary>PerformanceCounterCategoryType not known, either does not exist or creation failed.</summary>
        [OriginalName("UNKNOWN")]
        Unknown = -1
    }
}
