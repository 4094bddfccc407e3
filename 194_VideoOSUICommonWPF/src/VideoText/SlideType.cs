namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Whether a slide is shown before the video (pre slide) or after it (post slide).
    /// </summary>
    public enum SlideType
    {
        PreSlide,
        PostSlide
    }
}
