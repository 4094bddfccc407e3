/*
 * Defines a base for timeline data providers. A subclass implements StartGetSequences and reports
 * what it finds by calling OnSequencesRetrieved, which raises SequencesRetrieved with
 * TimelineSourceQueryResult objects that each pair a queried interval with its TimelineDataArea
 * sequences. The base class also turns the WinForms color and icon a subclass supplies into WPF
 * brush and image forms, and returns null preview controls by default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Client
{
	/// <summary>
	/// TimelineSourceQueryResult
	/// </summary>
    public class TimelineSourceQueryResult
	{
        /// <summary>
        /// TimelineSourceQueryResult
        /// </summary>
        /// <param name="interval"></param>
        public TimelineSourceQueryResult(TimeInterval interval)
        {
            TimeInterval = interval;
            // Starts as an empty list, so Sequences is not null unless a caller assigns null.
            Sequences = new List<TimelineDataArea>();
        }

        public TimeInterval TimeInterval { get; private set; }

        public IEnumerable<TimelineDataArea> Sequences { get; set; }
    }

    /// <summary>
    /// TimelineSequencesEventArgs
    /// </summary>
    public class TimelineSequencesEventArgs : EventArgs
    {
        /// <summary>
        /// TimelineSequencesEventArgs
        /// </summary>
        /// <param name="results"></param>
        public TimelineSequencesEventArgs(IEnumerable<TimelineSourceQueryResult> results)
        {
            Results = results;
        }

        /// <summary>
        /// TimelineSequencesEventArgs
        /// </summary>
        /// <param name="result"></param>
        public TimelineSequencesEventArgs(TimelineSourceQueryResult result)
        {
            // Wraps the single result in a one-element list, so handlers always receive a
            // collection.
            Results = new List<TimelineSourceQueryResult>() { result };
        }

        public IEnumerable<TimelineSourceQueryResult> Results { get; private set; }
    }

    public abstract class TimelineSequenceSource
    {
        public enum TimelineSequenceSourceType
        {
            Ribbon,

            Marker,
        }

        public event EventHandler<TimelineSequencesEventArgs> SequencesRetrieved;

        /// <summary>
        /// Sky blue unless overridden. RibbonContentColorBrush reads this color and builds a new
        /// brush on every access.
        /// </summary>
        public virtual Color RibbonContentColor => Color.SkyBlue;

        public virtual Image MarkerIcon => null;

        /// <summary>
        /// <see cref="RibbonContentColor"/> as a WPF brush (the WPF timeline draws ribbons with it).
        /// </summary>
        public virtual System.Windows.Media.Brush RibbonContentColorBrush =>
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(RibbonContentColor.A, RibbonContentColor.R, RibbonContentColor.G, RibbonContentColor.B));

        /// <summary>
        /// <see cref="MarkerIcon"/> as a WPF image (null without an icon).
        /// </summary>
        public virtual System.Windows.Media.ImageSource MarkerIconSource
        {
            get
            {
                var icon = MarkerIcon;
                if (icon == null)
                    return null;
                // BitmapImage loads from a stream, so the icon is first encoded as PNG into
                // memory. Each get builds a new image.
                var stream = new System.IO.MemoryStream();
                icon.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // Rewinds so the decoder reads the written bytes from the start.
                stream.Position = 0;
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the finished image does not
                // depend on the stream afterward.
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }

        /// <param name="dataId"></param>
        /// <returns></returns>
        public virtual System.Windows.Forms.UserControl GetPreviewUserControl(object dataId)
        {
            // No preview by default; subclasses override this to supply one for the given data id.
            return null;
        }

        /// <param name="dataId"></param>
        /// <returns></returns>
        public virtual System.Windows.Controls.UserControl GetPreviewWpfUserControl(object dataId)
        {
            return null;
        }

        /// <param name="results"></param>
        protected void OnSequencesRetrieved(IEnumerable<TimelineSourceQueryResult> results)
        {
            // The null-conditional call skips raising the event when no handler is attached.
            // Subclasses must call this method to deliver results, because only this class can
            // raise the event.
            SequencesRetrieved?.Invoke(this, new TimelineSequencesEventArgs(results));
        }

        public abstract Guid Id { get; }

        public abstract string Title { get; }

        /// <param name="intervals"></param>
        public abstract void StartGetSequences(IEnumerable<TimeInterval> intervals);

        public abstract TimelineSequenceSourceType SourceType { get; }
    }
}
