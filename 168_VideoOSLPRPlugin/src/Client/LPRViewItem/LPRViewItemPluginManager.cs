/*
 * Creates the LPR view item's user control and keeps its configuration in step with the view item
 * properties. The configuration is loaded lazily when the first control is created. It comes from
 * the stored property, or, when none exists, from a video source the user picks in a dialog. After
 * that, every property change is serialized and saved.
 */
using System.ComponentModel;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Telemetry;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Client.LPRViewItem
{
    public class LPRViewItemPluginManager : ViewItemManager
    {
        private LPRViewItemConfiguration _configuration; //no need to save, saved to view item properties

        public LPRViewItemPluginManager() : base("LPRViewItemPluginManager")
        {
        }

        public override ViewItemWpfUserControl GenerateViewItemWpfUserControl()
        {
            EnsureConfigurationIsAvailable();
            return new LPRViewItemUserControl(_configuration);
        }

        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
        {
            return null; //no properties, all property setting is done directly in the view item on selection events
        }

        #region Private methods

        /// <summary>
        /// Any single property change rewrites the whole serialized configuration and saves all
        /// properties.
        /// </summary>
        private void ConfigurationOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetProperty(ViewItemPropertyKeys.Configuration, _configuration.Serialize());
            SaveProperties();
        }

        /// <summary>
        /// The subscription sits inside the null check, so the handler is attached once per manager
        /// even if several controls are generated. If the dialog returns null, an empty
        /// configuration with no camera is still saved and tracked as created.
        /// </summary>
        private void EnsureConfigurationIsAvailable()
        {
            if(_configuration == null)
            {
                var configuration = GetProperty(ViewItemPropertyKeys.Configuration);
                if(!string.IsNullOrWhiteSpace(configuration))
                {
                    _configuration = new LPRViewItemConfiguration(configuration);
                }
                else
                {
                    _configuration = new LPRViewItemConfiguration();

                    var videoSourceInfo = SelectVideoSourceDialog.DoShowDialog();
                    if(videoSourceInfo != null )
                    {
                        _configuration.Camera = new LPRViewItemConfiguration.CameraInfo(videoSourceInfo.SourceCameraId);
                        _configuration.VideoSourceId = videoSourceInfo.Id;
                        _configuration.VideoSourceCameraId = videoSourceInfo.SourceCameraId;
                        _configuration.VideoSourceName = videoSourceInfo.Name;
                        _configuration.VideoSourceSiteId = videoSourceInfo.SiteId;
                    }
                    SetProperty(ViewItemPropertyKeys.Configuration, _configuration.Serialize());
                    SaveProperties();
                    LPRTelemetryClient.TrackLPRViewItemCreatedKey();
                }
                _configuration.PropertyChanged += ConfigurationOnPropertyChanged;
            }
        }
        #endregion
    }
}
