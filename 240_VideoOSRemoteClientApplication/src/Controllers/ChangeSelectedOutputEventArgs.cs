using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Event with Output reference
    /// </summary>
    public class ChangeSelectedOutputEventArgs : EventArgs
    {
        /// <summary>
        /// Selected Output Id
        /// </summary>
        protected Guid _outputId;

        /// <summary>
        /// Event with Output reference
        /// </summary>
        /// <param name="outputId">Output ID</param>
        public ChangeSelectedOutputEventArgs(Guid outputId)
        {
            _outputId = outputId;
        }

        /// <summary>
        /// Output ID
        /// </summary>
        public virtual Guid OutputId
        {
            get { return _outputId; }
            // Settable, so a handler can change the id. Later handlers see the changed value.
            set { _outputId = value; }
        }
    }
}
