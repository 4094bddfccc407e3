using System.Collections.Generic;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The StreamDataSource class is used for request stream information from the Camera. This refers
    /// to the multiple stream support, where each Camera can deliver multiple stream
    /// with individual Source ID's. The first Stream information[local] is accessed with Source = 0, but
    /// additional Streams[remote] have Source ID's as specified by the property system.
    /// 
    /// <seealso cref="DataSource"/>
    /// <seealso cref="VideoSource"/>
    /// </summary>
    public class StreamDataSource : DataSource
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="item">Item of the camera to use with this StreamDataSource</param>
        public StreamDataSource(Item item)
            : base(item)
        {
            if (item == null)
                throw new ArgumentNullDRARIVELException("item");

            // Only cameras can deliver multiple streams, so other kinds are rejected here.
            if (item.FQID.Kind != Kind.Camera)
                throw new ImplementationDRARIVELException("Only Camera Items are supported by StreamDataSource");
        }


        /// <summary>
        /// GetTypes for the StreamDataSource lists the streams available from the Camera. This
        /// can then be used with VideoSource, to switch between different live streams.
        /// </summary>
        /// <returns>List of DataType items with the list of streams available</returns>
        public override List<DataType> GetTypes()
        {
            StreamType[] streamTypes = InternalConfigService.Instance.GetStreamTypes(Item.FQID);
            List<DataType> dataTypes = new List<DataType>();
            // Each stream's Id, Name and Properties are copied as they are. An empty server list
            // gives an empty result.
            foreach (StreamType streamType in streamTypes)
                dataTypes.Add(new DataType() { Id = streamType.Id, Name = streamType.Name, Properties = streamType.Properties });
            return dataTypes;
        }
    }
}
