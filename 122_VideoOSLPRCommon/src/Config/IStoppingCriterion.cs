namespace VideoOS.LPR.Common.Config
{
    /// <summary>
    /// Limits per frame and per recognition.
    /// </summary>
    public interface IStoppingCriterion
    {
        /// <summary>
        /// Gets or sets the frame rate.
        /// </summary>
        float FrameRate { get; set; }

        /// <summary>
        /// If true, indicates that the frame rate is only in half.
        /// </summary>
        bool Interlaced { get; set; }

        /// <summary>
        /// Gets or sets the max plates.
        /// </summary>
        int MaxPlates { get; set; }

        /// <summary>
        /// Gets or sets the discard recognition below threshold.
        /// </summary>
        float DiscardRecognitionsBelow { get; set; }

        /// <summary>
        /// Gets or sets the max time per frame.
        /// </summary>
        int MaxTimePerFrame { get; set; }

        /// <summary>
        /// ApplyAll copies every value from the given criterion into this one.
        /// </summary>
        float PartialRecognitionAvoidance { get; set; }

        /// <summary>
        /// Gets or sets the confidence above which recognition of a frame stops.
        /// </summary>
        float StopRecognitionAbove { get; set; }

        void ApplyAll(IStoppingCriterion stoppingCriterion);
    }
}
