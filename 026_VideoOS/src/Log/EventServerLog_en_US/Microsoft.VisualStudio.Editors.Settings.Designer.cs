namespace VideoOS.Log.EventServerLog_en_US {
    
    
    /// <summary>
    /// uegroup Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uegroup
    {
        
        Audit,
    }
    
    /// <summary>
    /// ueAuditType Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueAuditType
    {
        
        Management,

        Map_Viewing,

        Edit_alarm,

        Acknowledge_alarm,

        Execute_command,
    }
    
    /// <summary>
    /// uecategory Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uecategory
    {
        
        Management,

        Map_Viewing,

        Edit_alarm,

        Acknowledge_alarm,

        Execute_command,
    }
    
    /// <summary>
    /// uestatus Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum uestatus
    {
        
        Success,
    }
    
    /// <summary>
    /// ueobjecttype Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueobjecttype
    {
        
        Map,

        Alarms,

        Alarm_time_profile,

        Logging,

        Alarm_cleanup,

        Access_control,

        Event_retention,
    }
    
    /// <summary>
    /// ueResourceType Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueResourceType
    {
        
        Map,

        Alarms,

        Alarm_time_profile,

        Logging,

        Alarm_cleanup,

        Access_control,

        Event_retention,
    }
    
    /// <summary>
    /// ueseverity Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueseverity
    {
        
        Info,
    }
    
    /// <summary>
    /// ueAccessGranted Enumeration
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("CalbeviaSystems.LogService.InterfaceGenerator", "1.0.0.0")]
    public enum ueAccessGranted
    {
        
        Granted,

        Denied,

        Default,
    }
}
