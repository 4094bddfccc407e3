namespace VideoOS.Utilities.Threading
{
    /// <summary>
    /// Threading configuration
    /// </summary>
    public static class ThreadConfiguration
    {
        /// <summary>
        /// The default max stack size.
        /// </summary>
        public const int DefaultMaxStackSize = 0;

        /// <summary>
        /// 256k max stack size.
        /// </summary>
        public const int MaxStackSize256K = 256 * 1024;
    }
}
