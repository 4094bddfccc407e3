// Plain stand-in for VideoOS.MergeTool (see MergeTool.cs): the merge options that the client's export sets.
namespace VideoOS.MergeTool.Options
{
    public enum Codec { H264 }
    public enum MediaFormat { MP4, MKV }
    public enum ResolutionPreset { SD, HD, FullHD, UHD4k }

    public class Resolution
    {
        public ResolutionPreset Preset { get; private set; } = ResolutionPreset.FullHD;
        public void SetResolution(ResolutionPreset preset) { Preset = preset; }
    }

    public interface IOptions
    {
        Resolution Resolution { get; }
        int FramesPerSecond { get; set; }
        bool DeleteSourceFilesOnCleanup { get; set; }
        bool DeleteTempFolderOnCleanup { get; set; }
        MediaFormat MediaFormat { get; set; }
        bool PreventUpscale { get; set; }
        bool UsePadding { get; set; }
        bool DisableAudio { get; set; }
    }

    internal class H264Options : H264.IOptions
    {
        public Resolution Resolution { get; } = new Resolution();
        public int FramesPerSecond { get; set; } = 30;
        public bool DeleteSourceFilesOnCleanup { get; set; }
        public bool DeleteTempFolderOnCleanup { get; set; }
        public MediaFormat MediaFormat { get; set; }
        public bool PreventUpscale { get; set; }
        public bool UsePadding { get; set; }
        public bool DisableAudio { get; set; }
        public H264.ConstantRateFactor ConstantRateFactor { get; set; } = H264.ConstantRateFactor.MediumPreset;
    }
}

namespace VideoOS.MergeTool.Options.H264
{
    public enum ConstantRateFactor { HighestPreset, HighPreset, MediumPreset, LowPreset, LowestPreset }

    public interface IOptions : Options.IOptions
    {
        ConstantRateFactor ConstantRateFactor { get; set; }
    }
}

namespace VideoOS.MergeTool.Options.Concatenate
{
    public static class Factory
    {
        public static IOptions CreateOptions(Codec codec) => new H264Options();
    }
}

namespace VideoOS.MergeTool.Options.Adaptive
{
    public static class Factory
    {
        public static IOptions CreateOptions(Codec codec) => new H264Options();
    }
}
