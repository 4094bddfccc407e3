using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.Server
{
	/// <remarks/>
	public enum OfflineSourceSigningStatus
	{
		/// <remarks/>
		NotSigned,

		/// <remarks/>
		Signed
	}
}
