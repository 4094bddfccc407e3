using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    using VideoOS.Management.Common;
    using System;
    using System.Xml.Serialization;
    
    
    // ServiceModel Version: 4.0.0.0
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IViewerClientService")]
    public interface IViewerClientService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoW" +
            "alls", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallInfo[] QueryVideoWalls();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoW" +
            "allById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallInfo QueryVideoWallById(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoW" +
            "allByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideo" +
            "WallByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallInfo QueryVideoWallByName(string videoWallName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "Wall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "WallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "WallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallInfo CreateVideoWall(string name, string description, VideoWallOptions videoWallOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "Wall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "WallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "WallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallInfo UpdateVideoWall(string videoWallId, string name, string description, VideoWallOptions videoWallOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWall", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWallResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWallVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteVideoWall(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresets", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallPresetInfo[] QueryVideoWallPresets(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallPresetInfo QueryVideoWallPresetById(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryVideoWal" +
            "lPresetByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallPresetInfo QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "WallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "WallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateVideo" +
            "WallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallPresetInfo CreateVideoWallPreset(string videoWallId, string name, string description, VideoWallPresetOptions videoWallPresetOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "WallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "WallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateVideo" +
            "WallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoWallPresetInfo UpdateVideoWallPreset(string videoWallPresetId, string name, string description, VideoWallPresetOptions videoWallPresetOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteVide" +
            "oWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteVideoWallPreset(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ActivateVi" +
            "deoWallPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ActivateVi" +
            "deoWallPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ActivateVi" +
            "deoWallPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ActivateVideoWallPreset(string videoWallPresetId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rs", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo[] QueryMonitors(string videoWallId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo QueryMonitorById(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo QueryMonitorByName(string videoWallName, string monitorName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMonito" +
            "r", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMonito" +
            "rResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateMonito" +
            "rVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo CreateMonitor(string videoWallId, string name, string description, MonitorOptions monitorOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "r", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "rResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "rVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo UpdateMonitor(string monitorId, string name, string description, string viewId, MonitorOptions monitorOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteM" +
            "onitor", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteM" +
            "onitorResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteM" +
            "onitorVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteMonitor(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayout" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayout" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyLayout" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo ApplyLayout(string monitorId, string layoutId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asAndLayoutToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asAndLayoutToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyCamer" +
            "asAndLayoutToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewI" +
            "temXmlsToMonitorView", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewI" +
            "temXmlsToMonitorViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewI" +
            "temXmlsToMonitorViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorInfo ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresets", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresetsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresetsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorPresetInfo[] QueryMonitorPresets(string monitorId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresetByName", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresetByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryMonito" +
            "rPresetByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorPresetInfo QueryMonitorPresetByName(string monitorId, string videoWallPresetName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "rPreset", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "rPresetResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateMonito" +
            "rPresetVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        MonitorPresetInfo UpdateMonitorPreset(string monitorPresetId, string definitionXml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "youts", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "youtsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "youtsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewLayoutInfo[] QueryViewLayouts(string parentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "yout", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "youtResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewLa" +
            "youtVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewLayoutInfo QueryViewLayout(string parentId, string viewLayoutName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViews" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViews" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViews" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo[] QueryViews(string viewGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewById" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewById" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewById" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo QueryViewById(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewByNa" +
            "me", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewByNa" +
            "meResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewByNa" +
            "meVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo QueryViewByName(string parentId, string viewName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateView" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateView" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/CreateView" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo CreateView(string viewGroupId, string name, string description, string definitionXml, ViewOptions viewOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateView" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateView" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateView" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo UpdateView(string viewId, string name, string description, string definitionXml, ViewOptions viewOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteView" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteView" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/DeleteView" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteView(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo ClearView(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewTo" +
            "View", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewTo" +
            "ViewResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ApplyViewTo" +
            "ViewVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewInfo ApplyViewToView(string sourceViewId, string destinationViewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "ems", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "emsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "emsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewItemInfo[] QueryViewItems(string viewId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "emById", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "emByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/QueryViewIt" +
            "emByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewItemInfo QueryViewItemById(string viewItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateViewIt" +
            "em", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateViewIt" +
            "emResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/UpdateViewIt" +
            "emVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewItemInfo UpdateViewItem(string viewItemId, string definitionXml, ViewItemOptions viewItemOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "Item", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "ItemResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ClearView" +
            "ItemVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ViewItemInfo ClearViewItem(string viewItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeView" +
            "ItemId", ReplyAction="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeView" +
            "ItemIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/ViewerClientService/2008/03/Vmo/01/IViewerClientService/ChangeView" +
            "ItemIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ChangeViewItemId(string existingId, string newId);
    }
}
