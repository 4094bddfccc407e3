namespace VideoOS.Shared.ServerAPI.ApiGatewayClient
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum MotionDetectionsProcessTime
    {
        [System.Runtime.Serialization.EnumMember(Value = "Ms100")]
        Ms100 = 0,

        [System.Runtime.Serialization.EnumMember(Value = "Ms250")]
        Ms250 = 1,

        [System.Runtime.Serialization.EnumMember(Value = "Ms500")]
        Ms500 = 2,

        [System.Runtime.Serialization.EnumMember(Value = "Ms750")]
        Ms750 = 3,

        [System.Runtime.Serialization.EnumMember(Value = "Ms1000")]
        Ms1000 = 4,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum RemoveBasicOwnerInfoServerTaskItemSelection
    {
       [System.Runtime.Serialization.EnumMember(Value = "85d76482-86d2-4552-9202-430a94d7a329")]
        _85d7648286d245529202430a94d7a329 = 0,

        [System.Runtime.Serialization.EnumMember(Value = "bddd5556-cbc0-4653-a34c-b8fd93673da0")]
        Bddd5556Cbc04653A34cB8fd93673da0 = 1,

        [System.Runtime.Serialization.EnumMember(Value = "5f2867dd-5ebc-4283-b84b-f8173adbbdfb")]
        _5f2867dd5ebc4283B84bF8173adbbdfb = 2,

        [System.Runtime.Serialization.EnumMember(Value = "f4a79e4b-c43c-42fb-a5dd-52e2f3b9b1c3")]
        F4a79e4bC43c42fbA5dd52e2f3b9b1c3 = 3,

        [System.Runtime.Serialization.EnumMember(Value = "953336ed-7ac4-45e3-afd5-d6a75f6abd16")]
        _953336ed7ac445e3Afd5D6a75f6abd16 = 4,

        [System.Runtime.Serialization.EnumMember(Value = "1d8be617-44c7-4559-b659-9a9e52bae7b0")]
        _1d8be61744c74559B6599a9e52bae7b0 = 5,

        [System.Runtime.Serialization.EnumMember(Value = "21570a75-8faa-4b40-94cb-c3789c388ac3")]
        _21570a758faa4b4094cbC3789c388ac3 = 6,

        [System.Runtime.Serialization.EnumMember(Value = "f3f1be38-5ddb-4ddd-b96a-0e8be66b2b05")]
        F3f1be385ddb4dddB96a0e8be66b2b05 = 7,

        [System.Runtime.Serialization.EnumMember(Value = "a0252af0-2496-4037-a741-12c49293cbb2")]
        A0252af024964037A74112c49293cbb2 = 8,

        [System.Runtime.Serialization.EnumMember(Value = "dba99019-2a5e-4f05-aba3-947d3bfcff61")]
        Dba990192a5e4f05Aba3947d3bfcff61 = 9,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ReplaceHardwareServerTaskDriver
    {
        [System.Runtime.Serialization.EnumMember(Value = "86")]
        _86 = 0,

        [System.Runtime.Serialization.EnumMember(Value = "459")]
        _459 = 1,

        [System.Runtime.Serialization.EnumMember(Value = "6000")]
        _6000 = 2,

        [System.Runtime.Serialization.EnumMember(Value = "793")]
        _793 = 3,

        [System.Runtime.Serialization.EnumMember(Value = "402")]
        _402 = 4,

        [System.Runtime.Serialization.EnumMember(Value = "788")]
        _788 = 5,

        [System.Runtime.Serialization.EnumMember(Value = "10000")]
        _10000 = 6,

        [System.Runtime.Serialization.EnumMember(Value = "461")]
        _461 = 7,

        [System.Runtime.Serialization.EnumMember(Value = "605")]
        _605 = 8,

        [System.Runtime.Serialization.EnumMember(Value = "806")]
        _806 = 9,

        [System.Runtime.Serialization.EnumMember(Value = "214")]
        _214 = 10,

        [System.Runtime.Serialization.EnumMember(Value = "409")]
        _409 = 11,

        [System.Runtime.Serialization.EnumMember(Value = "798")]
        _798 = 12,

        [System.Runtime.Serialization.EnumMember(Value = "781")]
        _781 = 13,

        [System.Runtime.Serialization.EnumMember(Value = "411")]
        _411 = 14,

        [System.Runtime.Serialization.EnumMember(Value = "616")]
        _616 = 15,

        [System.Runtime.Serialization.EnumMember(Value = "818")]
        _818 = 16,

        [System.Runtime.Serialization.EnumMember(Value = "792")]
        _792 = 17,

        [System.Runtime.Serialization.EnumMember(Value = "734")]
        _734 = 18,

        [System.Runtime.Serialization.EnumMember(Value = "759")]
        _759 = 19,

        [System.Runtime.Serialization.EnumMember(Value = "791")]
        _791 = 20,

        [System.Runtime.Serialization.EnumMember(Value = "785")]
        _785 = 21,

        [System.Runtime.Serialization.EnumMember(Value = "677")]
        _677 = 22,

        [System.Runtime.Serialization.EnumMember(Value = "653")]
        _653 = 23,

        [System.Runtime.Serialization.EnumMember(Value = "328")]
        _328 = 24,

        [System.Runtime.Serialization.EnumMember(Value = "5000")]
        _5000 = 25,

        [System.Runtime.Serialization.EnumMember(Value = "809")]
        _809 = 26,

        [System.Runtime.Serialization.EnumMember(Value = "398")]
        _398 = 27,

        [System.Runtime.Serialization.EnumMember(Value = "784")]
        _784 = 28,

        [System.Runtime.Serialization.EnumMember(Value = "421")]
        _421 = 29,

        [System.Runtime.Serialization.EnumMember(Value = "20002")]
        _20002 = 30,

        [System.Runtime.Serialization.EnumMember(Value = "780")]
        _780 = 31,

        [System.Runtime.Serialization.EnumMember(Value = "763")]
        _763 = 32,

        [System.Runtime.Serialization.EnumMember(Value = "764")]
        _764 = 33,

        [System.Runtime.Serialization.EnumMember(Value = "696")]
        _696 = 34,

        [System.Runtime.Serialization.EnumMember(Value = "676")]
        _676 = 35,

        [System.Runtime.Serialization.EnumMember(Value = "652")]
        _652 = 36,

        [System.Runtime.Serialization.EnumMember(Value = "720")]
        _720 = 37,

        [System.Runtime.Serialization.EnumMember(Value = "803")]
        _803 = 38,

        [System.Runtime.Serialization.EnumMember(Value = "688")]
        _688 = 39,

        [System.Runtime.Serialization.EnumMember(Value = "260")]
        _260 = 40,

        [System.Runtime.Serialization.EnumMember(Value = "30002")]
        _30002 = 41,

        [System.Runtime.Serialization.EnumMember(Value = "410")]
        _410 = 42,

        [System.Runtime.Serialization.EnumMember(Value = "637")]
        _637 = 43,

        [System.Runtime.Serialization.EnumMember(Value = "768")]
        _768 = 44,

        [System.Runtime.Serialization.EnumMember(Value = "615")]
        _615 = 45,

        [System.Runtime.Serialization.EnumMember(Value = "815")]
        _815 = 46,

        [System.Runtime.Serialization.EnumMember(Value = "449")]
        _449 = 47,

        [System.Runtime.Serialization.EnumMember(Value = "646")]
        _646 = 48,

        [System.Runtime.Serialization.EnumMember(Value = "675")]
        _675 = 49,

        [System.Runtime.Serialization.EnumMember(Value = "689")]
        _689 = 50,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum RulesStartActions
    {
        [System.Runtime.Serialization.EnumMember(Value = "StartRecording")]
        StartRecording = 0,

        [System.Runtime.Serialization.EnumMember(Value = "PtzMoveToDefault")]
        PtzMoveToDefault = 1,

        [System.Runtime.Serialization.EnumMember(Value = "PtzMoveToPreset")]
        PtzMoveToPreset = 2,

        [System.Runtime.Serialization.EnumMember(Value = "SetDeviceOutputState")]
        SetDeviceOutputState = 3,

        [System.Runtime.Serialization.EnumMember(Value = "StartSetFramerate")]
        StartSetFramerate = 4,

        [System.Runtime.Serialization.EnumMember(Value = "StartSetRecordingFramerate")]
        StartSetRecordingFramerate = 5,

        [System.Runtime.Serialization.EnumMember(Value = "StartFeed")]
        StartFeed = 6,

        [System.Runtime.Serialization.EnumMember(Value = "RetrieveEdgeStorage")]
        RetrieveEdgeStorage = 7,

        [System.Runtime.Serialization.EnumMember(Value = "RetrieveEdgeStorageTimeOrMetadata")]
        RetrieveEdgeStorageTimeOrMetadata = 8,

        [System.Runtime.Serialization.EnumMember(Value = "StartRecordAllFrames")]
        StartRecordAllFrames = 9,

        [System.Runtime.Serialization.EnumMember(Value = "SetBookmark")]
        SetBookmark = 10,

        [System.Runtime.Serialization.EnumMember(Value = "CreateLogEntry")]
        CreateLogEntry = 11,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToCameras")]
        VideoWallSetToCameras = 12,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToText")]
        VideoWallSetToText = 13,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToPreset")]
        VideoWallSetToPreset = 14,

        [System.Runtime.Serialization.EnumMember(Value = "ActivateArchiving")]
        ActivateArchiving = 15,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallRemoveCameras")]
        VideoWallRemoveCameras = 16,

        [System.Runtime.Serialization.EnumMember(Value = "DeviceChangeSettings")]
        DeviceChangeSettings = 17,

        [System.Runtime.Serialization.EnumMember(Value = "StartPatrolling")]
        StartPatrolling = 18,

        [System.Runtime.Serialization.EnumMember(Value = "PausePatrolling")]
        PausePatrolling = 19,

        [System.Runtime.Serialization.EnumMember(Value = "SetMatrixView")]
        SetMatrixView = 20,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:e4852d57-f44e-4514-950b-15ed63908266")]
        DRARIVELActionE4852d57F44e4514950b15ed63908266 = 21,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:9c75c34f-8fe4-5267-91a4-357d9962ec6c")]
        DRARIVELAction9c75c34f8fe4526791a4357d9962ec6c = 22,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:47c713ce-920e-5b05-ae25-b7cbc2f66235")]
        DRARIVELAction47c713ce920e5b05Ae25B7cbc2f66235 = 23,

        [System.Runtime.Serialization.EnumMember(Value = "StartPluginOnDevices")]
        StartPluginOnDevices = 24,

        [System.Runtime.Serialization.EnumMember(Value = "StopPluginOnDevices")]
        StopPluginOnDevices = 25,

        [System.Runtime.Serialization.EnumMember(Value = "TriggerEventOnRemoteSite")]
        TriggerEventOnRemoteSite = 26,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum RulesStopActions
    {
        [System.Runtime.Serialization.EnumMember(Value = "StopRecording")]
        StopRecording = 0,

        [System.Runtime.Serialization.EnumMember(Value = "PtzMoveToDefault")]
        PtzMoveToDefault = 1,

        [System.Runtime.Serialization.EnumMember(Value = "PtzMoveToPreset")]
        PtzMoveToPreset = 2,

        [System.Runtime.Serialization.EnumMember(Value = "SetDeviceOutputState")]
        SetDeviceOutputState = 3,

        [System.Runtime.Serialization.EnumMember(Value = "StopSetFramerate")]
        StopSetFramerate = 4,

        [System.Runtime.Serialization.EnumMember(Value = "StopSetRecordingFramerate")]
        StopSetRecordingFramerate = 5,

        [System.Runtime.Serialization.EnumMember(Value = "StopFeed")]
        StopFeed = 6,

        [System.Runtime.Serialization.EnumMember(Value = "StopRecordAllFrames")]
        StopRecordAllFrames = 7,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToCameras")]
        VideoWallSetToCameras = 8,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToText")]
        VideoWallSetToText = 9,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallSetToPreset")]
        VideoWallSetToPreset = 10,

        [System.Runtime.Serialization.EnumMember(Value = "VideoWallRemoveCameras")]
        VideoWallRemoveCameras = 11,

        [System.Runtime.Serialization.EnumMember(Value = "DeviceChangeSettings")]
        DeviceChangeSettings = 12,

        [System.Runtime.Serialization.EnumMember(Value = "StopPatrolling")]
        StopPatrolling = 13,

        [System.Runtime.Serialization.EnumMember(Value = "ResumePatrolling")]
        ResumePatrolling = 14,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:e4852d57-f44e-4514-950b-15ed63908266")]
        DRARIVELActionE4852d57F44e4514950b15ed63908266 = 15,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:9c75c34f-8fe4-5267-91a4-357d9962ec6c")]
        DRARIVELAction9c75c34f8fe4526791a4357d9962ec6c = 16,

        [System.Runtime.Serialization.EnumMember(Value = "DRARIVELAction:47c713ce-920e-5b05-ae25-b7cbc2f66235")]
        DRARIVELAction47c713ce920e5b05Ae25B7cbc2f66235 = 17,

        [System.Runtime.Serialization.EnumMember(Value = "StartPluginOnDevices")]
        StartPluginOnDevices = 18,

        [System.Runtime.Serialization.EnumMember(Value = "StopPluginOnDevices")]
        StopPluginOnDevices = 19,

        [System.Runtime.Serialization.EnumMember(Value = "TriggerEventOnRemoteSite")]
        TriggerEventOnRemoteSite = 20,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum SetClientTimeProfileServerTaskItemSelection
    {
        [System.Runtime.Serialization.EnumMember(Value = "108F2E91-58EA-4AFC-9635-192B6E59F6D2")]
        _108F2E9158EA4AFC9635192B6E59F6D2 = 0,

        [System.Runtime.Serialization.EnumMember(Value = "182C4F7A-4EDB-48CA-94A6-3CB513766E71")]
        _182C4F7A4EDB48CA94A63CB513766E71 = 1,

        [System.Runtime.Serialization.EnumMember(Value = "00000000-0000-0000-0000-000000000000")]
        _00000000000000000000000000000000 = 2,
    }
}
