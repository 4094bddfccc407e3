using System;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class ViewGroupInternalData
	{
		/// <summary>
		/// Carries view group data as serialisable fields, with version numbers sent beside the
		/// XML.
		/// </summary>
		int _dataVersion;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public int DataVersion
		{
			get { return _dataVersion; }
			set { _dataVersion = value; }
		}

		/// <summary>
		/// Kept separate from DataVersion so the XML format version can change on its own.
		/// </summary>
		int _xmlVersion;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public int XmlVersion
		{
			get { return _xmlVersion; }
			set { _xmlVersion = value; }
		}

		string _viewGroupDataXml;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string ViewGroupDataXml
		{
			get { return _viewGroupDataXml; }
			set { _viewGroupDataXml = value; }
		}
	}

	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class ViewGroupInternal
	{
		/// <summary>
		/// Pairs the group's info with its data; either part may be null until set.
		/// </summary>
		ViewGroupInfo _viewGroupInfo;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public ViewGroupInfo ViewGroupInfo
		{
			get { return _viewGroupInfo; }
			set { _viewGroupInfo = value; }
		}

		ViewGroupInternalData _viewGroupData;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public ViewGroupInternalData ViewGroupData
		{
			get { return _viewGroupData; }
			set { _viewGroupData = value; }
		}
	}
}
