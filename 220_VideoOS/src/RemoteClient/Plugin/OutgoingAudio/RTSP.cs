namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
	/// <summary>
	/// Protocol constants of the outgoing audio request messages (OutgoingAudioServerMessages):
	/// a SET_PARAMETER request line, the header names that ImageServerClient reads back from the
	/// responses, and the method names that its response handling switches on.
	/// </summary>
	internal static class RTSP
	{
		public const string Version = "RTSP/1.0";
		public const string Delimiter = ": ";
		public const string CRLF = "\r\n";

		internal static class Method
		{
			public const string SetParameter = "SET_PARAMETER";
		}

		internal static class Uri
		{
			public const string Server = "/imageserver";
			public const string Substream = "/imageserver/speak";
		}

		internal static class Header
		{
			public const string RequestId = "X-RequestId";
			public const string MethodName = "X-MethodName";
			public const string ContentLength = "Content-Length";
			public const string ContentType = "Content-Type";
			public const string StringEncoding = "X-StringEncoding";
		}

		/// <summary>
		/// The method names, as ImageServerClient.HandleResponse compares them in the responses.
		/// </summary>
		internal static class MethodName
		{
			public const string Connect = "connect";
			public const string Initialize = "initialize";
			public const string BeginSpeak = "beginspeak";
			public const string Speak = "speak";
			public const string EndSpeak = "endspeak";
			public const string Uninitialize = "uninitialize";
		}

		internal static class Encoding
		{
			public const string UTF8 = "utf-8";
		}
	}
}
