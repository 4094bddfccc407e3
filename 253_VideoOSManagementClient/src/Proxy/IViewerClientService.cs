namespace VideoOS.Management.Client.Proxy {
    
    
    /// <summary>
    ///Client proxy for ViewerClient services
    ///</summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IViewerClientService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IViewerClientService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWalls", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallInfo[] QueryVideoWalls();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallInfo QueryVideoWallById(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallInfo QueryVideoWallByName(string videoWallName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallInfo CreateVideoWall(string name, string description, VideoOS.Management.Client.Proxy.VideoWallOptions videoWallOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallInfo UpdateVideoWall(string videoWallId, string name, string description, VideoOS.Management.Client.Proxy.VideoWallOptions videoWallOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteVideoWall(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresets", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallPresetInfo[] QueryVideoWallPresets(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallPresetInfo QueryVideoWallPresetById(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVid" +
            "eoWallPresetByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallPresetInfo QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVid" +
            "eoWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallPresetInfo CreateVideoWallPreset(string videoWallId, string name, string description, VideoOS.Management.Client.Proxy.VideoWallPresetOptions videoWallPresetOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVid" +
            "eoWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.VideoWallPresetInfo UpdateVideoWallPreset(string videoWallPresetId, string name, string description, VideoOS.Management.Client.Proxy.VideoWallPresetOptions videoWallPresetOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVid" +
            "eoWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteVideoWallPreset(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/Activate" +
            "VideoWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/Activate" +
            "VideoWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/Activate" +
            "VideoWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ActivateVideoWallPreset(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itors", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo[] QueryMonitors(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo QueryMonitorById(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo QueryMonitorByName(string videoWallName, string monitorName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMon" +
            "itor", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMon" +
            "itorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMon" +
            "itorVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo CreateMonitor(string videoWallId, string name, string description, VideoOS.Management.Client.Proxy.MonitorOptions monitorOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itor", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itorVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo UpdateMonitor(string monitorId, string name, string description, string viewId, VideoOS.Management.Client.Proxy.MonitorOptions monitorOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteMon" +
            "itor", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteMon" +
            "itorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteMon" +
            "itorVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteMonitor(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayout", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayoutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayo" +
            "utVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo ApplyLayout(string monitorId, string layoutId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sAndLayoutToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sAndLayoutToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamera" +
            "sAndLayoutToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyView" +
            "ItemXmlsToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyView" +
            "ItemXmlsToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyView" +
            "ItemXmlsToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorInfo ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresets", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresetsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresetsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorPresetInfo[] QueryMonitorPresets(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresetByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresetByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMon" +
            "itorPresetByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorPresetInfo QueryMonitorPresetByName(string monitorId, string videoWallPresetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itorPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itorPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMon" +
            "itorPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.MonitorPresetInfo UpdateMonitorPreset(string monitorPresetId, string definitionXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayouts", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayoutsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayoutsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewLayoutInfo[] QueryViewLayouts(string parentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayout", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayoutResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wLayoutVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewLayoutInfo QueryViewLayout(string parentId, string viewLayoutName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "ws", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo[] QueryViews(string viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo QueryViewById(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo QueryViewByName(string parentId, string viewName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVie" +
            "w", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVie" +
            "wResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVie" +
            "wVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo CreateView(string viewGroupId, string name, string description, string definitionXml, VideoOS.Management.Client.Proxy.ViewOptions viewOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "w", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "wResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "wVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo UpdateView(string viewId, string name, string description, string definitionXml, VideoOS.Management.Client.Proxy.ViewOptions viewOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVie" +
            "w", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVie" +
            "wResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVie" +
            "wVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteView(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "w", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "wResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "wVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo ClearView(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyVie" +
            "wToView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyVie" +
            "wToViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyVie" +
            "wToViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewInfo ApplyViewToView(string sourceViewId, string destinationViewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItems", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItemsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewItemInfo[] QueryViewItems(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItemById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItemByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVie" +
            "wItemByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewItemInfo QueryViewItemById(string viewItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "wItem", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "wItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVie" +
            "wItemVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewItemInfo UpdateViewItem(string viewItemId, string definitionXml, VideoOS.Management.Client.Proxy.ViewItemOptions viewItemOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "wItem", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "wItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearVie" +
            "wItemVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.ViewItemInfo ClearViewItem(string viewItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeVie" +
            "wItemId", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeVie" +
            "wItemIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeVie" +
            "wItemIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ChangeViewItemId(string existingId, string newId);
    }
}
