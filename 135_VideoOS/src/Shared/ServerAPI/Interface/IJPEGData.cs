using System;
using System.Xml.Serialization;

namespace VideoOS.Shared.ServerAPI.Interface
{
	/// <summary>
	/// Encapsulates JPEG data and information related to the JPEG data.
	/// </summary>
	public interface IJPEGData
	{
		/// <summary>
		/// Timestamp of the JPEG data.
		/// </summary>
		DateTime Time { get; set; }

		/// <summary>
		/// JPEG data.
		/// </summary>
		[System.Xml.Serialization.XmlElement(DataType = "base64Binary")]
		byte[] Data { get; set; }
	}
}
