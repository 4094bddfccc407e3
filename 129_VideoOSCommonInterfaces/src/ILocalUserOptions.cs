namespace VideoOS.Common.Interfaces
{
    /// <summary>
    /// Interface for user options stored locally on the machine.
    /// </summary>
    public interface ILocalUserOptions
    {
        /// <summary>
        /// Saves user options to disk.
        /// </summary>
        void Save();
        /// <summary>
        /// Nullable, so an unset option stays distinct from an explicit false.
        /// </summary>
        bool? AllowInsecureConnections { get; set; }
    }
}
