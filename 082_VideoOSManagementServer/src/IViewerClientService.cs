using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF contract for video walls, monitors and views. The namespace string is the contract
    /// identity on the wire, so renaming or moving operations breaks existing clients.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/ViewerClientService/2008/03/Vmo/01")]
    internal interface IViewerClientService
    {
        #region ViewGroup support

        /// <summary>
        /// Queries video walls
        /// </summary>
        /// <returns>collection of VideoWallOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallOld[] QueryVideoWalls();

        /// <summary>
        /// Queries video wall instance by id
        /// </summary>
        /// <param name="videoWallId">video wall id</param>
        /// <returns>instance of VideoWallOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallOld QueryVideoWallById(string videoWallId);

        /// <summary>
        /// Queries video wall instance by name
        /// </summary>
        /// <param name="videoWallName">video wall name</param>
        /// <returns>instance of VideoWallOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallOld QueryVideoWallByName(string videoWallName);

        /// <summary>
        /// Add new VideoWall to System
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="videoWallOptions">additional properties</param>
        /// <returns>instance of new VideoWallOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallOld CreateVideoWall(string name, string description, VideoWallOptions videoWallOptions);

        /// <summary>
        /// Update VideoWall configuration
        /// </summary>
        /// <param name="videoWallId">video wall Id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="videoWallOptions">additional properties</param>
        /// <returns>updated VideoWallOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallOld UpdateVideoWall(string videoWallId, string name, string description,
                                      VideoWallOptions videoWallOptions);

        /// <summary>
        /// Delete the specified VideoWall
        /// </summary>
        /// <param name="videoWallId">video wall id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteVideoWall(string videoWallId);

        ///<summary>
        /// Queries video wall presets associated with the specified videoWall
        /// </summary>
        /// <param name="videoWallId">parent video wall id</param>
        /// <returns>collection of VideoWallPresetOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallPresetOld[] QueryVideoWallPresets(string videoWallId);

        /// <summary>
        /// Queries video wall preset by id
        /// </summary>
        /// <param name="videoWallPresetId">video wall Preset Id</param>
        /// <returns>instance of VideoWallPresetOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallPresetOld QueryVideoWallPresetById(string videoWallPresetId);

        /// <summary>
        /// Query videowall preset by name
        /// </summary>
        /// <param name="videoWallName">video wall name</param>
        /// <param name="videoWallPresetName">videowallpreset name</param>
        /// <returns>instance of VideoWallPresetOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallPresetOld QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName);

        /// <summary>
        /// Create VideoWall preset
        /// </summary>
        /// <param name="videoWallId">videowall Id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="videoWallPresetOptions">additional properties</param>
        /// <returns>instance of new VideoWallPresetOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallPresetOld CreateVideoWallPreset(string videoWallId, string name, string description,
                                              VideoWallPresetOptions videoWallPresetOptions);

        /// <summary>
        /// Update VideoWall preset configuration
        /// </summary>
        /// <param name="videoWallPresetId">VideoWall Preset id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="videoWallPresetOptions">additional properties</param>
        /// <returns>updated VideoWallPresetOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        VideoWallPresetOld UpdateVideoWallPreset(string videoWallPresetId, string name, string description,
                                              VideoWallPresetOptions videoWallPresetOptions);

        /// <summary>
        /// Delete the specified video wall preset
        /// </summary>
        /// <param name="videoWallPresetId">video wall presetid</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteVideoWallPreset(string videoWallPresetId);

        /// <summary>
        /// Activates the preset for all the monitors in the video wall
        /// </summary>
        /// <param name="videoWallPresetId">video wall preset id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ActivateVideoWallPreset(string videoWallPresetId);

        /// <summary>
        /// Queries monitors associated with the specified videoWall
        /// </summary>
        /// <param name="videoWallId">parent video Wall id</param>
        /// <returns>collection of MonitorOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld[] QueryMonitors(string videoWallId);

        /// <summary>
        /// Query monitor by id
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <returns>instance of MonitorOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld QueryMonitorById(string monitorId);

        /// <summary>
        /// Query monitor by name
        /// </summary>
        /// <param name="videoWallName">VideoWall name</param>
        /// <param name="monitorName">Monitor name</param>
        /// <returns>instance of MonitorOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld QueryMonitorByName(string videoWallName, string monitorName);

        /// <summary>
        /// Create Monitor
        /// </summary>
        /// <param name="videoWallId">video wall id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="monitorOptions">additional properties</param>
        /// <returns>instance of new MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld CreateMonitor(string videoWallId, string name, string description, MonitorOptions monitorOptions);

        /// <summary>
        /// Update monitor configuration
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="viewId">view id</param>
        /// <param name="monitorOptions">additional properties</param>
        /// <returns>updated MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld UpdateMonitor(string monitorId, string name, string description, string viewId,
                              MonitorOptions monitorOptions);

        /// <summary>
        /// Delete the specified Monitor
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteMonitor(string monitorId);

        /// <summary>
        /// Applies the specified layout to the view
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="layoutId">Layout Id</param>
        /// <returns>updated MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld ApplyLayout(string monitorId, string layoutId);

        /// <summary>
        /// Applies cameras to the monitor view starting at the specified position
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="cameras">non case-sensitive list of camerapaths to apply to view (takes precedency over CameraGroups)</param>
        /// <param name="cameraGroups">case-insensitive list of camerapaths to apply to view</param>
        /// <param name="fromPosition">position in view ([0..]) where to apply to view</param>
        /// <returns>updated MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups,
                                          int fromPosition);

        /// <summary>
        /// Applies cameras to the monitor view starting at the specified position with the specified layout
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="cameras">non case-sensitive list of camerapaths to apply to view (takes precendency over CameraGroups)</param>
        /// <param name="cameraGroups">case-insensitive list of camerapaths to apply to view</param>
        /// <param name="fromPosition">position in view ([0..]) where to apply to view</param>
        /// <param name="layoutId">layout Id</param>
        /// <returns>updated MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups,
                                                   int fromPosition, string layoutId);

        /// <summary>
        /// Applies ViewItemXMLs to the monitor view starting at the specified position
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="viewItemXmls">list of viewItemXmls to apply to view</param>
        /// <param name="fromPosition">position in view ([0..]) where to apply to view</param>
        /// <returns>updated MonitorOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorOld ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls,
                                               int fromPosition);

        /// <summary>
        /// Queries monitor presets associated with the specified monitor
        /// </summary>
        /// <param name="monitorId">parent monitor id</param>
        /// <returns>collection of MonitorPresetOld with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorPresetOld[] QueryMonitorPresets(string monitorId);

        /// <summary>
        /// Queries monitor preset instance by name
        /// </summary>
        /// <param name="monitorId">monitor id</param>
        /// <param name="videoWallPresetName">videowallpreset name</param>
        /// <returns>instance of MonitorPresetOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorPresetOld QueryMonitorPresetByName(string monitorId, string videoWallPresetName);

        /// <summary>
        /// Update MonitorPresets assigned to the monitor (Linked the Video Wall Preset to the Port)
        /// </summary>
        /// <param name="monitorPresetId">monitor preset id</param>
        /// <param name="definitionXml">video wall to define the content of the preset</param> 
        ///     <videoWallPreset id="2c915446-99a8-4712-8ad0-720e1808b691" name="" description="" type="7902a967-f5ed-440d-8568-479ec98c0dac">
        ///       <videoWallModule id="eddce88b-2d2a-4f76-97b6-08b19b508787" name="Module 1" description="">
        ///         <monitor id="83c95cd6-64e3-443b-8c70-9ae2d967b932" name="Preview Monitor" description="Preview monitors for recorders">
        ///           <port number="0" type="MonitorView">
        ///             <view id="00000000-0000-0000-0000-000000000000" />
        ///           </port>
        ///         </monitor>
        ///         <monitor id="0c4962d1-4453-4110-b31d-90f25fc8c9a4" name="Display Monitor" description="Monitor display from recorders">
        ///           <port number="0" type="MonitorView">
        ///             <view id="f42048cc-3694-4816-a21b-586777bfbf82">
        ///               <viewLayout type="1x1" />
        ///               <viewItem id="004100f9-f45d-4f4c-ab00-2d6ac43b72b8" />
        ///             </view>
        ///           </port>
        ///         </monitor>
        ///       </videoWallModule>
        ///     </videoWallPreset>
        /// <returns>updated instance of MonitorPresetOld with all properties of the assigned video wall preset</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        MonitorPresetOld UpdateMonitorPreset(string monitorPresetId, string definitionXml);

        #endregion

        #region Views support

        /// <summary>
        /// Queries view layouts associated with the specified parent (default layouts if parentId is null)
        /// </summary>
        /// <param name="parentId">optional parent server object</param>
        /// <returns>collection of ViewLayoutOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewLayoutOld[] QueryViewLayouts(string parentId);

        /// <summary>
        /// Queries view layout associated with the specified parent by name (default layouts if parentId is null)
        /// </summary>
        /// <param name="parentId">optional parent server object</param>
        /// <param name="viewLayoutName">name</param>
        /// <returns>instance of ViewLayoutOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewLayoutOld QueryViewLayout(string parentId, string viewLayoutName);

        /// <summary>
        /// Queries views associated with the specified viewGroup
        /// </summary>
        /// <param name="viewGroupId">view group id</param>
        /// <returns>collection of ViewOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld[] QueryViews(string viewGroupId);

        /// <summary>
        /// Queries view instance by viewId
        /// </summary>
        /// <param name="viewId">view id</param>
        /// <returns>instance of ViewOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld QueryViewById(string viewId);

        /// <summary>
        /// Queries view by name and parent group
        /// </summary>
        /// <param name="parentId">parent group Id</param>
        /// <param name="viewName">view name</param>
        /// <returns>instance of ViewOld with properties. null if not found.</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld QueryViewByName(string parentId, string viewName);

        /// <summary>
        /// Create View in the specified ViewGroup
        /// </summary>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="definitionXml">xml string containing the view layout and items</param>
        /// <param name="viewOptions">additional properties</param>
        /// <returns>created ViewOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld CreateView(string viewGroupId, string name, string description, string definitionXml,
                        ViewOptionsOld viewOptions);

        /// <summary>
        /// Update view
        /// </summary>
        /// <param name="viewId">view Id</param>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="definitionXml">xml string containing the view layout and items</param>
        /// <param name="viewOptions">additional properties</param>
        /// <returns>updated ViewOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld UpdateView(string viewId, string name, string description, string definitionXml, ViewOptionsOld viewOptions);

        /// <summary>
        /// Delete the specified view
        /// </summary>
        /// <param name="viewId">view id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteView(string viewId);

        /// <summary>
        /// Clear the view
        /// </summary>
        /// <param name="viewId">view id</param>
        /// <returns>result after apply</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld ClearView(string viewId);

        /// <summary>
        /// Applies the view to another view
        /// </summary>
        /// <param name="sourceViewId">Source view id</param>
        /// <param name="destinationViewId">Destination view id</param>
        /// <returns>result after apply</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewOld ApplyViewToView(string sourceViewId, string destinationViewId);

        /// <summary>
        /// Queries a view's ViewItems based on the specified viewId
        /// </summary>
        /// <param name="viewId">view Id</param>
        /// <returns>collection of ViewItemOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewItemOld[] QueryViewItems(string viewId);

        /// <summary>
        /// Queries a view's ViewItem based on the specified Id
        /// </summary>
        /// <param name="viewItemId">specific viewItem id</param>
        /// <returns>instance of ViewItemOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewItemOld QueryViewItemById(string viewItemId);

        /// <summary>
        /// Update view item
        /// </summary>
        /// <param name="viewItemId">view item Id</param>
        /// <param name="definitionXml">definition xml for the view item</param>
        /// <param name="viewItemOptions">additional properties</param>
        /// <returns>updated ViewItemOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewItemOld UpdateViewItem(string viewItemId, string definitionXml, ViewItemOldOptions viewItemOptions);

        /// <summary>
        /// Clear the view item
        /// </summary>
        /// <param name="viewItemId">view item id</param>
        /// <returns>result after apply</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        ViewItemOld ClearViewItem(string viewItemId);

        /// <summary>
        /// Change the viewItemId
        /// </summary>
        /// <param name="existingId">existing viewitem id</param>
        /// <param name="newId">desired new viewitem id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ChangeViewItemId(string existingId, string newId);

        #endregion
    }
}
