using System.CodeDom.Compiler;

namespace VideoOS.Log.SmartClient_en_US
{
    #region General Enums
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uecategory
    {
        Export,
        VideoWallControl,
        MapControl,
        PtzPresets,
        Print,
        Camera,
        Security,
        Search
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueobjecttype
    {
        Device,
        Camera,
        Speaker,
        Microphone,
        VideoWallMonitor,
        Hot_zone,
        PtzPreset,
        Print,
        Server,
        Search
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueseverity
    {
        Info,
        Error
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uestatus
    {
        Success
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uegroup
    {
        Audit
    }
    #endregion
}
