/*
 * Turns serializer data into an XML string and back, optionally against a supplied search scope.
 */
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization
{
	internal interface ISearchSerializer
	{
		string Serialize([NotNull] SerializerData data);

		DeserializeResult Deserialize([NotNull] string xml, SearchScope searchScope = null);
	}
}
