using System;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    /// <summary>
    /// One row of the timeline: the sequences of one kind (InformationId) of one device (SourceId), and the retriever that fetches them.
    /// </summary>
    public interface ISequenceSource
    {
        Guid SourceId { get; }

        Guid InformationId { get; }

        string Name { get; }

        string DisplayName { get; }

        VisualAppearance VisualAppearance { get; }

        /// <summary>
        /// The sources of one device share this object.
        /// </summary>
        object SourceGroup { get; }

        /// <summary>
        /// Draws the source's custom data; the timeline's own brush when null.
        /// </summary>
        Brush CustomDataBrush { get; }

        ISequenceRetriever SequenceRetriever { get; }
    }

    /// <summary>
    /// A sequence source with the values it is created with.
    /// </summary>
    public class SequenceSource : ISequenceSource
    {
        public Guid SourceId { get; set; }

        public Guid InformationId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public VisualAppearance VisualAppearance { get; set; }

        public object SourceGroup { get; set; }

        public Brush CustomDataBrush { get; set; }

        public ISequenceRetriever SequenceRetriever { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
