using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Print
{
    /// <summary>
    /// Holds the map model to be printed; this class itself does no printing.
    /// </summary>
    public class MapPrintController
    {
        /// <summary>
        /// Default parameterized constructor, requiring the Map that will be printed.
        /// </summary>
        /// <param name="hostMapModel"></param>
        public MapPrintController(IGisMapModel hostMapModel)
        {
            // A null map is rejected when the controller is created.
            if (hostMapModel == null)
                throw new ArgumentNullException(nameof(hostMapModel));

            Parent = hostMapModel;
        }

        /// <summary>
        /// The IGisMapModel whose contents will be printed.
        /// </summary>
        public IGisMapModel Parent { get; set; }
    }
}
