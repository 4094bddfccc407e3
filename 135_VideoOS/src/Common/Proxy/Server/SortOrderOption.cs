using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.Server
{
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	[SerializableAttribute()]
	[XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum SortOrderOption
	{
		/// <remarks/>
		Header,

		/// <remarks/>
		Description,

		/// <remarks/>
		StartTime,

		/// <remarks/>
		TagTime,

		/// <remarks/>
		EndTime,

		/// <remarks/>
		CreateTime,

		/// <remarks/>
		RetentionExpireTime,

		/// <remarks/>
		UserName,

		/// <remarks/>
		Size,
	}
}
