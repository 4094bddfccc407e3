using System;
using System.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    public partial class ConfigurationDataSet
    {
        public partial class HardwareRow
        {
            /// <summary>
            /// The camera data with the %username% and %password% placeholders replaced by the given
            /// login, as the hardware setup fills in a hosted hardware's custom driver data.
            /// </summary>
            public string ResolveCameraData(string userName, string password)
            {
                if (IsCameraDataNull())
                {
                    return null;
                }
                return CameraData.Replace("%username%", userName).Replace("%password%", password);
            }
        }

        public partial class RecorderPluginRecorderDataTable
        {
            /// <summary>
            /// The recorder plug-in rows of one recorder.
            /// </summary>
            public RecorderPluginRecorderRow[] FindByRecorder(Guid recorderId)
            {
                string id = recorderId.ToString();
                return this.Where(r => r.RowState != System.Data.DataRowState.Deleted && string.Equals(r.IDRecorder, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }
    }
}
