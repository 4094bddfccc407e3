/*
 * Pairs one smart search result with the size of the thumbnail image it will be drawn over, so the
 * canvas can scale the result's motion areas from the result's resolution to that size.
 */
using System.Windows;
using VideoOS.Common.Proxy.Recorder;
using Size = System.Windows.Size;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers.ThumbImage
{
    public class SmartSearchRectangle
    {
        private VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult _result;
        private Size _thumbImageSize;

        public VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult Result
        {
            get
            {
                return _result; 
            }
            set
            {
                _result = value;
            }
        }

        public Size ThumbImageSize
        {
            get
            {
                return _thumbImageSize;
            }
            set
            {
                _thumbImageSize = value;
            }
        }

        /// <summary>
        /// Both values can be replaced later through the properties; neither is checked for null or
        /// emptiness here.
        /// </summary>
        public SmartSearchRectangle(VideoOS.Shared.ServerAPI.Interface.ISmartSearchResult result, Size imageSize)
        {
            _result = result;
            _thumbImageSize = imageSize;
        }
    }
}
