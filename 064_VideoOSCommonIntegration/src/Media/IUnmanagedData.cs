namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// A block of unmanaged memory.
    /// </summary>
    public interface IUnmanagedData : System.IDisposable
    {
        /// <summary>
        /// Pointer to the start of the data.
        /// </summary>
        System.IntPtr DataPtr { get; }

        /// <summary>
        /// Length of the data in bytes.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Indicates if this instance owns the memory block.
        /// </summary>
        bool OwnsData { get; set; }
    }
}
