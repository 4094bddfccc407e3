using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// SOAP client of the online license upgrade service (the message types are in
    /// CommonInvoke.cs). It calls the service at Url, which LicenseUpgradeHelper takes from the
    /// OEM resources or the product's registry key.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "BasicHttpBinding_IUpgradeService", Namespace = ServiceNamespace)]
    public class UpgradeService : SoapHttpClientProtocol
    {
        private const string ServiceNamespace = "http://tempuri.org/";
        private const string DataNamespace = "http://schemas.datacontract.org/2004/07/OA.Services.DataMembers";

        [SoapDocumentMethod(ServiceNamespace + "IUpgradeService/GetLatestMeltalioVersionBySlc", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        [return: XmlArray(IsNullable = true)]
        [return: XmlArrayItem(Namespace = DataNamespace)]
        public NotificationMessage[] GetLatestMeltalioVersionBySlc([XmlElement(IsNullable = true)] string slc)
        {
            return (NotificationMessage[])Invoke("GetLatestMeltalioVersionBySlc", new object[] { slc })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "IUpgradeService/UpgradeSlc", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace)]
        [return: XmlElement(IsNullable = true)]
        public UpgradeResponse UpgradeSlc([XmlElement(IsNullable = true)] string slc)
        {
            return (UpgradeResponse)Invoke("UpgradeSlc", new object[] { slc })[0];
        }
    }
}
