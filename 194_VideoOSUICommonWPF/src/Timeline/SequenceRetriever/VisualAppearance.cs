namespace VideoOS.UI.Common.WPF.Timeline.SequenceRetriever
{
    /// <summary>
    /// How the sequences of a source are drawn on the timeline: the line, its order, or markers.
    /// </summary>
    public enum VisualAppearance
    {
        FillTopLineLowZOrder,

        FillTopLineHighZOrder,

        FillBottomLineLowZOrder,

        FillBottomLineHighZOrder,

        FillCustomDataLine,

        FillExtraZOrder1,

        FillExtraZOrder2,

        Marker,

        CustomDataMarker,

        /// <summary>
        /// The top line, drawn below its high Z order sources.
        /// </summary>
        FillTopLine = FillTopLineLowZOrder
    }
}
