using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command that can be turned into a bulk command
    /// </summary>
    /// <typeparam name="T">Bulk command type</typeparam>
    public interface ICanBulk<T> where T : ICommandBulk
    {
        /// <summary>
        /// Bulk command
        /// </summary>
        T BulkCommand { get; }
    }

    /// <summary>
    /// Command holding multiple command packages
    /// </summary>
    public interface ICommandBulk
    {
        /// <summary>
        /// Add a command package
        /// </summary>
        /// <param name="command"></param>
        void AddCommand(CommandPackage command);

        /// <summary>
        /// Command packages
        /// </summary>
        Collection<CommandPackage> Commands { get; }
    }
}
