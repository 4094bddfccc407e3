using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.Server
{
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	[SerializableAttribute()]
	[XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum RetentionOptionType
	{
		/// <remarks/>
		Unused,

		/// <remarks/>
		Days,

		/// <remarks/>
		Weeks,

		/// <remarks/>
		Months,

		/// <remarks/>
		Years,

		/// <remarks/>
		UserDefined,

		/// <remarks/>
		Indefinite,
	}
}
