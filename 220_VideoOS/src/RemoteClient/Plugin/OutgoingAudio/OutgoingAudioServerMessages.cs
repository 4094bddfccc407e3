/*
 * Builds the byte messages the audio client sends and parses the XML body of its replies. Every
 * request starts with a line built from the RTSP method, URI and version constants, followed by
 * request-id and method-name headers and, for most requests, a Content-Length, content type and
 * encoding before a blank line and the body. Requests that list devices take an XML template from
 * an embedded resource and append one <id> element per device. An audio chunk becomes a WAV file
 * placed after a 4-byte sequence number and a fixed 136-byte URI field. All members are static and
 * keep no state.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
	public class OutgoingAudioServerMessages
	{
		#region Contructors
		public OutgoingAudioServerMessages() { }
		#endregion

		#region Methods
		/// <summary>
		/// BuildConnectRequest pairs this header with BuildRequestTrailer, which declares a body
		/// length of 0.
		/// </summary>
		public static byte[] BuildRequestHeader(int requestId, string method)
		{
			string output;

			output = string.Format("{0} {1} {2}\r\n", RTSP.Method.SetParameter, RTSP.Uri.Server, RTSP.Version);
			output += RTSP.Header.RequestId + RTSP.Delimiter + requestId + RTSP.CRLF;
			output += RTSP.Header.MethodName + RTSP.Delimiter + method + RTSP.CRLF;

			return Encoding.UTF8.GetBytes(output);
		}

		public static byte[] BuildRequestTrailer()
		{
			string output;

			// Since there is no content to send, we just send a Content-Length field that tells the server
			// there is no content.
			output = RTSP.Header.ContentLength + RTSP.Delimiter + 0 + RTSP.CRLF;
			output += RTSP.CRLF; // End of headers; start of content

			return Encoding.UTF8.GetBytes(output);
		}

		public static byte[] BuildConnectRequest(int requestId, string token)
		{
			byte[] headerBytes = BuildRequestHeader(requestId, RTSP.MethodName.Connect);
			byte[] trailerBytes = BuildRequestTrailer();

			int length = headerBytes.Length + trailerBytes.Length;
			int headerLength = (int)headerBytes.Length;

			byte[] commandBytes = new Byte[length];

			// Initialize command message
			Buffer.BlockCopy(headerBytes, 0, commandBytes, 0, headerBytes.Length);
			Buffer.BlockCopy(trailerBytes, 0, commandBytes, headerLength, trailerBytes.Length);

			return commandBytes;
		}

		/// <summary>
		/// Reads the template again on each call and copies lines up to the first one containing
		/// "&lt;devices"; that line and all later lines are left out, so the body ends with the
		/// appended ids, for example "&lt;id&gt;A&lt;/id&gt;&lt;id&gt;B&lt;/id&gt;".
		/// </summary>
		public static byte[] BuildInitializeRequest(int requestId, string transmissionType, List<Guid> deviceIds)
		{
			string output = ReadXml("AudioSpeakerIds.xml");
			if (output.Length == 0)
				return new byte[0];

			string[] lines = output.Split('\n');
			string outputForSend = String.Empty;
			for (int loop = 0; loop < lines.Length; loop++)
			{
				if (lines[loop].IndexOf("<devices") != -1)
				{// inject device guids
					foreach (Guid guid in deviceIds)
						outputForSend += String.Format("<id>{0}</id>", guid.ToString());
					break;
				}
				outputForSend += lines[loop] + "\n";
			}
			// An empty result, for example when the template's first line holds "<devices" and no
			// ids are given, yields an empty message.
			if (outputForSend.Length != 0)
				return BuildRequest(RTSP.MethodName.Initialize, "text/xml", requestId, outputForSend);
			return new byte[0];
		}

		public static byte[] BuildBeginSpeakRequest(int requestId, string transmissionType, ArrayList deviceIds, bool allowPushback)
		{
			string output = ReadXml("AudioSpeakerIds_Initiate.xml");
			if (output.Length == 0)
				return new byte[0];

			string[] lines = output.Split('\n');
			string outputForSend = String.Empty;
			for (int loop = 0; loop < lines.Length; loop++)
			{
				if (lines[loop].IndexOf("<devices") != -1)
				{// inject device guids
					foreach (Guid guid in deviceIds)
						outputForSend += String.Format("<id>{0}</id>", guid.ToString());
					break;
				}
				outputForSend += lines[loop] + "\n";
			}
			if (outputForSend.Length != 0)
				return BuildRequest(RTSP.MethodName.BeginSpeak, "text/xml", requestId, outputForSend);
			return new byte[0];
		}

		/// <summary>
		/// For 16-bit mono 8000 Hz, byteRate = 16*1*8000/8 = 16000 and blockAlign = 2; a 320-byte
		/// chunk gives a 364-byte WAV and a 4 + 136 + 364 = 504-byte body.
		/// </summary>
		public static byte[] BuildSpeakRequest(int requestId, int seqNumber, byte[] audioData, ushort channels, ushort bitsPerSample, uint samplerate)
		{
			VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - building speak request");
			if (audioData.Length == 0)
				return new byte[0];

			const int wavHeaderLength = 44;
			uint byteRate = ((uint)bitsPerSample * (uint)channels * samplerate) / 8;
			ushort blockAlign = (ushort)(bitsPerSample / 8);
			blockAlign *= channels;

			MemoryStream memStream = new MemoryStream(audioData.Length + wavHeaderLength);
			BinaryWriter writer = new BinaryWriter(memStream);

			// 0-3 : RIFF descriptor
			writer.Write(new char[] { 'R','I','F','F' });
			// The RIFF size excludes the 8-byte RIFF tag and size field, so it equals 36 plus the
			// audio length.
			writer.Write((uint)(wavHeaderLength + audioData.Length - 8));
			writer.Write(new char[] { 'W','A','V','E' });

			// 12-15 : fmt chunk
			writer.Write(new char[] { 'f','m','t',' ' });
			writer.Write((uint)16); // sub-chunk 1 size
			writer.Write((ushort)1); // PCM -audioformat
			writer.Write(channels);
			writer.Write(samplerate);
			writer.Write(byteRate);
			writer.Write(blockAlign);
			writer.Write(bitsPerSample);

			// 36-39 : data chunk
			writer.Write(new char[] { 'd','a','t','a' });
			writer.Write((uint)audioData.Length);
			writer.Write(audioData);
			// The array is copied out before the stream is disposed.
			byte[] wavData = memStream.ToArray();

			memStream.Dispose();
			writer.Flush();
			writer.Dispose();
			VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - building speak request (3)");

			byte[] requestUri = System.Text.ASCIIEncoding.UTF8.GetBytes(RTSP.Uri.Substream);
			// Array.Resize pads with zero bytes or truncates, so the URI field is always 136
			// bytes.
			System.Array.Resize<byte>(ref requestUri, 136);
			// BitConverter uses the host's byte order for the sequence number.
			byte[] sequenceData = System.BitConverter.GetBytes(seqNumber);
			Debug.Assert(sequenceData.Length == 4);
			Debug.Assert(requestUri.Length == 136);

			byte[] result = new byte[sequenceData.Length + requestUri.Length + wavData.Length];
			System.Buffer.BlockCopy(sequenceData, 0, result, 0, sequenceData.Length);
			System.Buffer.BlockCopy(requestUri, 0, result, sequenceData.Length, requestUri.Length);
			System.Buffer.BlockCopy(wavData, 0, result, sequenceData.Length + requestUri.Length, wavData.Length);

			VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - building speak request (4)");
			return BuildRequest(RTSP.MethodName.Speak, "audio/wav", requestId, result);
		}

		public static byte[] BuildEndSpeakRequest(int requestId)
		{
			return BuildRequest(RTSP.MethodName.EndSpeak, "text", requestId, "");
		}
		public static byte[] BuildUninitializeRequest(int requestId)
		{
			return BuildRequest(RTSP.MethodName.Uninitialize, "text", requestId, "");
		}
		#endregion

		/// <summary>
		/// The name must match the manifest resource name exactly; only FileNotFoundException is
		/// caught and turned into an empty string.
		/// </summary>
		public static string ReadXml(string rname)
		{
			string output = "";
			try
			{
				System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();

				System.IO.Stream file = thisExe.GetManifestResourceStream(rname);

				System.IO.StreamReader sr = new System.IO.StreamReader(file);

				output = sr.ReadToEnd();
				sr.Close();
				sr.Dispose();
			}
			catch (System.IO.FileNotFoundException ex)
			{
				VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioSocket - FileNotFoundException: " + ex.Message);
			}
			return output;
		}

		public static byte[] BuildRequest(string methodName, string contentType, int requestId, string xmlData)
		{
			return BuildRequest(methodName, contentType, requestId, Encoding.UTF8.GetBytes(xmlData));
		}
		
		/// <summary>
		/// Content-Length counts payload bytes, so text callers encode to UTF-8 first through the
		/// string overload.
		/// </summary>
		public static byte[] BuildRequest(string methodName, string contentType, int requestId, byte[] payload)
		{
			string output = string.Format("{0} {1} {2}\r\n", RTSP.Method.SetParameter, RTSP.Uri.Server, RTSP.Version);
			output += RTSP.Header.RequestId + ": " + requestId + RTSP.CRLF;
			output += RTSP.Header.MethodName.ToString() + RTSP.Delimiter + methodName + RTSP.CRLF;
			output += RTSP.Header.ContentLength + RTSP.Delimiter + payload.Length + RTSP.CRLF;
			output += RTSP.Header.ContentType + RTSP.Delimiter + contentType + RTSP.CRLF;
			output += RTSP.Header.StringEncoding + RTSP.Delimiter + RTSP.Encoding.UTF8 + RTSP.CRLF;
			output += RTSP.CRLF; // end of header fields; following will be actual content

			return BuildBinaryRequest(output, payload);
		}
		
		private static byte[] BuildBinaryRequest(string requestText, byte[] byteBuffer)
		{
			byte[] asciiBytes = Encoding.UTF8.GetBytes(requestText);
			byte[] bytes;

			int byteLength = (int)asciiBytes.Length + byteBuffer.Length;
			int headerLength = (int)asciiBytes.Length;

			bytes = new Byte[byteLength];

			// Initialize command message
			Buffer.BlockCopy(asciiBytes, 0, bytes, 0, asciiBytes.Length);
			Buffer.BlockCopy(byteBuffer, 0, bytes, headerLength, byteBuffer.Length);

			return bytes;
		}
		
		/// <summary>
		/// Reads only the first /failed-devices/device-error/id element and converts the text of
		/// each child node to a GUID, skipping any that fail; it returns true in every case.
		/// </summary>
		public static bool ReadResponseXml(string outputString, out ArrayList guids)
		{
			guids = new ArrayList();
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(outputString);
			XmlNode idNode = doc.SelectSingleNode("/failed-devices/device-error/id");
			if (idNode != null)
			{
				foreach (XmlNode childNode in idNode.ChildNodes)
				{
					Guid device = Guid.Empty;
					try
					{
						device = System.Xml.XmlConvert.ToGuid(childNode.InnerText);
						guids.Add(device);
					}
					catch {}
				}
			}
			return true;
		}
	}
}
