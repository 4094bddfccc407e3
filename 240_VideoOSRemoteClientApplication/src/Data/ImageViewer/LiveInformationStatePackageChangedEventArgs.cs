using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Event argument class for LiveInformationState package changed event.
    /// </summary>
    public class LiveInformationStatePackageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the live information state package.
        /// </summary>
        public string LiveInformationPackage { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LiveInformationStatePackageChangedEventArgs" /> class
        /// </summary>
        /// <param name="liveInformationPackage">The live information state package.</param>
        public LiveInformationStatePackageChangedEventArgs(string liveInformationPackage)
        {
            // The package is stored as received. It is not parsed or null-checked, so consumers
            // must handle a null or empty value.
            this.LiveInformationPackage = liveInformationPackage;
        }
    }
}
