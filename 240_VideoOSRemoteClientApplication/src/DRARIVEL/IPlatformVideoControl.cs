/*
 * Declares a playback video control: live or recorded mode, playback speed and time, a camera list
 * with one selected camera, timeline mode, span and selection, and playback mode. It also carries
 * layout alignment, a mouse-down event and Close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// The playback video control that the client hands out for plug-ins to show; implemented by <see cref="PlatformVideoControl"/>.
    /// </summary>
    public interface IPlatformVideoControl
    {
        event MouseButtonEventHandler MouseDown;

        bool Live { get; set; }

        double PlaybackSpeed { get; set; }

        DateTime PlaybackTime { get; set; }

        /// <summary>
        /// Cameras are identified by FQID, both the selected one and the list.
        /// </summary>
        FQID SelectedCamera { get; set; }

        List<FQID> Cameras { get; set; }

        VideoOS.Platform.Client.TimelineMode TimelineMode { get; set; }

        TimeSpan TimelineSpan { get; set; }

        VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType PlaybackMode { get; set; }

        HorizontalAlignment HorizontalAlignment { get; set; }

        VerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// The timeline selection is set as a start and an end time.
        /// </summary>
        void SetTimelineSelection(DateTime from, DateTime to);

        void Close();
    }
}
