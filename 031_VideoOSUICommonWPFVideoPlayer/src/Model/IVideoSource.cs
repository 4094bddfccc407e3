/*
 * Declares the operations the player asks of whatever supplies its video: connecting with
 * configuration XML, digital-zoom XML and rendering parameters, switching between live and
 * playback, stepping through recorded images by image or sequence, moving a panoramic lens and
 * taking a snapshot. The methods return nothing except the lens position and the current image, so
 * results come back through other paths.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// Where the player's video comes from: connects, plays and moves on the player's behalf and
    /// reports back through the model.
    /// </summary>
    internal interface IVideoSource
    {
        void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, bool multicast);

        void Disconnect();

        void Close();

        void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs);

        void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters);

        void ElementHostResizeStarted();

        void SetImageSynchronizationTag(int imageSynchronizationTag);

        void DoLive(int maxFrameRate);

        void DoPlayback(DateTime timeStamp, double speed);

        void MoveFirst();

        void MoveLast();

        void MoveNext();

        void MoveNextSequence();

        void MovePrevious();

        void MovePreviousSequence();

        void MoveTo(DateTime timeStamp);

        void ClearCache(DateTime fromTime, DateTime toTime);

        void PanoramicLensSetAbsolutePosition(string position);

        string PanoramicLensGetAbsolutePosition();

        /// <summary>
        /// Returns a System.Drawing bitmap rather than a WPF image, so WPF callers must convert it.
        /// </summary>
        System.Drawing.Bitmap GetCurrentImage();
    }
}
