using System;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A matrix monitor of the system's configuration.
    /// </summary>
    public class MatrixMonitor
    {
        internal MatrixMonitor(IMatrixMonitorInfo info)
        {
            Guid = info.MatrixMonitorId;
            Name = info.DisplayName;
        }

        public Guid Guid { get; private set; }

        public string Name { get; private set; }
    }
}
