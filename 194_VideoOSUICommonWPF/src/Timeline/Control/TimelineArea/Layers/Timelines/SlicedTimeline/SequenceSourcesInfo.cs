/*
 * Sorts sequence sources once, in the constructor, into one list per visual appearance, read from
 * each source's VisualAppearance, and exposes each list through a read-only getter. Marker and
 * CustomDataMarker sources share one list, and sources whose appearance has no case are dropped. A
 * flag records whether any source was kept. Nothing in this class changes the lists after
 * construction, so an instance is a fixed snapshot of its input.
 */
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.Timelines.SlicedTimeline
{
    /// <summary>
    /// Holds a set of sequence sources and sorts them according to their visual appearance.
    /// </summary>
    public class SequenceSourcesInfo
    {
        /// <summary>
        /// Stays false unless at least one source lands in a list, so an input made only of
        /// unmatched appearances reads as having no sources.
        /// </summary>
        private bool _sequenceSourcesAvailable = false;
        /// <summary>
        /// Each of the eight lists starts empty and is filled only by the constructor, in input
        /// order, so no getter ever returns null.
        /// </summary>
        private List<ISequenceSource> _fillTopLineLowZOrderSequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillTopLineHighZOrderSequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillBottomLineLowZOrderSequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillBottomLineHighZOrderSequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillCustomDataLineSequenceSources = new List<ISequenceSource>();
        /// <summary>
        /// Receives both Marker and CustomDataMarker sources, interleaved in the order they arrive.
        /// </summary>
        private List<ISequenceSource> _markerSequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillExtraZOrder1SequenceSources = new List<ISequenceSource>();
        private List<ISequenceSource> _fillExtraZOrder2SequenceSources = new List<ISequenceSource>();

        /// <summary>
        /// Constructor for no sequence sources.
        /// </summary>
        public SequenceSourcesInfo()
        {
            // The lists are already empty from their initializers, so this instance reports no
            // sources and every getter yields an empty sequence.
            _sequenceSourcesAvailable = false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sequenceSources">Sequence sources statements</param>
        public SequenceSourcesInfo(IEnumerable<ISequenceSource> sequenceSources)
        {
            // The input is enumerated exactly once; a null argument throws at this loop and a null
            // element throws when its VisualAppearance is read, and a source listed twice is added
            // twice.
            foreach (ISequenceSource sequenceSource in sequenceSources)
            {
                // Example: sources with Marker, FillExtraZOrder1 and CustomDataMarker give two
                // entries in MarkerSequenceSources, one in FillExtraZOrder1SequenceSources, empty
                // other lists and a true flag; an appearance with no case falls through the
                // switch, which has no default, and is skipped.
                switch (sequenceSource.VisualAppearance)
                {
                    case VisualAppearance.FillTopLineLowZOrder:
                        _fillTopLineLowZOrderSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillTopLineHighZOrder:
                        _fillTopLineHighZOrderSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillBottomLineLowZOrder:
                        _fillBottomLineLowZOrderSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillBottomLineHighZOrder:
                        _fillBottomLineHighZOrderSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillCustomDataLine:
                        _fillCustomDataLineSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.Marker:
                        _markerSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    // Shares the Marker list, so consumers can tell the two kinds apart only by
                    // each source's own VisualAppearance.
                    case VisualAppearance.CustomDataMarker:
                        _markerSequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillExtraZOrder1:
                        _fillExtraZOrder1SequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                    case VisualAppearance.FillExtraZOrder2:
                        _fillExtraZOrder2SequenceSources.Add(sequenceSource);
                        _sequenceSourcesAvailable = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the class contains any sequence sources.
        /// </summary>
        public bool SequenceSourcesAvailable
        {
            // True means at least one of the eight lists is non-empty; false means all are empty.
            get { return _sequenceSourcesAvailable; }
        }

        /// <summary>
        /// Gets FillTopLineLowZOrderSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillTopLineLowZOrderSequenceSources
        {
            // Returns the backing list itself typed as IEnumerable, not a copy, in the order the
            // constructor added entries.
            get { return _fillTopLineLowZOrderSequenceSources; }
        }

        /// <summary>
        /// Gets FillTopLineHighZOrderSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillTopLineHighZOrderSequenceSources
        {
            get { return _fillTopLineHighZOrderSequenceSources; }
        }

        /// <summary>
        /// Gets FillBottomLineLowZOrderSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillBottomLineLowZOrderSequenceSources
        {
            get { return _fillBottomLineLowZOrderSequenceSources; }
        }

        /// <summary>
        /// Gets FillBottomLineHighZOrderSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillBottomLineHighZOrderSequenceSources
        {
            get { return _fillBottomLineHighZOrderSequenceSources; }
        }

        /// <summary>
        /// Gets FillCustomDataLineSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillCustomDataLineSequenceSources
        {
            get { return _fillCustomDataLineSequenceSources; }
        }

        /// <summary>
        /// Gets MarkerSequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> MarkerSequenceSources
        {
            // Yields Marker and CustomDataMarker sources together.
            get { return _markerSequenceSources; }
        }

        /// <summary>
        /// Gets FillExtraZOrder1SequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillExtraZOrder1SequenceSources
        {
            get { return _fillExtraZOrder1SequenceSources; }
        }

        /// <summary>
        /// Gets FillExtraZOrder2SequenceSources.
        /// </summary>
        public IEnumerable<ISequenceSource> FillExtraZOrder2SequenceSources
        {
            // Like every other getter, yields an empty sequence rather than null when no
            // FillExtraZOrder2 source was supplied.
            get { return _fillExtraZOrder2SequenceSources; }
        }
    }
}
