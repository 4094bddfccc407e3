using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VideoOS.IDM.IDM2LocalService
{
    /// <summary>
    /// Client of the download server's IDM web service (SOAP): it names the installer to download
    /// and the pictures to show meanwhile. Its address is the IDM2LocalServiceUrl setting of the
    /// program's configuration file.
    /// </summary>
    [WebServiceBinding(Name = "WebServiceSoap", Namespace = "http://tempuri.org/")]
    public class WebService : SoapHttpClientProtocol
    {
        public WebService()
        {
            var url = ConfigurationManager.AppSettings["IDM2LocalServiceUrl"];
            if (url != null)
                Url = url;
        }

        /// <summary>
        /// The address of the installer for a language and region, or empty when there is none.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GetFile")]
        public string GetFile(string languageId, string region)
        {
            return (string)Invoke("GetFile", new object[] { languageId, region })[0];
        }

        /// <summary>
        /// How long each brand picture is shown, in milliseconds.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GetBrandDataFrequency")]
        public int GetBrandDataFrequency(Guid idmId)
        {
            return (int)Invoke("GetBrandDataFrequency", new object[] { idmId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetBrandData")]
        public BrandData[] GetBrandData(Guid idmId, string languageId)
        {
            return (BrandData[])Invoke("GetBrandData", new object[] { idmId, languageId })[0];
        }
    }

    /// <summary>
    /// One picture with its headline and text, shown while the installer downloads.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class BrandData
    {
        public string Header { get; set; }

        public string Text { get; set; }

        public string PictureUrl { get; set; }
    }
}
