/*
 * Carries an intermediate status for a running backup configuration command: which step is active,
 * the component name used while discovering, and a progress number. All three are data members set
 * by the constructor. Visitors receive the response through the accept methods, so a client can
 * update its display while the command runs.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{

    /// <summary>
    /// Status response for BackupConfigCommand, indicating which step is currently active
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public sealed class BackupConfigStatusResponse : CommonResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the action status.
        /// </summary>
        [DataMember]
        public BackupConfigActionStatus ActionStatus { get; set; }

        /// <summary>
        /// Gets the name of the component being counted when discovering.
        /// </summary>
        [DataMember]
        public string ComponentName { get; private set; }

        /// <summary>
        /// Gets or sets the current action progress.
        /// </summary>
        [DataMember]
        public int CurrentActionProgress { get; set; }


        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigStatusResponse"/> class.
        /// </summary>
        /// <param name="status">The action status.</param>
        /// <param name="componentName">Name of the component being counted in discover mode.</param>
        /// <param name="currentActionProgress">The current action progress.</param>
        public BackupConfigStatusResponse(BackupConfigActionStatus status, string componentName, int currentActionProgress)
        {
            ActionStatus = status;
            // May be null or empty because it is stored as given, and only the constructor sets it
            // since the setter is private.
            ComponentName = componentName;
            // Stored without any range check, so the receiver gets exactly the number the sender
            // passed.
            CurrentActionProgress = currentActionProgress;
        }

        #endregion

        #region Object members

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the type name is returned; status, component and progress are not included.
            return this.GetType().Name;
        }

        #endregion

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            // Dispatches to the visitor overload for status responses; a null visitor throws
            // first.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
