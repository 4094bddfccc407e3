namespace VideoOS.Common.Integration.Definition
{
	/// <summary>
	/// Reference ids for types in a driver manifest.
	/// </summary>
	/// <remarks>
	/// <para>
	/// These ids can be used as shortcuts/constants in type definition, 
	/// but not all types are listed in this file since it may vary between drivers.
	/// </para>
	/// </remarks>
	public static class TypeReferenceIds
	{
		/// <summary>
		/// ReferenceID for element that represents the product on a device.
		/// </summary>
		public static readonly System.Guid ProductId = new System.Guid("DAF813F8-2E02-4AE5-9F0F-B0FB203D3CB6");

		/// <summary>
		/// ReferenceID for element that represents the product name on a device.
		/// </summary>
		public static readonly System.Guid ProductName = new System.Guid("1C6D00BC-C0BE-49D2-B397-2EAB375535DC");

		/// <summary>
		/// ReferenceID for element that represents the hardware name on a device.
		/// </summary>
		public static readonly System.Guid HardwareName = new System.Guid("30ECED8B-7185-44FE-B78D-65639F8F6DB4");

		/// <summary>
		/// ReferenceID for element that represents the mac address on a device.
		/// </summary>
		public static readonly System.Guid MacAddress = new System.Guid("F9D27CE8-8FA9-4B91-8C85-3E80DE7EF0AB");

		/// <summary>
		/// ReferenceID for element that represents the remote log on address on a device.
		/// </summary>
		public static readonly System.Guid RemoteLogOnAddress = new System.Guid("51A16724-4F32-449E-8813-A1D50DC73C31");

		/// <summary>
		/// ReferenceID for element that represents the firmware version on a device.
		/// </summary>
		public static readonly System.Guid FirmwareVersion = new System.Guid("FC714851-E998-4738-A140-F4FF20E99DEB");

		/// <summary>
		/// ReferenceID for element that represents the serial number on a device.
		/// </summary>
		public static readonly System.Guid SerialNumber = new System.Guid("F1DED00E-9614-475F-A6F7-BA29FCA8DE39");

		/// <summary>
		/// ReferenceID for element that represents the resolution of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Resolution = new System.Guid("2B25C3C5-35BA-4EC1-A748-F225732161ED");

		/// <summary>
		/// ReferenceID for element that represents the InterconnectEventSubscription on a device.
		/// </summary>
		public static readonly System.Guid InterconnectEventSubscription = new System.Guid("AC7AA761-55F1-4225-BA21-10B66523036C");

		/// <summary>
		/// ReferenceID for element that represents the interconnect support failover and move on a device.
		/// </summary>
		public static readonly System.Guid InterconnectSupportFailoverAndMove = new System.Guid("6A22125A-A3CF-47D6-9BFA-E383BE0FEA9F");

		/// <summary>
		/// ReferenceID for element that represents the resolution type of videostreams on a device.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int")]
		public static readonly System.Guid Resolution2 = new System.Guid("BF62385C-8DFB-4B07-8CAE-C999291957D3");

		/// <summary>
		/// ReferenceID for element that represents the resolution int of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionInt = new System.Guid("EAC2DF29-67BB-4F19-A7F6-78E3B48E748A");

		/// <summary>
		/// ReferenceID for element that represents the resolution mjpeg of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionMJPEG = new System.Guid("4548A47F-D425-4B4F-8717-78655E554AFC");

		/// <summary>
		/// ReferenceID for element that represents the resolution mpeg of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionMpeg = new System.Guid("4ED3380A-1EC6-4698-AD69-4EAABCA3BD16");

		/// <summary>
		/// ReferenceID for element that represents the resolution multi stream of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionMultiStream = new System.Guid("09F0FFEC-3D82-4DA9-8517-DC25D495359D");

		/// <summary>
		/// ReferenceID for element that represents the resolution pattern of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionPattern = new System.Guid("7C25A7AC-4229-439C-AC8C-9D9332EC2B68");

		/// <summary>
		/// ReferenceID for element that represents the resolution second stream of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionSecondStream = new System.Guid("1ED34A45-8A78-44D2-8B6F-E159DFB5C951");

		/// <summary>
		/// ReferenceID for element that represents the jpeg resolution of videostreams on a device.
		/// </summary>
		public static readonly System.Guid JpegResolution = new System.Guid("D34F70EB-7AFA-4A9F-98C2-477464391F80");

		/// <summary>
		/// ReferenceID for element that represents the H.264 model resolution of videostreams on a device.
		/// </summary>
		public static readonly System.Guid H264ModelResolution = new System.Guid("62E4A3DE-E850-412F-AE93-540B3300202A");

		/// <summary>
		/// ReferenceID for element that represents the max resolution of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MaxResolution = new System.Guid("01515371-F532-4F55-8008-3B385773783F");

		/// <summary>
		/// ReferenceID for element that represents the rotation of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Rotation = new System.Guid("5C60858E-6C3D-4859-9BFD-0FEE56703B41");

		/// <summary>
		/// ReferenceID for element that represents the mpeg fps of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MpegFps = new System.Guid("54D63B7C-F463-464E-9518-AFB600FDBD48");

		/// <summary>
		/// ReferenceID for element that represents the mpeg control mode of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MpegControlMode = new System.Guid("364AE0F9-EE2F-430C-8DB9-358C031C4BB5");

		/// <summary>
		/// ReferenceID for element that represents the mpeg control priority of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MpegControlPriority = new System.Guid("FFFAFDCE-8BCF-4A77-91ED-876E286D2437");

		/// <summary>
		/// ReferenceID for element that represents the mpeg target bitrate of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MpegTargetBitrate = new System.Guid("476C996A-B68E-47FE-A74F-A8806D3F6AD1");

		/// <summary>
		/// ReferenceID for element that represents the max bitrate of videostreams on a device.
		/// </summary>
		public static readonly System.Guid MaxBitrate = new System.Guid("6134397A-67B3-4028-8A51-780ED05331B8");

		/// <summary>
		/// ReferenceID for element that represents the fps of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Fps = new System.Guid("6527C12A-06F1-4F58-A2FE-6640C61707E0");

		/// <summary>
		/// ReferenceID for element that represents the brightness of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Brightness = new System.Guid("E5939E58-9DE7-470A-9C76-C508E61A2942");

		/// <summary>
		/// ReferenceID for element that represents the contrast of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Contrast = new System.Guid("597DD4E9-7AD8-4B24-960D-D64B0B08A3A5");

		/// <summary>
		/// ReferenceID for element that represents the compression of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Compression = new System.Guid("14AECE26-1BB2-4732-B267-B5BF3E80EA46");

		/// <summary>
		/// ReferenceID for element that represents the default stream of videostreams on a device.
		/// </summary>
		public static readonly System.Guid DefaultStream = new System.Guid("EEE124FE-6C35-487F-9FAF-015BCB1548CE");

		/// <summary>
		/// ReferenceID for element that represents the output state on a device.
		/// </summary>
		public static readonly System.Guid OutputState = new System.Guid("5B36A3A4-B960-4D70-93BD-C5F798B3D695");

		/// <summary>
		/// ReferenceID for element that represents the output trigger time on a device.
		/// </summary>
		public static readonly System.Guid OutputTriggerTime = new System.Guid("D5DAF913-A4BB-4170-A53D-E67A4F8C0C8E");

		/// <summary>
		/// ReferenceID for element that represents the input rise trigger on a device.
		/// </summary>
		public static readonly System.Guid InputRiseTrigger = new System.Guid("17FED4CC-304B-4945-9210-BC208DB26698");

		/// <summary>
		/// ReferenceID for element that represents the input state on a device.
		/// </summary>
		public static readonly System.Guid InputState = new System.Guid("1623532F-0A78-46EE-ADE5-874532A43E27");

		/// <summary>
		/// ReferenceID for element that represents the alert event server IP on a device.
		/// </summary>
		public static readonly System.Guid AlertEventServerIP = new System.Guid("5ADCDA37-78B3-4AB9-93E5-966EDE722FA3");

		/// <summary>
		/// ReferenceID for element that represents the alert event server port on a device.
		/// </summary>
		public static readonly System.Guid AlertEventServerPort = new System.Guid("922AAF32-821A-4E24-A646-72A4AE592364");

		/// <summary>
		/// ReferenceID for element that represents the ftp event server IP on a device.
		/// </summary>
		public static readonly System.Guid FtpEventServerIP = new System.Guid("B520F818-978D-4869-8237-DE804DCBE4C3");

		/// <summary>
		/// ReferenceID for element that represents the ftp event server port on a device.
		/// </summary>
		public static readonly System.Guid FtpEventServerPort = new System.Guid("B335744D-478F-428F-99AB-F8D1C27EA736");

		/// <summary>
		/// ReferenceID for element that represents the SMTP event server IP on a device.
		/// </summary>
		public static readonly System.Guid SmtpEventServerIP = new System.Guid("18BF9B14-D675-40A1-B57D-90A03272468A");

		/// <summary>
		/// ReferenceID for element that represents the SMTP event server port on a device.
		/// </summary>
		public static readonly System.Guid SmtpEventServerPort = new System.Guid("5F614912-4C46-453E-9043-3BFC15321E56");

		/// <summary>
		/// ReferenceID for element that represents the internal event server IP on a device.
		/// </summary>
		public static readonly System.Guid InternalEventServerIP = new System.Guid("9F739984-A2C0-4E09-AAB6-97F229E9F208");

		/// <summary>
		/// ReferenceID for element that represents the internal event server port on a device.
		/// </summary>
		public static readonly System.Guid InternalEventServerPort = new System.Guid("AF8875BC-7B45-4EBC-92DC-4E3959810A2E");

		/// <summary>
		/// ReferenceID for element that represents the event type on a device.
		/// </summary>
		public static readonly System.Guid EventType = new System.Guid("35ED3E0B-FEC1-4A14-8CF2-BA5FDE69A6D4");

		/// <summary>
		/// ReferenceID for element that represents the event id on a device.
		/// </summary>
		public static readonly System.Guid EventId = new System.Guid("3FE6D5F7-161A-434F-93BE-BB4B8413D958");

		/// <summary>
		/// ReferenceID for element that represents the event schema id on a device.
		/// </summary>
		public static readonly System.Guid EventSchemaId = new System.Guid("ABE40DF2-2F1B-4255-8E81-F33561655BC3");

		/// <summary>
		/// ReferenceID for element that represents the event parsing on a device.
		/// </summary>
		public static readonly System.Guid EventParsing = new System.Guid("A93F021D-0BB0-4099-BCBE-2CCA4164DA2B");

		/// <summary>
		/// ReferenceID for element that represents the PTZ enabled on a device.
		/// </summary>
		public static readonly System.Guid PtzEnabled = new System.Guid("338D6DB1-160E-4CAC-A5D4-3FCF8068A955");

		/// <summary>
		/// ReferenceID for element that represents the PTZ centerOnPositionInView support on a device.
		/// </summary>
		public static readonly System.Guid PtzCenterOnPositionInView = new System.Guid("7244099B-01E8-4EAF-A4EE-AD0BBD9E8C9A");

		/// <summary>
		/// ReferenceID for element that represents the PTZ center and zoom to rectangle on a device.
		/// </summary>
		public static readonly System.Guid PtzCenterAndZoomToRectangle = new System.Guid("6B14D041-4C03-4656-9EB9-65D7428D18E9");

		/// <summary>
		/// ReferenceID for element that represents the PTZ home support on a device.
		/// </summary>
		public static readonly System.Guid PtzHomeSupport = new System.Guid("EDDCA939-2A8B-4A76-A38B-F03E0971CFB3");

		/// <summary>
		/// ReferenceID for element that represents the PTZ diagonal support on a device.
		/// </summary>
		public static readonly System.Guid PtzDiagonalSupport = new System.Guid("ED4074A4-6332-49C1-B369-900CC11D2277");

		/// <summary>
		/// ReferenceID for element that represents the PTZ pan on a device.
		/// </summary>
		public static readonly System.Guid PtzPan = new System.Guid("A7C77DAC-A453-49B9-8B5B-F62032F68889");

		/// <summary>
		/// ReferenceID for element that represents the PTZ tilt on a device.
		/// </summary>
		public static readonly System.Guid PtzTilt = new System.Guid("3DF02E10-0E76-4861-BCB2-BF6E4A9852D0");

		/// <summary>
		/// ReferenceID for element that represents the PTZ zoom on a device.
		/// </summary>
		public static readonly System.Guid PtzZoom = new System.Guid("C8DBA1DB-F29B-414E-B4CA-B0D24B63E17E");

		/// <summary>
		/// ReferenceID for element that represents the PTZ preset configuration on a device.
		/// </summary>
		public static readonly System.Guid PtzPresetConfiguration = new System.Guid("26DD6402-87DD-4507-B613-C515A1C856CB");

		/// <summary>
		/// ReferenceID for element that represents the aspect ratio correction on a device.
		/// </summary>
		public static readonly System.Guid AspectRatioCorrection = new System.Guid("BD4D5984-5566-4961-87E6-AF959B840E90");

		/// <summary>
		/// ReferenceID for element that represents the color on a device.
		/// </summary>
		public static readonly System.Guid Color = new System.Guid("C92A48A3-1B60-455C-BD17-EF32250599C4");

		/// <summary>
		/// ReferenceID for element that represents the video standard on a device.
		/// </summary>
		public static readonly System.Guid VideoStandard = new System.Guid("8E9645CE-73DA-4FB7-A5DD-02C8BE3492E1");

		/// <summary>
		/// ReferenceID for element that represents the sharpness on a device.
		/// </summary>
		public static readonly System.Guid Sharpness = new System.Guid("AA6C78A2-E3C3-4002-AA3B-597A5208DA25");

		/// <summary>
		/// ReferenceID for element that represents the JPEG quality on a device.
		/// </summary>
		public static readonly System.Guid JpegQuality = new System.Guid("C0D15762-A3FB-4219-B29D-350E37BA66B8");

		/// <summary>
		/// ReferenceID for element that represents the JPEG bandwidth on a device.
		/// </summary>
		public static readonly System.Guid JpegBandwidth = new System.Guid("5BDC5565-8AA3-4287-89C4-58C3E9B8D4BD");

		/// <summary>
		/// ReferenceID for element that represents the MPEG 4 bit rate on a device.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
		public static readonly System.Guid Mpeg4Bitrate = new System.Guid("7EF97ED5-5A53-4331-AEA9-11E4954D1E4A");

		/// <summary>
		/// ReferenceID for element that represents the mpeg 4 I-frame interval on a device.
		/// </summary>
		public static readonly System.Guid Mpeg4IFrameInterval = new System.Guid("38476F5F-63FF-4AB0-8BB0-0B80DA38D2A2");

		/// <summary>
		/// ReferenceID for element that represents the MPEG 4 auto rate on a device.
		/// </summary>
		public static readonly System.Guid Mpeg4AutoRate = new System.Guid("056BDE2D-4B3F-4D3B-8697-73246EBD40D8");

		/// <summary>
		/// ReferenceID for element that represents the event source on a device.
		/// </summary>
		public static readonly System.Guid EventSource = new System.Guid("DB02F504-7327-47F4-A649-20107139B206");

		/// <summary>
		/// ReferenceID for element that represents the event enabled on a device.
		/// </summary>
		public static readonly System.Guid EventEnabled = new System.Guid("A5119B05-53D2-4009-80DA-F8D65A4132EA");

		/// <summary>
		/// ReferenceID for element that represents the motion window position on a device.
		/// </summary>
		public static readonly System.Guid EventMotionWindow = new System.Guid("97B4D37E-FE77-4796-9D3C-D2D63AFEC3BF");

		/// <summary>
		/// ReferenceID for element that represents the image source for event on a device.
		/// </summary>
		public static readonly System.Guid EventImageSource = new System.Guid("E2F45635-0B69-4A4B-9F31-1173481A5642");

		/// <summary>
		/// ReferenceID for element that represents the event include images on a device.
		/// </summary>
		public static readonly System.Guid EventIncludeImages = new System.Guid("9E57E8A4-CE00-40BE-A4B5-34790EA0894E");

		/// <summary>
		/// ReferenceID for element that represents the event prebuffer images count on a device.
		/// </summary>
		public static readonly System.Guid EventPrebufferImageCount = new System.Guid("DE40BCEA-5E53-45BB-8185-EAE86823F521");

		/// <summary>
		/// ReferenceID for element that represents the event prebuffer time on a device.
		/// </summary>
		public static readonly System.Guid EventPrebufferSeconds = new System.Guid("450F7843-459E-46FE-A631-6F6C012478BA");

		/// <summary>
		/// ReferenceID for element that represents the event prebuffer fps on a device.
		/// </summary>
		public static readonly System.Guid EventPrebufferFps = new System.Guid("83A2B8F4-B45F-44BC-9F53-4A0E336CCAAC");

		/// <summary>
		/// ReferenceID for element that represents the user data of an event on a device.
		/// </summary>
		public static readonly System.Guid EventUserData = new System.Guid("391765A1-D424-45CB-8F98-51AD6413F31C");

		/// <summary>
		/// ReferenceID for element that represents if an event is preconfigured on a device.
		/// </summary>
		public static readonly System.Guid EventPreconfigured = new System.Guid("B9567049-C3EB-44C5-81BC-9BFBDFD9DEA3");

		/// <summary>
		/// ReferenceID for element that represents the audio codec on a device.
		/// </summary>
		public static readonly System.Guid AudioCodec = new System.Guid("188A93DE-67D8-417E-BCFC-FF5B3F74434A");

		/// <summary>
		/// ReferenceID for element that represents the quality on a device.
		/// </summary>
		public static readonly System.Guid Quality = new System.Guid("6D18E398-533C-4648-AF49-F0DED07276A3");

		/// <summary>
		/// ReferenceID for element that represents the PowerFrequency on a device.
		/// </summary>
		public static readonly System.Guid PowerFrequency = new System.Guid("BB49623F-DC0E-4E48-B4D4-36B9BB95B8F0");

		/// <summary>
		/// ReferenceID for element that represents the WhiteBalance on a device.
		/// </summary>
		public static readonly System.Guid WhiteBalance = new System.Guid("E8D99D13-1BAC-457E-943C-A690C3AF00B2");

		/// <summary>
		/// ReferenceID for element that represents the Mounting on a device.
		/// </summary>
		public static readonly System.Guid Mounting = new System.Guid("BBB3B54F-DA53-425F-B1D4-32FDA4CF6F33");

		/// <summary>
		/// ReferenceID for element that represents the DownSampling on a device.
		/// </summary>
		public static readonly System.Guid DownSampling = new System.Guid("5517A47A-EEA3-4E45-819D-6D9F972A8CC4");

		/// <summary>
		/// ReferenceID for element that represents the CropWindowLeft on a device.
		/// </summary>
		public static readonly System.Guid CropWindowLeft = new System.Guid("DBCE7441-5F6C-4ABC-A038-12CDC3BFECFC");

		/// <summary>
		/// ReferenceID for element that represents the CropWindowTop on a device.
		/// </summary>
		public static readonly System.Guid CropWindowTop = new System.Guid("D875BA98-A45A-4178-9DE1-64BDAE86F59C");

		/// <summary>
		/// ReferenceID for element that represents the CropWindowWidth on a device.
		/// </summary>
		public static readonly System.Guid CropWindowWidth = new System.Guid("BC57EF93-9F6D-4BD7-9D80-17CD8461FD56");

		/// <summary>
		/// ReferenceID for element that represents the CropWindowHeight on a device.
		/// </summary>
		public static readonly System.Guid CropWindowHeight = new System.Guid("FE866E9B-5FFE-4161-B16C-DDF1E33EAA31");

		/// <summary>
		/// ReferenceID for element that represents the bitrate on a device.
		/// </summary>
		public static readonly System.Guid Bitrate = new System.Guid("4050FBB4-0ACF-4E38-B188-A3D4959DEB6F");

		/// <summary>
		/// ReferenceID for element that represents the Lighting on a device.
		/// </summary>
		public static readonly System.Guid Lighting = new System.Guid("2B83AC8A-7E0B-4E93-9D15-3E14FC26EADD");

		/// <summary>
		/// ReferenceID for element that represents the resolution type of videostreams on a device.
		/// </summary>
		public static readonly System.Guid ResolutionT = new System.Guid("BF62385C-8DFB-4B07-8CAE-C999291957D3");

		/// <summary>
		/// ReferenceID for element that represents the quality type of videostreams on a device.
		/// </summary>
		public static readonly System.Guid QualityT = new System.Guid("76C2FFE9-E4DF-4A6E-8B60-3E37CFE9DD4C");

		/// <summary>
		/// ReferenceID for element that represents the dual codec on a device.
		/// </summary>
		public static readonly System.Guid DualCodec = new System.Guid("4237032A-63D6-4507-B68A-E7DB2D7CBC03");

		/// <summary>
		/// ReferenceID for element that represents the video codec on a device.
		/// </summary>
		public static readonly System.Guid VideoCodec = new System.Guid("BA2432BD-3E2A-4CCD-8F49-E75D20D4F16C");

		/// <summary>
		/// ReferenceID for element that represents the saturation of videostreams on a device.
		/// </summary>
		public static readonly System.Guid Saturation = new System.Guid("FF68A9DC-53C5-4E27-B3B3-1D44A8EDDA78");

		/// <summary>
		/// ReferenceID for element that represents the day night of videostreams on a device.
		/// </summary>
		public static readonly System.Guid DayNight = new System.Guid("367B6FC2-1EF7-4862-ADA2-040214BF5D07");

		/// <summary>
		/// ReferenceID for element that represents the day night mode of videostreams on a device.
		/// </summary>
		public static readonly System.Guid DayNightMode = new System.Guid("5D999488-1FC5-4332-8860-8295DE4E4598");


		/// <summary>
		/// ReferenceID for element that represents the use PTZ device id on a device.
		/// </summary>
		public static readonly System.Guid PtzUsePtzDeviceId = new System.Guid("C93A2DEF-9B4D-488B-827A-40760AE733C8");

		/// <summary>
		/// ReferenceID for element that represents the PTZ com port on a device.
		/// </summary>
		public static readonly System.Guid PtzComPort = new System.Guid("ADFF2878-B96C-47FF-AEEC-DF2BE5679B7B");

		/// <summary>
		/// ReferenceID for element that represents the PTZ device id on a device.
		/// </summary>
		public static readonly System.Guid PtzDeviceId = new System.Guid("2C975BBA-0DC8-4A92-B2E4-2B31EA7D58B0");

		/// <summary>
		/// ReferenceID for element that represents the PTZ protocol on a device.
		/// </summary>
		public static readonly System.Guid PtzProtocol = new System.Guid("2A18E5A2-A31B-4D69-9445-CBF12501ABCD");

		/// <summary>
		/// ReferenceID for element that represents flip rotate on a device.
		/// </summary>
		public static readonly System.Guid FlipRotate = new System.Guid("ACB15DE2-2C2F-4A26-8D67-F4F4F23C9CCB");

		/// <summary>
		/// ReferenceID for element that represents include date and time on a device.
		/// </summary>
		public static readonly System.Guid IncludeDateTime = new System.Guid("2D684DFD-2A9E-43F3-AE30-EEC9BBC7176E");

		/// <summary>
		/// ReferenceID for element that represents include date on a device.
		/// </summary>
		public static readonly System.Guid IncludeDate = new System.Guid("134F2F85-2676-4235-BBD1-9713A4F7F066");

		/// <summary>
		/// ReferenceID for element that represents include time on a device.
		/// </summary>
		public static readonly System.Guid IncludeTime = new System.Guid("56ACD22C-0A96-43D0-B14A-B01FDDDC9186");

		/// <summary>
		/// ReferenceID for element that represents the bandwidth on a device.
		/// </summary>
		public static readonly System.Guid BandWidth = new System.Guid("5BE128A3-BDEC-4FEE-8690-D575DF03E3EE");

		/// <summary>
		/// ReferenceID for element that represents the active output state on a device.
		/// </summary>
		public static readonly System.Guid ActiveOutputState = new System.Guid("BA36E8D6-F532-47F2-AFE7-06DF4EA6E1B2");

		/// <summary>
		/// ReferenceID for element that represents the compression list on a device.
		/// </summary>
		public static readonly System.Guid CompressionList = new System.Guid("EB88532E-2828-4FDA-8968-52A227B29C71");

		/// <summary>
		/// ReferenceID for element that represents the event post event buffer trigger delay time on a device.
		/// </summary>
		public static readonly System.Guid EventPostBufferSeconds = new System.Guid("811A3764-20A4-49D5-AB4F-3603CB1AF8C3");

		/// <summary>
		/// ReferenceID for element that represents the event post event buffer trigger fps on a device.
		/// </summary>
		public static readonly System.Guid EventPostBufferFps = new System.Guid("0D5C0EFE-5426-40BF-BB1C-C1BFCA1995F5");

		/// <summary>
		/// ReferenceID for element that represents the attachment save path on a device.
		/// </summary>
		public static readonly System.Guid AttachmentSavePath = new System.Guid("59094737-81C6-4FC2-B748-0005C390A775");

		/// <summary>
		/// ReferenceID for element that represents the device name on a device.
		/// </summary>
		public static readonly System.Guid DeviceName = new System.Guid("B9AFB752-F82A-4522-A3CC-9155C69A7146");

		/// <summary>
		/// ReferenceID for element that represents the device id on a device.
		/// </summary>
		public static readonly System.Guid DeviceId = new System.Guid("C7A3ADD5-2EDC-4852-A72E-8BA695156C99");

		/// <summary>
		/// ReferenceID for element that represents the detected model name on a device.
		/// </summary>
		public static readonly System.Guid DetectedModelName = new System.Guid("928B6039-4E4A-4B03-9A82-A1CF29748ACC");

		/// <summary>
		/// ReferenceID for element that represents if the device supports edge storage.
		/// </summary>
		public static readonly System.Guid EdgeStorageSupported = new System.Guid("E89CDFA5-491F-4B14-9D28-FB98F3948449");

		/// <summary>
		/// ReferenceID for element that represents if edge storage is enabled on the device.
		/// </summary>
		public static readonly System.Guid EdgeStorageEnabled = new System.Guid("CAC23FD5-8947-46AC-BC1C-76A923AC6797");

		/// <summary>
		/// ReferenceID for element that represents the edge storage index on a device (if more SD cards).
		/// </summary>
		public static readonly System.Guid EdgeStorageIndex = new System.Guid("9504767D-20F5-4AEC-8DBE-0D6824B795CF");

		/// <summary>
		/// ReferenceID for element that represents the edge default parallel indexing supported devices option on a device.
		/// </summary>
		public static readonly System.Guid EdgeDefaultParallelDevices = new System.Guid("6B7912EE-2519-4677-9D53-B534BA1FBE1F");

		/// <summary>
		/// ReferenceID for element that represents the audio input device connected to a speaker on the device.
		/// </summary>
		public static readonly System.Guid ICPRelatedMicrophone = new System.Guid("9C3FD59E-8613-4257-A547-67CC84946441");

		/// <summary>
		/// ReferenceID for element that represents the speaker connected to an audio inpiut device on the device.
		/// </summary>
		public static readonly System.Guid ICPRelatedSpeaker = new System.Guid("052802E5-5C43-49D1-B902-03B702AD5997");

		/// <summary>
		/// ReferenceID for element that represents related metadata ids on the device .
		/// </summary>
		public static readonly System.Guid ICPRelatedMetadataIds = new System.Guid("201E92D5-DE5D-4575-96E0-0C8047E26F98");

		/// <summary>
		/// ReferenceID for element that represents the valid time on the device.
		/// </summary>
		public static readonly System.Guid ValidTime = new System.Guid("ED0E8CFD-58BA-4334-8B47-111AA5D255C6");

		/// <summary>
		/// ReferenceID for element that represents the codec on the device.
		/// </summary>
		public static readonly System.Guid Codec = new System.Guid("78622C19-58AE-40D4-8EEA-17351F4273B6");

		/// <summary>
		/// ReferenceID for element that represents the max GOP mode on the device.
		/// </summary>
		public static readonly System.Guid MaxGopMode = new System.Guid("5254832A-17E6-4FD5-81B8-B26B63AC9AED");

		/// <summary>
		/// ReferenceID for element that represents the max GOP size on the device.
		/// </summary>
		public static readonly System.Guid MaxGopSize = new System.Guid("A338F8DB-BAE3-4AB0-9CB8-C398FF352E53");

		/// <summary>
		/// ReferenceID for element that represents the https enabled flag.
		/// </summary>
		public static readonly System.Guid HttpsEnabled = new System.Guid("DA6E7891-54FA-4902-8164-75A790C11F17");

		/// <summary>
		/// ReferenceID for element that represents the https port.
		/// </summary>
		public static readonly System.Guid HttpsPort = new System.Guid("2B22F067-7AA4-4486-A206-85CBE3BE3285");

		/// <summary>
		/// ReferenceID for element that represents the change password supported flag.
		/// </summary>
		public static readonly System.Guid PasswordChangeSupported = new System.Guid("FA67129C-F392-47DB-8173-06EA486B66E5");

		/// <summary>
		/// ReferenceID for element that represents the change password min length option.
		/// </summary>
		public static readonly System.Guid PasswordChangeMinLength = new System.Guid("34766021-2AC9-4863-85FF-A09A805FC40D");

		/// <summary>
		/// ReferenceID for element that represents the change password max length option.
		/// </summary>
		public static readonly System.Guid PasswordChangeMaxLength = new System.Guid("C14FE929-EEB3-4E7E-9EF5-79F8233B5DE5");

		/// <summary>
		/// ReferenceID for element that represents the change password requirements option.
		/// </summary>
		public static readonly System.Guid PasswordChangeRequirements = new System.Guid("A67E3DD2-05F7-4CDE-993F-31BD64530280");

		/// <summary>
		/// ReferenceID for element that represents the user management supported flag.
		/// </summary>
		public static readonly System.Guid UserHandlingSupported = new System.Guid("AC2970B5-C0B2-47CC-865B-4FBB53917D2E");

		/// <summary>
		/// ReferenceID for element that represents the network settings management supported flag.
		/// </summary>
		public static readonly System.Guid NetworkSettingsManagementSupported = new System.Guid("38D08A18-9A43-4A1D-B1D6-422B71BC8102");

		/// <summary>
		/// ReferenceID for element that represents the recorder address option.
		/// </summary>
		public static readonly System.Guid RecorderAddress = new System.Guid("97288B95-4DCA-4085-B68B-9EB6126F6E4F");

		/// <summary>
		/// ReferenceID for element that represents username and password for a recorder.
		/// </summary>
		public static readonly System.Guid RecorderCredentials = new System.Guid("1F7026A6-BF2D-4D08-9A4F-4D9CAC61D004");

		/// <summary>
		/// ReferenceID for element that represents the driver event ID from the device. This ID corresponds to the device's original event ID (not MeltaLio event ID, as processed by the RD). The DRARIVEL uses it to separate each driver event type. If the DRARIVEL uses more types of event signals from devices, it might receive more messages from devices. With this value, the DRARIVEL distinguishes between these different message types.
		/// </summary>
		public static readonly System.Guid DriverEventId = new System.Guid("9FB39B54-EC2B-4616-9ABC-B6B438C7BBBF");

		// Ids the recording server (221) reads that stand nowhere in the tree: this build's own values,
		// which a driver definition names for the type of its capability.

		/// <summary>
		/// ReferenceID for element that represents the resolution of an ICP driver's video stream.
		/// </summary>
		public static readonly System.Guid ICPResolution = new System.Guid("BECBF8DF-97C7-4D9D-BC8C-4AF35ACE5409");

		/// <summary>
		/// ReferenceID for element that represents the resolution of a DRARIVEL driver's video stream.
		/// </summary>
		public static readonly System.Guid DRARIVELResolution = new System.Guid("D2881EC1-B91B-4FFF-A5AC-A582D83A4636");

		/// <summary>
		/// ReferenceID for element that represents the Zipstream frame rate mode of a stream (one of its values is the dynamic frame rate).
		/// </summary>
		public static readonly System.Guid ZipstreamFpsMode = new System.Guid("2B578085-900D-481C-8C55-31E4E5A0192F");
	}
}
