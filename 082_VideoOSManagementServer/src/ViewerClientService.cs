namespace VideoOS.Management.Server
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using VideoOS.Management.Common;

    /// <summary>
    /// All service methods used by viewer<br/>
    /// Verbosity category: Normal
    /// </summary>
    /// <category>Web Services for Client Applications</category>    
    [ServiceBehavior(
        ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.PerCall, UseSynchronizationContext = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    internal class ViewerClientService : GeminiWebServiceBase, IViewerClientService
    {
        #region VideoWall service methods
        /// <summary>
        /// Query all video walls.
        /// </summary>
        /// <returns>Video wall array. Do not return null.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallOld[] QueryVideoWalls()
        {
            // Every method here follows the same shape: record the name and arguments, call
            // EnterWebMethod, do the work, and pass any exception through HandleException.
            // EnterWebMethod is inside the try, so LeaveWebMethod in finally runs even when
            // EnterWebMethod itself throws.
            try
            {
                // Arguments must be added before EnterWebMethod, which receives this object;
                // arguments added later are not passed to it.
                MethodInformation methodInformation = new MethodInformation("QueryVideoWalls");
                EnterWebMethod(methodInformation);

                return VideoWallOld.QueryVideoWalls(RequestContext);
            }
            catch (Exception ex)
            {
                // HandleException returns the exception to throw, which may be of a different type
                // than the one caught; the caller gets that one.
                throw HandleException(ex);
            }
            finally
            {
                // Runs on success, on failure and on return alike, so each EnterWebMethod is
                // paired with exactly one LeaveWebMethod.
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a video wall with the specified video wall id. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="videoWallId">The id of the video wall to query.</param>
        /// <returns>Video wall, or null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallOld QueryVideoWallById(string videoWallId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryVideoWallById");
                methodInformation.AddParameter("videoWallId", videoWallId);
                EnterWebMethod(methodInformation);

                return VideoWallOld.QueryVideoWall(RequestContext, videoWallId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a video wall with the specified video wall name. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="videoWallName">The name of the video wall to query.</param>
        /// <returns>Video wall, or null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallOld QueryVideoWallByName(string videoWallName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryVideoWallByName");
                methodInformation.AddParameter("videoWallName", videoWallName);
                EnterWebMethod(methodInformation);

                return VideoWallOld.QueryVideoWallByName(RequestContext, videoWallName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Create a video wall. When the video wall has been created, it is always shared for all Smart 
        /// Client users.
        /// </summary>
        /// <param name="name">Video wall name (250 characters or less).  May not be null or empty.</param>
        /// <param name="description">Video wall description (500 characters or less). May not be null.</param>
        /// <param name="videoWallOptions">Options. May not be null.</param>
        /// <returns>Video wall</returns>
        /// <precondition>Options are valid options.</precondition>
        /// <postcondition>Video wall created.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallOld CreateVideoWall(string name, string description, VideoWallOptions videoWallOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("CreateVideoWall");
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("videoWallOptions", videoWallOptions);
                EnterWebMethod(methodInformation);

                // No Id is set; the new wall gets its id from CreateVideoWall, and the caller
                // should read it from the returned object.
                VideoWallOld videoWall = new VideoWallOld()
                {
                    Name = name,
                    Description = description,
                    VideoWallOptions = videoWallOptions
                };
                
                return VideoWallOld.CreateVideoWall(RequestContext, videoWall);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update a video wall with the specified options. 
        /// </summary>
        /// <param name="videoWallId">The id of the video wall to update. May not be null.</param>
        /// <param name="name">New video wall name. May not be null.</param>
        /// <param name="description">New video wall description. May not be null.</param>
        /// <param name="videoWallOptions">Options. May not be null.</param>
        /// <returns>Video wall</returns>
        /// <precondition>videoWallId exists.</precondition>
        /// <precondition>name is a valid name.</precondition>
        /// <precondition>description is a valid description.</precondition>
        /// <precondition>videoWallOptions are valid options.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">When video wall does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified video wall name already exist.</exception>
        /// <postcondition>Video wall updated.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallOld UpdateVideoWall(string videoWallId, string name, string description, VideoWallOptions videoWallOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateVideoWall");
                methodInformation.AddParameter("videoWallId", videoWallId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("videoWallOptions", videoWallOptions);
                EnterWebMethod(methodInformation);

                // Every field is replaced from the arguments; fields not set here keep their
                // default values on the object passed to UpdateVideoWall.
                VideoWallOld videoWall = new VideoWallOld();
                videoWall.Id = videoWallId;
                videoWall.Name = name;
                videoWall.Description = description;
                videoWall.VideoWallOptions = videoWallOptions;

                return VideoWallOld.UpdateVideoWall(RequestContext, videoWall);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Delete a video wall.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall to delete. May not be null.</param>
        /// <precondition>Video wall exists.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">when videowall does not exist.</exception>
        /// <postcondition>Video wall does not exist.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public void DeleteVideoWall(string videoWallId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("DeleteVideoWall");
                methodInformation.AddParameter("videoWallId", videoWallId);
                EnterWebMethod(methodInformation);

                VideoWall.DeleteVideoWall(RequestContext, videoWallId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion VideoWall service methods

        #region VideoWallPreset service methods
        /// <summary>
        /// Query all video wall presets defined for the specified video wall.
        /// </summary>
        /// <param name="videoWallId">Get presets defined in this video wall.  May not be null.</param>
        /// <returns>Video wall preset array. Do not return null.</returns>
        /// <precondition>Video wall exists.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">When video wall does not exist.</exception>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallPresetOld[] QueryVideoWallPresets(string videoWallId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryVideoWallPresets");
                methodInformation.AddParameter("videoWallId", videoWallId);
                EnterWebMethod(methodInformation);

                return VideoWallPresetOld.QueryVideoWallPresets(RequestContext, videoWallId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a video wall preset with the specified video wall preset id. If the specified object does not exist, null is returned. 
        /// </summary>
        /// <param name="videoWallPresetId">The id of the video wall preset. May not be null.</param>
        /// <returns>Video wall preset. Null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallPresetOld QueryVideoWallPresetById(string videoWallPresetId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryVideoWallPresetById");
                methodInformation.AddParameter("videoWallPresetId", videoWallPresetId);
                EnterWebMethod(methodInformation);

                return VideoWallPresetOld.QueryVideoWallPreset(RequestContext, videoWallPresetId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a video wall preset with the specified video wall and video wall preset name. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="videoWallName">The name of the video wall, the video wall preset belongs to. May not be null.</param>
        /// <param name="videoWallPresetName">The name of the video wall preset. May not be null.</param>
        /// <returns>Video wall preset. Null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallPresetOld QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryVideoWallPresetByName");
                methodInformation.AddParameter("videoWallName", videoWallName);
                methodInformation.AddParameter("videoWallPresetName", videoWallPresetName);
                EnterWebMethod(methodInformation);

                return VideoWallPresetOld.QueryVideoWallPresetByName(RequestContext, videoWallName, videoWallPresetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Create a video wall preset. 
        /// </summary>
        /// <param name="videoWallId">The id of the video wall the video wall preset should belong to. May not be null.</param>
        /// <param name="name">Video wall preset name (250 characters or less).  May not be null or empty.</param>
        /// <param name="description">Video wall preset description (500 characters or less). May not be null.</param>
        /// <param name="videoWallPresetOptions">Options. May not be null.</param>
        /// <returns>Created video wall preset</returns>
        /// <precondition>videoWallId exists.</precondition>
        /// <precondition>name is a valid name.</precondition>
        /// <precondition>description is a valid description.</precondition>
        /// <precondition>videoWallPreset are valid options.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">When video wall does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified video wall preset name already exist.</exception>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallPresetOld CreateVideoWallPreset(string videoWallId, string name, string description, VideoWallPresetOptions videoWallPresetOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("CreateVideoWallPreset");
                methodInformation.AddParameter("videoWallId", videoWallId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("videoWallPresetOptions", videoWallPresetOptions);
                EnterWebMethod(methodInformation);

                // The owning video wall id is passed to CreateVideoWallPreset as its own argument,
                // not set on the preset object.
                VideoWallPresetOld videoWallPreset = new VideoWallPresetOld()
                {
                    Name = name,
                    Description = description,
                    VideoWallPresetOptions = videoWallPresetOptions
                };
                
                return VideoWallPresetOld.CreateVideoWallPreset(RequestContext, videoWallId, videoWallPreset);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update a video wall preset with the specified options.
        /// </summary>
        /// <param name="videoWallPresetId">The id of the video wall preset to update. May not be null.</param>
        /// <param name="name">New video wall preset name. May not be null.</param>
        /// <param name="description">New video wall preset description. May not be null.</param>
        /// <param name="videoWallPresetOptions">Options. May not be null.</param>
        /// <returns>Video wall preset</returns>
        /// <precondition>videoWallpresetId exists.</precondition>
        /// <precondition>name is a valid name.</precondition>
        /// <precondition>description is a valid description.</precondition>
        /// <precondition>videoWallPresetOptions are valid options.</precondition>
        /// <exception cref="VideoWallPresetIdNotFoundException">When video wall preset does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified video wall preset name already exist.</exception>
        /// <postcondition>Video wall preset updated.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" />
        /// </permissionschema>
        /// </rights>        
        public VideoWallPresetOld UpdateVideoWallPreset(string videoWallPresetId, string name, string description, VideoWallPresetOptions videoWallPresetOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateVideoWallPreset");
                methodInformation.AddParameter("videoWallPresetId", videoWallPresetId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("videoWallPresetOptions", videoWallPresetOptions);
                EnterWebMethod(methodInformation);

                // Name, description and options are all taken from the arguments, so a caller that
                // wants to keep a value must send the current one.
                VideoWallPresetOld videoWallPreset = new VideoWallPresetOld();
                videoWallPreset.Id = videoWallPresetId;
                videoWallPreset.Name = name;
                videoWallPreset.Description = description;
                videoWallPreset.VideoWallPresetOptions = videoWallPresetOptions;

                return VideoWallPresetOld.UpdateVideoWallPreset(RequestContext, videoWallPreset);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Delete a video wall preset.
        /// </summary>
        /// <param name="videoWallPresetId">Id of the video wall preset to delete. May not be null.</param>
        /// <precondition>Video wall preset exists.</precondition>
        /// <exception cref="VideoWallPresetIdNotFoundException">when video wall preset does not exist.</exception>
        /// <postcondition>Video wall preset does not exist.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallPresetId" />
        /// </permissionschema>
        /// </rights>        
        public void DeleteVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("DeleteVideoWallPreset");
                methodInformation.AddParameter("videoWallPresetId", videoWallPresetId);
                EnterWebMethod(methodInformation);

                VideoWallPresetOld.DeleteVideoWallPreset(RequestContext, videoWallPresetId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Activate a video wall preset for all monitors of a video wall. 
        /// </summary>
        /// <param name="videoWallPresetId">The id of the video wall preset to update. May not be null.</param>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallPresetId" />
        /// </permissionschema>
        /// </rights>        
        public void ActivateVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ActivateVideoWallPreset");
                methodInformation.AddParameter("videoWallPresetId", videoWallPresetId);
                EnterWebMethod(methodInformation);

                // Only the preset id is sent; the wall and monitors it affects are found from that
                // id.
                VideoWallPresetOld.ActivateVideoWallPreset(RequestContext, videoWallPresetId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion VideoWallPreset service methods

        #region Monitor service methods
        /// <summary>
        /// Query all monitors defined for the specified video wall.
        /// </summary>
        /// <param name="videoWallId">Get monitors defined in this video wall.  May not be null.</param>
        /// <returns>Monitor array. Do not return null.</returns>
        /// <precondition>Video wall exists.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">When video wall does not exist.</exception>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public MonitorOld[] QueryMonitors(string videoWallId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryMonitors");
                methodInformation.AddParameter("videoWallId", videoWallId);
                EnterWebMethod(methodInformation);

                return MonitorOld.QueryMonitors(RequestContext, videoWallId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a monitor with the specified monitor id. If the specified object does not exist, null is returned. 
        /// </summary>
        /// <param name="monitorId">The id of the monitor. May not be null.</param>
        /// <returns>Monitor. Null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public MonitorOld QueryMonitorById(string monitorId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryMonitorById");
                methodInformation.AddParameter("monitorId", monitorId);
                EnterWebMethod(methodInformation);

                return MonitorOld.QueryMonitor(RequestContext, monitorId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a monitor with the specified video wall and monitor name. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="videoWallName">The name of the video wall the monitor belongs to. May not be null.</param>
        /// <param name="monitorName">The name of the monitor. May not be null.</param>
        /// <returns>Monitor. Null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" />
        /// </permissionschema>
        /// </rights>        
        public MonitorOld QueryMonitorByName(string videoWallName, string monitorName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryMonitorByName");
                methodInformation.AddParameter("videoWallName", videoWallName);
                methodInformation.AddParameter("monitorName", monitorName);
                EnterWebMethod(methodInformation);

                return MonitorOld.QueryMonitorByName(RequestContext, videoWallName, monitorName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Create a monitor. When the monitor has been created, it is always shared for all Smart 
        /// Client users.
        /// </summary>
        /// <param name="videoWallId">The id of the video wall the monitor should belong to. May not be null.</param>
        /// <param name="name">Monitor name (250 characters or less).  May not be null or empty.</param>
        /// <param name="description">Monitor description (500 characters or less). May not be null.</param>
        /// <param name="monitorOptions">Options. May not be null.</param>
        /// <returns>Created monitor</returns>
        /// <precondition>videoWallId exists.</precondition>
        /// <precondition>name is a valid name.</precondition>
        /// <precondition>description is a valid description.</precondition>
        /// <precondition>monitor are valid options.</precondition>
        /// <exception cref="VideoWallIdNotFoundException">When video wall does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified monitor name already exist.</exception>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="videoWallId" />
        /// </permissionschema>
        /// </rights>        
        public MonitorOld CreateMonitor(string videoWallId, string name, string description, MonitorOptions monitorOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("CreateMonitor");
                methodInformation.AddParameter("videoWallId", videoWallId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("monitorOptions", monitorOptions);
                EnterWebMethod(methodInformation);

                // The owning video wall id is passed to CreateMonitor as its own argument, not set
                // on the monitor object.
                MonitorOld monitor = new MonitorOld()
                {
                    Name = name,
                    Description = description,
                    MonitorOptions = monitorOptions
                };
                
                return MonitorOld.CreateMonitor(RequestContext, videoWallId, monitor);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update a monitor with the specified options.
        /// </summary>
        /// <param name="monitorId">The id of the monitor to update. May not be null.</param>
        /// <param name="name">New monitor name. May not be null.</param>
        /// <param name="description">New monitor description. May not be null.</param>
        /// <param name="viewId">Id of the view assigned to this monitor. Optional.</param>
        /// <param name="monitorOptions">Options. May not be null.</param>
        /// <returns>Monitor</returns>
        /// <precondition>monitorId exists.</precondition>
        /// <precondition>name is a valid name.</precondition>
        /// <precondition>description is a valid description.</precondition>
        /// <precondition>viewId exists if specified.</precondition>
        /// <precondition>monitorOptions are valid options.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified monitor name already exist.</exception>
        /// <exception cref="ViewIdNotFoundException">When ViewId does not exist.</exception>
        /// <postcondition>Monitor updated.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" />
        /// </permissionschema>
        /// </rights>        
        public MonitorOld UpdateMonitor(string monitorId, string name, string description, string viewId, MonitorOptions monitorOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateMonitor");
                methodInformation.AddParameter("monitorId", monitorId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("viewId", viewId);
                methodInformation.AddParameter("monitorOptions", monitorOptions);
                EnterWebMethod(methodInformation);

                MonitorOld monitor = new MonitorOld();
                monitor.Id = monitorId;
                monitor.Name = name;
                monitor.Description = description;
                monitor.MonitorOptions = monitorOptions;

                // The view id is optional, so null is copied through as is, unlike the other
                // fields.
                monitor.ViewId = viewId;

                return MonitorOld.UpdateMonitor(RequestContext, monitor);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Delete a monitor.
        /// </summary>
        /// <param name="monitorId">Id of the monitor to delete. May not be null.</param>
        /// <precondition>Monitor exists.</precondition>
        /// <exception cref="MonitorIdNotFoundException">when monitor does not exist.</exception>
        /// <exception cref="RemoveNonExistingMonitorException">When the monitor security object does not exist.</exception>
        /// <postcondition>Monitor does not exist.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" resourceId="monitorId" />
        /// </permissionschema>
        /// </rights>        
        public void DeleteMonitor(string monitorId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("DeleteMonitor");
                methodInformation.AddParameter("monitorId", monitorId);
                EnterWebMethod(methodInformation);

                // The id is passed by ref, so the value checked here is the one used for the wall
                // lookup and the delete below; keep this check before GetIdFromMonitorId.
                Validation.CheckObjectId(ref monitorId, "monitorId", false);
                // The permission check below is made against the video wall that owns the monitor,
                // not against the monitor id itself.
                string videoWallId = VideoWall.GetIdFromMonitorId(RequestContext, monitorId);
           
                // If the monitor (not the whole videowall) GENERIC_WRITE is not present, the deletion of the monitor should throw exception
                try
                {
                    // A missing security object becomes RemoveNonExistingMonitorException; any
                    // other failure, such as missing rights, passes unchanged to HandleException
                    // in the outer catch.
                    RequestContext.GetService<SecurityManagerService>()
                        .CheckPermission(RequestContext,
                            SecurityNamespaceIdentifier
                                .SmartWall,
                            "GENERIC_WRITE",
                            videoWallId);
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    //insufficiant rights will be thrown as other type of exception further down
                    throw new RemoveNonExistingMonitorException();
                }
                
                // Runs only after the permission check above returns without throwing, so nothing
                // is removed when the check fails.
                MonitorOld.DeleteMonitor(RequestContext, monitorId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Apply a layout to a monitor. 
        /// The chosen layout will replace the monitor assigned views' layout without removing existing videos.
        /// In case the chosen video layout is smaller than the old video layout, videos will be cut off.
        /// In case the chosen video layout is larger than the old video layout, empty video items will be added.
        /// The chosen video layout cannot have a smaller size than the minimum videos per monitor setting
        /// </summary>
        /// <param name="monitorId">The id of the monitor the views layout should change. May not be null.</param>
        /// <param name="layoutId">The id of the layout to apply. May not be null.</param>
        /// <returns>Monitor</returns>
        /// <precondition>monitorId exists.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <exception cref="LayoutIdNotFoundException">When Layout does not exist.</exception>
        /// <postcondition>Monitor updated.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="SmartWall:{monitorId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public MonitorOld ApplyLayout(string monitorId, string layoutId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ApplyLayout");
                methodInformation.AddParameter("monitorId", monitorId);
                methodInformation.AddParameter("layoutId", layoutId);
                EnterWebMethod(methodInformation);

                return MonitorOld.ApplyLayout(RequestContext, monitorId, layoutId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Apply cameras to a monitor view. Anything that exist already in the monitor view become removed. 
        /// </summary>
        /// <param name="monitorId">The id of the monitor the monitor view should change. May not be null.</param>
        /// <param name="cameras">The device paths to cameras or metadata devices to apply. Any may be null.</param>
        /// <param name="cameraGroups">The device paths to groups of cameras and/or metadata devices to apply. Any may be null.</param>
        /// <param name="fromPosition">The CellNumber from where these cameras/cameraGroups should be added. 
        /// Set this to 1 to start in top-left corner, as normal when adding something to a view.</param>
        /// <returns>Monitor</returns>
        /// <precondition>monitorId exists.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <postcondition>Monitor updated.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="SmartWall:{monitorId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public MonitorOld ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ApplyCamerasToMonitorView");
                methodInformation.AddParameter("monitorId", monitorId);
                // Arrays are logged with AddArrayParameter; a null array is still passed on to
                // ApplyCamerasToMonitorView unchanged.
                methodInformation.AddArrayParameter("cameras", cameras);
                methodInformation.AddArrayParameter("cameraGroups", cameraGroups);
                // fromPosition is a cell number where 1 is the top-left cell; it is passed on
                // without a range check here.
                methodInformation.AddParameter("fromPosition", fromPosition);
                EnterWebMethod(methodInformation);

                return MonitorOld.ApplyCamerasToMonitorView(RequestContext, monitorId, cameras, cameraGroups, fromPosition);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Apply cameras and a layout to a monitor view. Anything that exist already in the monitor view becomes removed.
        /// </summary>
        /// <param name="monitorId">The id of the monitor the monitor view should change. May not be null.</param>
        /// <param name="cameras">The device paths to cameras or metadata devices to apply. Any may be null.</param>
        /// <param name="cameraGroups">The device paths to groups of cameras and/or metadata devices to apply. Any may be null.</param>
        /// <param name="fromPosition">The CellNumber from where these cameras/cameraGroups should be added. 
        /// Set this to 1 to start in top-left corner, as normal when adding something to a view.</param>
        /// <param name="layoutId">The id of the layout to apply.</param>
        /// <returns>Monitor</returns>
        /// <precondition>monitorId exists and layoutId exists.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <exception cref="LayoutIdNotFoundException">When Layout does not exist.</exception>
        /// <postcondition>Monitor updated.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="SmartWall:{monitorId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public MonitorOld ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ApplyCamerasAndLayoutToMonitorView");
                methodInformation.AddParameter("monitorId", monitorId);
                methodInformation.AddArrayParameter("cameras", cameras);
                methodInformation.AddArrayParameter("cameraGroups", cameraGroups);
                methodInformation.AddParameter("fromPosition", fromPosition);
                methodInformation.AddParameter("layoutId", layoutId);
                EnterWebMethod(methodInformation);

                // Cameras, groups, start cell and layout all go in one call, so the layout and the
                // new content are set together.
                return MonitorOld.ApplyCamerasAndLayoutToMonitorView(RequestContext, monitorId, cameras, cameraGroups, fromPosition, layoutId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Apply a list of ViewItem xmls to a monitor view. Anything that exist already in the monitor view become removed. 
        /// </summary>
        /// <param name="monitorId">The id of the monitor the monitor view should change. May not be null.</param>
        /// <param name="viewItemXmls">The ViewItem definitions as xml to applyFrom our ViewerClient schema. Each must not be null.</param>
        /// <param name="fromPosition">The CellNumber from where these viewItemXmls should be added. 
        /// Set this to 1 to start in top-left corner, as normal when adding something to a view.</param>
        /// <returns>Monitor</returns>
        /// <precondition>monitorId and all viewItemXmls are valid and exist.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <postcondition>Monitor updated.</postcondition>
        /// <remarks><![CDATA[The ViewItem xml schema: 
        /// <ViewItem>
        ///   <ViewItemOptions>                              - optional options, see EVENTviewcontroller.xsd for more
        ///     <MaintainImageAspectRatio />
        ///     <MotionDetection />
        ///   </ViewItemOptions>
        ///   <CameraReference>                              - either a single camera
        ///     <DevicePath>...</DevicePath>
        ///   </CameraReference>
        ///   <CameraGroupReference>                         - or a group of cameras
        ///     <DevicePath>...</DevicePath>
        ///   </CameraGroupReference>
        /// </ViewItem>]]>
        /// </remarks>
        /// <rights>
        /// <gsaccess id="Administrators" resource="SmartWall:{monitorId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public MonitorOld ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ApplyViewItemXmlsToMonitorView");
                methodInformation.AddParameter("monitorId", monitorId);
                methodInformation.AddArrayParameter("cameras", viewItemXmls);
                methodInformation.AddParameter("fromPosition", fromPosition);
                EnterWebMethod(methodInformation);

                // The xml strings are passed on without parsing here; their form is checked
                // further down.
                return MonitorOld.ApplyViewItemXmlsToMonitorView(RequestContext, monitorId, viewItemXmls, fromPosition);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion Monitor service methods

        #region MonitorPreset service methods
        /// <summary>
        /// Query monitor presets associated with a monitor. 
        /// </summary>
        /// <param name="monitorId">Get presets from this monitor.  May not be null.</param>
        /// <returns>MonitorPreset array. Do not return null.</returns>
        /// <precondition>monitor exists.</precondition>
        /// <exception cref="MonitorIdNotFoundException">When monitor does not exist.</exception>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" resourceId="monitorId" />
        /// </permissionschema>
        /// </rights>        
        public MonitorPresetOld[] QueryMonitorPresets(string monitorId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryMonitorPresets");
                methodInformation.AddParameter("monitorId", monitorId);
                EnterWebMethod(methodInformation);

                return MonitorPresetOld.QueryMonitorPresets(RequestContext, monitorId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a monitor preset with the specified monitor and monitor preset name. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="monitorId">The monitor id. May not be null.</param>
        /// <param name="videoWallPresetName">The name of the video wall preset, the monitor preset belongs to. May not be null.</param>
        /// <returns>Monitor preset. Null if it does not exist.</returns>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_READ" resourceId="monitorId" />
        /// </permissionschema>
        /// </rights>        
        public MonitorPresetOld QueryMonitorPresetByName(string monitorId, string videoWallPresetName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryMonitorPresetByName");
                methodInformation.AddParameter("monitorId", monitorId);
                methodInformation.AddParameter("videoWallPresetName", videoWallPresetName);
                EnterWebMethod(methodInformation);

                return MonitorPresetOld.QueryMonitorPreset(RequestContext, monitorId, videoWallPresetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update a monitor preset with the specified options.
        /// </summary>
        /// <param name="monitorPresetId">The id of the monitor preset to update. May not be null.</param>
        /// <param name="definitionXml">New monitor preset definitionXml. May not be null.</param>
        /// <returns>Monitor preset</returns>
        /// <precondition>monitorPresetId exists.</precondition>
        /// <precondition>definitionXml is a valid description.</precondition>
        /// <exception cref="MonitorPresetIdNotFoundException">When monitor preset does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified monitor preset name already exist.</exception>
        /// <postcondition>Monitor preset updated.</postcondition>
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="SmartWall">
        /// <permission key="GENERIC_WRITE" />
        /// </permissionschema>
        /// </rights>        
        public MonitorPresetOld UpdateMonitorPreset(string monitorPresetId, string definitionXml)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateMonitorPreset");
                methodInformation.AddParameter("monitorPresetId", monitorPresetId);
                methodInformation.AddParameter("definitionXml", definitionXml);
                EnterWebMethod(methodInformation);

                // The preset is changed by id and xml only; no new object is built here.
                return MonitorPresetOld.UpdateMonitorPreset(RequestContext, monitorPresetId, definitionXml);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion MonitorPreset service methods

        #region ViewLayout service methods
        /// <summary>
        /// Query all view layouts defined for a specified setup/ViewGroup node and all its parent nodes.
        /// </summary>
        /// <param name="parentId">Setup/ViewGroup nodeId. May not be null.</param>
        /// <returns>ViewLayout array. Does not return null.</returns>
        /// <precondition>Setup/ViewGroup exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When Setup/ViewGroup does not exist.</exception>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewLayoutOld[] QueryViewLayouts(string parentId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewLayouts");
                methodInformation.AddParameter("parentId", parentId);
                EnterWebMethod(methodInformation);

                return ViewLayoutOld.QueryViewLayouts(RequestContext, parentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a specified view layout in a view layout group.
        /// </summary>
        /// <param name="parentId">SingleItem id. May not be null.</param>
        /// <param name="viewLayoutName">The name of the ViewLayout to query. May be null.</param>
        /// <returns>View.</returns>
        /// <precondition>Setup/ViewGroup to Query exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When Setup/ViewGroup does not exist.</exception>
        /// <exception cref="NotFoundException">When specified view could not be found.</exception>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewLayoutOld QueryViewLayout(string parentId, string viewLayoutName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewLayout");
                methodInformation.AddParameter("parentId", parentId);
                methodInformation.AddParameter("viewLayoutName", viewLayoutName);
                EnterWebMethod(methodInformation);

                return ViewLayoutOld.QueryViewLayout(RequestContext, parentId, viewLayoutName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion ViewLayout service methods

        #region View service methods
        /// <summary>
        /// Query all private views of a specified view group and all shared views of the specified view group and all its groups.
        /// </summary>
        /// <param name="parentId">Setup/ViewGroup nodeId from where to fetch sub-views. May be null.</param>
        /// <returns>View array. Does not return null.</returns>
        /// <precondition>Setup/ViewGroup exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When Setup/ViewGroup does not exist.</exception>
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewOld[] QueryViews(string parentId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViews");
                methodInformation.AddParameter("parentId", parentId);
                EnterWebMethod(methodInformation);

                return ViewOld.QueryViews(RequestContext, parentId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a view with the specified view id. If the view id is the id of a view group, the related
        /// view group is returned. If the specified object does not exist, null is returned.
        /// </summary>
        /// <param name="viewId">The id of the View/ViewGroup to query. May not be null.</param>
        /// <returns>View or ViewGroup. If the specified view does not exist, returns null.</returns>
        /// <exception cref="ViewIdNotFoundException">When view does not exist.</exception>
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewOld QueryViewById(string viewId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewById");
                methodInformation.AddParameter("viewId", viewId);
                EnterWebMethod(methodInformation);

                return ViewOld.QueryView(RequestContext, viewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a specified view. If the specified object does not exist, null is returned.
        /// This method returns either a single view or a view group.
        /// </summary>
        /// <param name="parentId">SingleItem id. May be null.</param>
        /// <param name="viewName">The name of the View to query. May not be null.</param>
        /// <returns>View. If the specified view does not exist, returns null.</returns>
        /// <precondition>SingleItem to Query exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When SingleItem does not exist.</exception>
        /// <exception cref="GroupViewNotFoundException">When specified view could not be found.</exception>
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewOld QueryViewByName(string parentId, string viewName)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewByName");
                methodInformation.AddParameter("parentId", parentId);
                methodInformation.AddParameter("viewName", viewName);
                EnterWebMethod(methodInformation);

                return ViewOld.QueryViewByName(RequestContext, parentId, viewName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Create a View in a specified view group.
        /// </summary>
        /// <param name="viewGroupId">The id of the Setup/ViewGroup to create this View. May not be null.</param>
        /// <param name="name">SingleItem name (250 characters or less). The view name May not be null or empty.</param>
        /// <param name="description">SingleItem description (500 characters or less). May not be null.</param>
        /// <param name="definitionXml">ViewLayout ViewDefinition as xml definition. May not be null.</param>
        /// <param name="viewOptions">Options. May not be null.</param>
        /// <returns>View</returns>
        /// <precondition>ViewGroupId exists.</precondition>
        /// <precondition>SingleItem name is a valid name.</precondition>
        /// <precondition>SingleItem description is a valid description.</precondition>
        /// <precondition>View options are valid views options.</precondition>
        /// <exception cref="ViewIdNotFoundException">When view does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified view name already exist.</exception>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="Setup">
        /// <permission key="GENERIC_WRITE" />
        /// </permissionschema>
        /// </rights>        
        public ViewOld CreateView(string viewGroupId, string name, string description, string definitionXml, ViewOptionsOld viewOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("CreateView");
                methodInformation.AddParameter("viewGroupId", viewGroupId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("definitionXml", definitionXml);
                methodInformation.AddParameter("viewOptions", viewOptions);
                EnterWebMethod(methodInformation);

                // No Id is set; the view gets its id from CreateView, and the caller should read
                // it from the returned object.
                ViewOld view = new ViewOld()
                {
                    Name = name,
                    Description = description,
                    DefinitionXml = definitionXml,
                    ViewOptions = viewOptions
                };
                
                return ViewOld.CreateView(RequestContext, viewGroupId, view);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update a specified view.
        /// </summary>
        /// <param name="viewId">The id of the view to update. May not be null.</param>
        /// <param name="name">New view name. May not be null.</param>
        /// <param name="description">New view description. May not be null.</param>
        /// <param name="definitionXml">New ViewLayout ViewDefinition as xml definition. May not be null.</param>
        /// <param name="viewOptions">Options. May not be null.</param>
        /// <returns>View</returns>
        /// <precondition>viewId exists.</precondition>
        /// <precondition>SingleItem name is a valid name.</precondition>
        /// <precondition>SingleItem description is a valid description.</precondition>
        /// <precondition>View options are valid views options.</precondition>
        /// <exception cref="ViewIdNotFoundException">When View does not exist.</exception>
        /// <exception cref="DuplicateNameException">When specified view name already exist.</exception>
        /// <postcondition>View updated.</postcondition>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="Setup">
        /// <permission key="GENERIC_WRITE" resourceId="viewId" />
        /// </permissionschema>
        /// </rights>        
        public ViewOld UpdateView(string viewId, string name, string description, string definitionXml, ViewOptionsOld viewOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateView");
                methodInformation.AddParameter("viewId", viewId);
                methodInformation.AddParameter("name", name);
                methodInformation.AddParameter("description", description);
                methodInformation.AddParameter("definitionXml", definitionXml);
                methodInformation.AddParameter("viewOptions", viewOptions);
                EnterWebMethod(methodInformation);

                // Name, description, xml and options are all replaced, so unchanged values must be
                // sent again.
                ViewOld view = new ViewOld();
                view.Id = viewId;
                view.Name = name;
                view.Description = description;
                view.DefinitionXml = definitionXml;
                view.ViewOptions = viewOptions;

                return ViewOld.UpdateView(RequestContext, view);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Delete a View from a view group.
        /// </summary>
        /// <param name="viewId">Id of the view to delete. May not be null.</param>
        /// <precondition>View exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">when view does not exist.</exception>
        /// <postcondition>View does not exist.</postcondition>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="Setup">
        /// <permission key="GENERIC_WRITE" resourceId="viewId" />
        /// </permissionschema>
        /// </rights>        
        public void DeleteView(string viewId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("DeleteView");
                methodInformation.AddParameter("viewId", viewId);
                EnterWebMethod(methodInformation);

                View.DeleteView(RequestContext, viewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Clear the View.
        /// If the viewId refers to a single view all ViewItems will be removed.
        /// If the viewId refers to a ViewGroup named "Private" in the root group, the
        /// private views becomes removed.
        /// If the viewId refers to a ViewGroup named "Shared" in the root group, the
        /// shared views becomes removed.
        /// If the viewId refers to a ViewGroup not named as one of the afore mentioned and not in
        /// the root group, the named group and related views and groups are removed.
        /// If the viewId refers to a private ViewGroup inside the root "Private" ViewGroup, the
        /// private view group and related views and groups are removed.
        /// If the viewId refers to a shared ViewGroup inside the root "Shared" ViewGroup, the
        /// shared view group and related views and groups are removed.
        /// </summary>
        /// <param name="viewId">The id of a private/shared View/ViewGroup to clear. May not be null.</param>
        /// <returns>View</returns>
        /// <precondition>viewId exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When View does not exist.</exception>
        /// <category>Client Services</category>        
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="Setup">
        /// <permission key="GENERIC_WRITE" resourceId="viewId" />
        /// </permissionschema>
        /// </rights>        
        public ViewOld ClearView(string viewId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ClearView");
                methodInformation.AddParameter("viewId", viewId);
                EnterWebMethod(methodInformation);
                
                // What is removed depends on whether the id is a single view, a root Private or
                // Shared group, or a nested group, as the summary lists.
                return ViewOld.ClearView(RequestContext, viewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Apply the source view information to the destination View.
        /// Source and destination has to be single Views and not groups of Views.
        /// The source and destination Views may not have the same ViewLayout. 
        /// The destination ViewLayout layout will be preserved. It is recommended but not required 
        /// that the source and destination ViewLayouts have the same video top frame rate quality.
        /// In case the source ViewLayout is larger than the destination ViewLayout, some videos will be cut off.
        /// In case the source ViewLayout is smaller than the destination ViewLayout, some empty videos
        /// will be used to fill in the destination ViewLayout.
        /// The number of ViewItems cannot be smaller than the minimum videos per monitor setting.
        /// </summary>
        /// <remarks>
        /// If sourceViewId has a metadata camera or more, the destinationViewId must also have this camera/these cameras present.
        /// </remarks>
        /// <param name="sourceViewId"> The view that will be copied over (containting the materials to be copied over).</param>
        /// <param name="destinationViewId">The view that will be changed by the copy.</param>
        /// <returns>The view affected</returns>
        /// <precondition>sourceViewId is a singleview.</precondition>
        /// <precondition>destinationViewId is a singleview.</precondition>
        /// <precondition>sourceViewId exists.</precondition>
        /// <precondition>destinationViewId exists.</precondition>
        /// <precondition>Source Layout per ViewItems are less than or equal to Minimum Videos Per Monitor setting.</precondition>
        /// <exception cref="ViewIdNotFoundException">When sourceViewId or destinationViewId does not exist.</exception>
        /// <exception cref="UnsupportedStepException">When source is a vieworgroup instead of a singleview.</exception>
        /// <category>Client Services</category>                
        /// <rights>
        /// <role key="Administrators" />
        /// <permissionschema namespace="Setup">
        /// <permission key="GENERIC_WRITE" resourceId="destinationViewId" />
        /// </permissionschema>
        /// </rights>        
        public ViewOld ApplyViewToView(string sourceViewId, string destinationViewId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ApplyViewToView");
                methodInformation.AddParameter("sourceViewId", sourceViewId);
                methodInformation.AddParameter("destinationViewId", destinationViewId);
                EnterWebMethod(methodInformation);
                           
                // Source comes first and destination second; the destination is the view that
                // changes, and its layout is kept.
                return ViewOld.ApplyViewToView(RequestContext, sourceViewId, destinationViewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion View services methods

        #region ViewItem services methods
        /// <summary>
        /// Query all ViewItems defined in the specified Setup/View.
        /// If the Setup/View contains a sub ViewGroup with Views, an empty array will be returned.
        /// </summary>
        /// <param name="viewId">The view id to query. All ViewItems of a view will be returned. May not be null or empty.</param>
        /// <returns>ViewItem array. Does not return null.</returns>
        /// <precondition>Setup/View exists.</precondition>
        /// <exception cref="ViewIdNotFoundException">When Setup/View does not exist.</exception>
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewItemOld[] QueryViewItems(string viewId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewItems");
                methodInformation.AddParameter("viewId", viewId);
                EnterWebMethod(methodInformation);

                return ViewItemOld.QueryViewItems(RequestContext, viewId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Query a ViewItem with the specified ViewItem id.
        /// </summary>
        /// <param name="viewItemId">The id of the ViewItem to query. May not be null.</param>
        /// <returns>ViewItem.</returns>
        /// <precondition>ViewItem exists.</precondition>
        /// <exception cref="ViewItemIdNotFoundException">When ViewItem does not exist.</exception>
        /// <rights>
        /// <role key="Users" />
        /// </rights>        
        public ViewItemOld QueryViewItemById(string viewItemId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("QueryViewItemById");
                methodInformation.AddParameter("viewItemId", viewItemId);
                EnterWebMethod(methodInformation);

                return ViewItemOld.QueryViewItem(RequestContext, viewItemId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Update the specified ViewItem with new ViewItem information.
        /// </summary>
        /// <param name="viewItemId">The Id of the ViewItem to update. May not be null.</param>
        /// <param name="definitionXml">New ViewItem definition as xml. May not be null.</param>
        /// <param name="viewItemOptions">New options. May not be null.</param>
        /// <returns>View</returns>
        /// <precondition>viewItemId exists.</precondition>
        /// <precondition>View options are valid ViewItemOptions.</precondition>
        /// <exception cref="ViewItemIdNotFoundException">When ViewItem does not exist.</exception>
        /// <postcondition>ViewItem updated.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="View:{viewId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public ViewItemOld UpdateViewItem(string viewItemId, string definitionXml, ViewItemOldOptions viewItemOptions)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("UpdateViewItem");
                methodInformation.AddParameter("viewItemId", viewItemId);
                methodInformation.AddParameter("definitionXml", definitionXml);
                methodInformation.AddParameter("viewItemOptions", viewItemOptions);
                EnterWebMethod(methodInformation);

                // A view item has no name or description, so only id, xml and options are set.
                ViewItemOld viewItem = new ViewItemOld();
                viewItem.Id = viewItemId;
                viewItem.DefinitionXml = definitionXml;
                viewItem.ViewItemOptions = viewItemOptions;

                return ViewItemOld.UpdateViewItem(RequestContext, viewItem);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Clear the ViewItem.
        /// </summary>
        /// <param name="viewItemId">The id of the ViewItem to clear. May not be null.</param>
        /// <returns>ViewItem</returns>
        /// <precondition>viewItemId exists.</precondition>
        /// <exception cref="ViewItemIdNotFoundException">When ViewItem does not exist.</exception>
        /// <postcondition>ViewItem cleared.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="View:{viewId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public ViewItemOld ClearViewItem(string viewItemId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ClearViewItem");
                methodInformation.AddParameter("viewItemId", viewItemId);
                EnterWebMethod(methodInformation);

                // The id is checked, and may be rewritten through ref, after logging, so the log
                // holds the value as the caller sent it.
                Validation.CheckObjectId(ref viewItemId, "viewItemId", false);
                return ViewItemOld.ClearViewItem(RequestContext, viewItemId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Changes the id of an existing ViewItem to a new id. After the operation, the Smart Client will show different data, 
        /// because the new id is probably pointing to another device.
        /// </summary>
        /// <param name="existingId">The old ViewItem id. May not be null.</param>
        /// <param name="newId">The new ViewItem id. May not be null.</param>
        /// <returns>ViewItem</returns>
        /// <precondition>existingId exists.</precondition>
        /// <precondition>newId does not exist in the View.</precondition>
        /// <exception cref="ViewItemIdNotFoundException">When existingId does not exist.</exception>
        /// <postcondition>ViewItem id changed.</postcondition>
        /// <rights>
        /// <gsaccess id="Administrators" resource="View:{viewId}" admin="Yes" edit="Yes" read="Yes" />
        /// </rights>        
        public void ChangeViewItemId(string existingId, string newId)
        {
            try
            {
                MethodInformation methodInformation = new MethodInformation("ChangeViewItemId");
                // The old id is logged under the name viewItemId, while the new id is logged as
                // newId.
                methodInformation.AddParameter("viewItemId", existingId);
                methodInformation.AddParameter("newId", newId);
                EnterWebMethod(methodInformation);

                // Both ids are checked, and may be rewritten through ref, before the access check
                // and the change, so those calls see the checked values.
                Validation.CheckObjectId(ref existingId, "existingId", false);
                Validation.CheckObjectId(ref newId, "newId", false);
                // The returned view id is not used; the call is made for its access check, so it
                // must stay before ChangeViewItemId to stop the id change when the caller cannot
                // reach the owning view.
                View.GetIdFromItem(RequestContext, existingId);   // Check that we have access to the view also
                ViewItemOld.ChangeViewItemId(RequestContext, existingId, newId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion ViewItem services methods
    }
}
