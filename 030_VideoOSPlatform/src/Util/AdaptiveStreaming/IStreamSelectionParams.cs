using System;

namespace VideoOS.Platform.Util.AdaptiveStreaming
{
    /// <summary>
    /// This enum defines how the stream prameters need to be interpreted 
    /// </summary>
    public enum StreamSelectionType
    {
        /// <summary>
        /// Ignore volatile parameters and get default stream.
        /// </summary>
        DefaultStream = 0,

        /// <summary>
        /// Get the maximum resolution stream.
        /// </summary>
        MaximalResolution,

        /// <summary>
        /// Set the adaptive values to get the adaptive resolution stream.
        /// </summary>
        AdaptiveToResolution
    }

    /// <summary>
    /// Interface to get and set the parameters which are used for adaptive stream.
    /// </summary>
    public interface IStreamSelectionParams
    {
        /// <summary>
        /// Stream selection type.
        /// </summary>
        StreamSelectionType StreamSelectionType { get; set; }

        /// <summary>
        /// Set adaptive resolution.
        /// </summary>
        /// <param name="width">Resolution width.</param>
        /// <param name="height">Resolution height</param>
        void SetStreamAdaptiveResolution(Int32 width, Int32 height);

        /// <summary>
        /// Get adaptive resolution.
        /// </summary>
        /// <param name="width">Resolution width.</param>
        /// <param name="height">Resolution height</param>
        void GetStreamAdaptiveResolution(out Int32 width, out Int32 height);
    }
}
