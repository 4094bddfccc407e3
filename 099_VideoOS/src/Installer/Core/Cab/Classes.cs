using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Cab
{
    using System;

    /// <summary>
    /// Delegate used with UpdateStatus
    /// </summary>
    /// <param name="message">A message</param>
    public delegate void UpdateStatus(string message);

    /// <summary>
    /// Delegate used with UpdateProgress
    /// </summary>
    /// <param name="fileCount">A fileCount</param>
    /// <param name="maximum">A maximum</param>
    public delegate void UpdateProgress(int fileCount, int maximum);

    /// <summary>
    /// Tells the SetupIterateCabinet function to iterate, or extract, files
    /// </summary>
    [SuppressMessage("Design", "CA1027:Mark enums with FlagsAttribute", Justification = "Reviewed.")]
    public enum SetupIterateCabinetAction : uint
    {
        /// <summary>
        /// Iterates through a cabinet
        /// </summary>
        Iterate = 0,

        /// <summary>
        /// Extracts files from a cabinet
        /// </summary>
        Extract = 1
    }
}
