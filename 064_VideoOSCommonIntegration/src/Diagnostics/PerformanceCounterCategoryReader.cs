using System;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// A reader helper class for performance counters vs. the 3.5 PerformanceCounterCategory class.
    /// The class provides faster reading of categories and instances.
    /// </summary>
    public static partial class PerformanceCounterCategoryReader
    {
        /// <summary>
        /// Called inside the service to refresh what is known about the counters in the registry, just like PerformanceCounterCategory.GetCategories.
        /// </summary>
        /// <returns>true if the call was successful</returns>
        public static bool RefreshCategories()
        {
            // A zero-length buffer makes the first call report the required size in characters
            // through bufferLength and return PDH_MORE_DATA. The second call fills a buffer of
            // that size.
            UInt32 bufferLength = 0;
            char[] buffer = new char[bufferLength];

            // bRefresh is true only on the size query, so PDH re-reads the object list once, and
            // the filling call uses that result.
            UInt32 ret = NativeMethods.PdhEnumObjectsW(
                null,
                null,
                buffer,
                ref bufferLength,
                NativeMethods.PERF_DETAIL_WIZARD,
                true);

            if (ret == NativeMethods.PDH_MORE_DATA)
            {
                buffer = new char[bufferLength];
                ret = NativeMethods.PdhEnumObjectsW(
                           null,
                           null,
                           buffer,
                           ref bufferLength,
                           NativeMethods.PERF_DETAIL_WIZARD,
                           false);
            }
            // The object names are discarded because the call is made for its refresh. Any status
            // other than success, including a second PDH_MORE_DATA, returns false.
            return ret == NativeMethods.ERROR_SUCCESS;
        }

        /// <summary>
        /// Gets list of instance names for given category name
        /// </summary>
        /// <param name="categoryName">category name whose instance names are requested</param>
        /// <returns>instance names that exist in the category</returns>
        public static string[] ReadInstanceNames(string categoryName)
        {
            UInt32 counterBufferLength = 0;
            char[] counterBuffer = new char[counterBufferLength];
            UInt32 instanceBufferLength = 0;
            char[] instanceBuffer = new char[instanceBufferLength];

            // The same two-call pattern, sizing the counter and instance lists together.
            UInt32 pdhStatus = NativeMethods.PdhEnumObjectItemsW(
                null,
                null,
                categoryName,
                counterBuffer,
                ref counterBufferLength,
                instanceBuffer,
                ref instanceBufferLength,
                NativeMethods.PERF_DETAIL_WIZARD,
                0);

            // If instances are added between the two calls, the second call can report
            // PDH_MORE_DATA again, and the method then returns an empty array.
            if (pdhStatus == NativeMethods.PDH_MORE_DATA)
            {
                counterBuffer = new char[counterBufferLength];
                instanceBuffer = new char[instanceBufferLength];

                pdhStatus = NativeMethods.PdhEnumObjectItemsW(
                    null,
                    null,
                    categoryName,
                    counterBuffer,
                    ref counterBufferLength,
                    instanceBuffer,
                    ref instanceBufferLength,
                    NativeMethods.PERF_DETAIL_WIZARD,
                    0);
            }

            if (pdhStatus == NativeMethods.ERROR_SUCCESS)
            {
                // The buffer holds a PDH multi-string: names separated by null characters and
                // ended by an extra null.
                return ParsePdhMultiSzString(instanceBuffer);
            }
            // An unknown category and a category with no instances both give an empty array, never
            // null.
            return new string[0];
        }

        private static class NativeMethods
        {
            public const UInt32 ERROR_SUCCESS = 0;

            // detail level constants
            public const int PERF_DETAIL_NOVICE = 100; // uninformed users
            public const int PERF_DETAIL_ADVANCED = 200; // For the advanced user
            public const int PERF_DETAIL_EXPERT = 300; // For the expert user
            /// <summary>
            /// Wizard is the highest detail level, so counters of every level are enumerated.
            /// </summary>
            public const int PERF_DETAIL_WIZARD = 400; // For the system wizard

            public const UInt32 PDH_MORE_DATA = 0x800007D2;

            /// <summary>
            /// These are Unicode entry points, so the buffer sizes passed by reference count
            /// characters, not bytes.
            /// </summary>
            [DllImport("pdh.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern UInt32 PdhEnumObjectsW(
                    string szDataSource,
                    string szMachineName,
                    char[] mszObjectList,
                    ref UInt32 pcchBufferSize,
                    [MarshalAs(UnmanagedType.U4)] UInt32 dwDetailLevel,
                    [MarshalAs(UnmanagedType.Bool)] bool bRefresh
                    );

            [DllImport("pdh.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern UInt32 PdhEnumObjectItemsW(
                    string szDataSource,
                    string szMachineName,
                    string szObjectName,
                    char[] mszCounterList,
                    ref UInt32 pcchCounterListLength,
                    char[] mszInstanceList,
                    ref UInt32 pcchInstanceListLength,
                    [MarshalAs(UnmanagedType.U4)] UInt32 dwDetailLevel,
                    [MarshalAs(UnmanagedType.U4)] UInt32 dwFlags
                    );
        }
    }
}
