using System;
using System.Drawing;
using VideoOS.Common.Integration;
using VideoOS.LogViewer.Oem;

namespace VideoOS.Administration.AddIn.LogAddIn
{
    /// <inheritdoc cref="IOemResourceHandler" />
    internal class LogViewerOemResourceHandler : IOemResourceHandler
    {
        /// <summary>
        /// Both properties read through to this on every call, so nothing is copied when the
        /// handler is built.
        /// </summary>
        private readonly IManagerResources _managerResources;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogViewerOemResourceHandler"/> class.
        /// </summary>
        /// <param name="managerResources">Application manager resources.</param>
        /// <exception cref="ArgumentNullException"><paramref name="managerResources"/> is null.</exception>
        public LogViewerOemResourceHandler(IManagerResources managerResources)
        {
            // Null is rejected here so it fails at construction, not on the first name or icon
            // read.
            if (managerResources == null) throw new ArgumentNullException(nameof(managerResources));
            _managerResources = managerResources;
        }

        /// <inheritdoc/>
        public string ApplicationNameShort => _managerResources.ApplicationNameShort;
        /// <inheritdoc/>
        public Icon ApplicationIcon => _managerResources.ApplicationIcon;
    }
}
