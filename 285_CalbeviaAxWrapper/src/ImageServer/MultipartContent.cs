/*
 * A list of MultipartEntry parts together with the boundary that separates them. Setting Boundary
 * builds the start and end marker strings and their ASCII bytes once. IsStartBoundary and
 * IsEndBoundary compare buffer ranges against those cached bytes. Until Boundary is set, all the
 * markers are null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
	public class MultipartContent
		: List<MultipartEntry>
	{
		private const string CLASS_LOGPREFIX = "[ImageServer.MultipartContent] ";

		public MultipartContent()
		{
		}

		#region Public Properties

        private string _boundary;
        /// <summary>
        /// The setter routes through SetBoundary so the four derived markers always match the
        /// current boundary.
        /// </summary>
        public string Boundary
		{
			get
			{
                return this._boundary;
			}
			set
			{
				this.SetBoundary(value);
			}
		}

        private string _startBoundaryMarker;
        public string StartBoundaryMarker
		{
			get
			{
                return this._startBoundaryMarker;
			}
		}

        private byte[] _startBoundaryBytes;
        public byte[] StartBoundaryBytes
		{
			get
			{
                return this._startBoundaryBytes;
			}
		}

        private string _endBoundaryMarker;
        public string EndBoundaryMarker
		{
			get
			{
                return this._endBoundaryMarker;
			}
		}

        private byte[] _endBoundaryBytes;
        public byte[] EndBoundaryBytes
		{
			get
			{
                return this._endBoundaryBytes;
			}
		}

		#endregion

		#region Public Methods And Operators

		/// <summary>
		/// Compares the given buffer range with the cached start-marker bytes through BufferHelper.
		/// </summary>
		public bool IsStartBoundary(byte[] buffer, int offset, int count)
		{
			if (Log.Verbose) { Log.WriteLine("[ImageServer.MultipartContent] IsStartBoundary: [Buffer={0}, Offset={1}, Count={2}]", buffer, offset, count); }

			return BufferHelper.AreBytesEqual(buffer, offset, count, this.StartBoundaryBytes);
		}

		public bool IsEndBoundary(byte[] buffer, int offset, int count)
		{
			if (Log.Verbose) { Log.WriteLine("[ImageServer.MultipartContent] IsEndBoundary: [Buffer={0}, Offset={1}, Count={2}]", buffer, offset, count); }

			return BufferHelper.AreBytesEqual(buffer, offset, count, this.EndBoundaryBytes);
		}

		#endregion

		private void SetBoundary(string value)
		{
			this._boundary = value;
			// For the boundary "abc", the start marker is "--abc\r\n" and the end marker is
			// "--abc--\r\n". Both include the line break, so a match covers the whole marker line.
			this._startBoundaryMarker = "--" + value + "\r\n";
            this._startBoundaryBytes = Encoding.ASCII.GetBytes(this._startBoundaryMarker);
			this._endBoundaryMarker = "--" + value + "--" + "\r\n";
            this._endBoundaryBytes = Encoding.ASCII.GetBytes(this._endBoundaryMarker);
		}
	}
}
