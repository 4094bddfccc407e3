/*
 * Map-level calls on the client side, each given as a Task-returning method and a blocking method
 * that take one parameter contract and return its response contract. AddMap, BrowseMaps and
 * DeleteMap carry System.Obsolete in both forms, which leaves UpdateMap and GetMap as the unmarked
 * map calls. Like the layer client, it extends System.IDisposable.
 */
namespace VideoOS.GisMapCommunication.Map {
    public partial interface IMapClient: IClientBase, System.IDisposable {
        
        /// <summary>
        /// The attribute is set without the error flag, so calls still compile and only raise a
        /// compiler warning. The same message is repeated on each marked method.
        /// </summary>
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.AddMapResp> AddMapAsync(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters);
        
        /// <summary>
        /// Not marked obsolete in either its async or its blocking form.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.UpdateMapResp> UpdateMapAsync(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters);
        
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp> BrowseMapsAsync(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.GetMapResp> GetMapAsync(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters);
        
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        System.Threading.Tasks.Task<VideoOS.GisMapSharedData.DataContracts.DeleteMapResp> DeleteMapAsync(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters);
        
        /// <summary>
        /// The blocking forms repeat the Obsolete marks of their async twins, so switching to the
        /// other form does not clear the warning.
        /// </summary>
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        VideoOS.GisMapSharedData.DataContracts.AddMapResp AddMap(VideoOS.GisMapSharedData.DataContracts.AddMapParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.UpdateMapResp UpdateMap(VideoOS.GisMapSharedData.DataContracts.UpdateMapParams parameters);
        
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        VideoOS.GisMapSharedData.DataContracts.BrowseMapsResp BrowseMaps(VideoOS.GisMapSharedData.DataContracts.BrowseMapsParams parameters);
        
        VideoOS.GisMapSharedData.DataContracts.GetMapResp GetMap(VideoOS.GisMapSharedData.DataContracts.GetMapParams parameters);
        
        [System.Obsolete(@"Method will be removed from the IMapClient in 2021R2.")]
        VideoOS.GisMapSharedData.DataContracts.DeleteMapResp DeleteMap(VideoOS.GisMapSharedData.DataContracts.DeleteMapParams parameters);
    }
}
