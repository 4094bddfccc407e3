/*
 * One part of a multipart body: its content length, content type and content object. Header text,
 * given as a string or as bytes to decode, is split into name/value pairs by ValueHelper.
 * ParseHeaderValuePair keeps only Content-Length and Content-Type and ignores every other header.
 */
using System;
using System.Text;

using System.Runtime.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
	public class MultipartEntry
	{
        private const string CLASS_LOGPREFIX = "[ImageServer.MultipartEntry] ";

		public MultipartEntry()
		{
			// -1 means the length is unknown, either because it has not been parsed yet or because
			// the header lacked it.
			this.ContentLength = -1;
		}

        [DataMember(Order = 0)]
        public int ContentLength { get; set; }

        [DataMember(Order = 1)]
        public string ContentType { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public object Content { get; set; }

		public static MultipartEntry CreateFromHeader(string header)
		{
			var entry = new MultipartEntry();
			entry.ParseResponseHeader(header);
			return entry;
		}

		/// <summary>
		/// Decodes the header bytes as UTF-8.
		/// </summary>
		public void ReadResponseHeader(byte[] buffer, int offset, int count)
		{
            this.ReadResponseHeader(buffer, offset, count, Encoding.UTF8);
		}

        public void ReadResponseHeader(byte[] buffer, int offset, int count, Encoding encoding)
		{
			if (Log.Verbose) { Log.WriteLine("[ImageServer.MultipartEntry] ReadResponseHeader: [Buffer={0}, Offset={1}, Count={2}, Encoding={3}]", buffer, offset, count, encoding); }

            var header = encoding.GetString(buffer, offset, count);
			this.ParseResponseHeader(header);
		}

		public void ParseResponseHeader(string header)
		{
			if (Log.Verbose) { Log.WriteLine("[ImageServer.MultipartEntry] ParseResponseHeader: {0}", header); }

			foreach (var pair in ValueHelper.EnumerateHttpStyleHeaders(header))
			{
				this.ParseHeaderValuePair(pair.Key, pair.Value);
			}
		}

		private void ParseHeaderValuePair(string key, string value)
		{
			// Pairs with a null or empty name are ignored.
			if (String.IsNullOrEmpty(key)) { return; }

			// The match ignores case, and any other header name is skipped.
			switch (key.ToLowerInvariant())
			{
				case "content-length":
					// Falls back to -1 whenever ParseOptionalInt32 yields null for the value.
					this.ContentLength = ValueHelper.ParseOptionalInt32(value) ?? -1;
					break;
				case "content-type":
					this.ContentType = value;
					break;
				default:
					break;
			}
		}
	}
}
