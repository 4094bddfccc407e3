namespace VideoOS.Log.Log_en_US {
    using System.CodeDom.Compiler;

    //
    // Enumerations
    //
    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueAuditType
    {
        Management = 0,
        Map_Viewing = 1,
        View_alarm = 2,
        Edit_alarm = 3,
        Acknowledge_alarm = 4,
        Print_alarm = 5,
        View_alarm_list = 6,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uecategory
    {
        Management = 0,
        Map_Viewing = 1,
        View_alarm = 2,
        Edit_alarm = 3,
        Acknowledge_alarm = 4,
        Print_alarm = 5,
        View_alarm_list = 6,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uegroup
    {
        Audit = 0,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueobjecttype
    {
        Map = 0,
        Alarms = 1,
        Alarm_time_profile = 2,
        Logging = 3,
        Alarm_cleanup = 4,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueseverity
    {
        Info = 0,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueAccessGranted
    {
        Granted = 0,
        Denied = 1,
        Default = 2,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueResourceType
    {
        Map = 0,
        Alarms = 1,
        Alarm_time_profile = 2,
        Logging = 3,
        Alarm_cleanup = 4,
    }

    [GeneratedCode("VelveVo.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uestatus
    {
        Success = 0,
    }
}
