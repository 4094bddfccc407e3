using System;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// This interface is used to indentify if a <see cref="IVisitableCommand"/> carry the source of the command
    /// </summary>
    public interface ICommandWithSource
    {
        /// <summary>
        /// Gets the unique ID of the source of this instance 
        /// </summary>
        /// <value>The unique ID of the source.</value>
        Guid SourceId { get; }
    }
}
