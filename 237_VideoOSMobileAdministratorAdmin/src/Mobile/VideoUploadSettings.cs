/*
 * Describes video upload settings as a schema: three single values plus an array of per-camera
 * entries. Labels are read from the resources of existing forms, so they match the text shown
 * there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings;
using VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class VideoUploadSettings : IPropertiesSchema
    {
        private readonly List<ArrayMapping> _multipleNodes;
        private readonly List<Mapping> _singleMappings;
        public IEnumerable<Mapping> SingleProperties => _singleMappings;
        public IEnumerable<ArrayMapping> ArrayProperties => _multipleNodes;
        public IEnumerable<IdGroupMapping> IdGroupProperties => Enumerable.Empty<IdGroupMapping>();

        public VideoUploadSettings()
        {
            // Each resource manager reads the localized texts of one form type; the strings are
            // looked up by control or column resource keys.
            var uploadResourceManager = new ComponentResourceManager(typeof(UpstreamUserControl));
            var configResourceManager = new ComponentResourceManager(typeof(VideoPushConfig));
            var upstreamResourceManager = new ComponentResourceManager(typeof(ChangePasswordDialog));
            string uploadText = uploadResourceManager.GetTrimmedText("checkBoxEnableVideoUpStream");
            // The trimmed, lowercased title of the video push configuration form. It is returned
            // for every array element, whatever its index.
            var videoPushChannel = ResourceHelper
                .GetValue(configResourceManager, "$this.Text")
                .AuditLogTrim()
                .ToLower();
            _singleMappings = new List<Mapping>
            {
                new Mapping(uploadText, "VideoUploadEnbled", MobileParamMappers.CheckboxMapper),
                new Mapping(uploadText +" "+ uploadResourceManager.GetTrimmedText("labelNumberCameras"), "VideoUploadCameraCount"),
                new Mapping(upstreamResourceManager.GetTrimmedText("lblPassword"), "VideoUploadDriverPassword",ParamMappers.MaskValue)
            };

            // Column mappings applied to each array element.
            var dictionaryMappings = new List<Mapping>
            {
                new Mapping(uploadResourceManager.GetString("Port.HeaderText"),"VideoUploadPort"),
                new Mapping(uploadResourceManager.GetString("MacAddress.HeaderText"), "VideoUploadMac"),
                new Mapping(uploadResourceManager.GetString("ColumnUsername.HeaderText"), "VideoUploadUsername", null,true),
                new Mapping(uploadResourceManager.GetString("ColumnCameraName.HeaderText"), "VideoUploadCameraId",
                    (dictionary, index, value) => ParamMappers.CameraMapper(dictionary, index, value)??
                    Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified)
            };
            _multipleNodes = new List<ArrayMapping>
            {
                new ArrayMapping("VideoUploadCameraCount",
                    "VideoUploadConfigId", _ => videoPushChannel, dictionaryMappings)
                {
                    // An element is valid only if UpstreamParams can be initialized from the
                    // properties at that index. Any exception is logged and makes the element
                    // invalid instead of propagating.
                    CheckValidity = (properties, index) =>
                    {
                        var result = false;
                        try
                        {
                            var paramsFromSettings = new UpstreamParams();
                            paramsFromSettings.InitFromSettings(properties, index);
                            result = true;
                        }
                        catch (Exception ex)
                        {
                            Portable.Log.Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                        }
                        return result;
                    }
                }
            };
        }
    }
}
