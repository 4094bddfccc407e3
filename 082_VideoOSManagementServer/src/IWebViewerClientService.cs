using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF contract for mobile clients. Every operation moves its data as XML strings rather than
    /// typed contracts, so the schema lives only in those strings. No fault contract is declared,
    /// so failures reach clients as generic faults.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/WebViewerClientService/2007/05/01")]
    interface IWebViewerClientService
    {
        #region ViewGroup support

        /// <summary>
        /// Query system information for Mobile connection
        /// </summary>
        /// <returns>xml string with System Information</returns>
        [OperationContract]
        string QuerySystemInfo();

        /// <summary>
        /// Query site information for Mobile connection
        /// </summary>
        /// <returns>xml string with Site Information</returns>
        [OperationContract]
        string QuerySiteInfo();

        /// <summary>
        /// Query Mobile ViewGroup information
        /// </summary>
        /// <returns>xml string with Mobile ViewGroup data</returns>
        [OperationContract]
        string QueryViewGroupInfo();

        /// <summary>
        /// Query Mobile View data based on ViewGroupId
        /// </summary>
        /// <param name="viewGroupId">view group id</param>
        /// <returns>xml string with Mobile ViewGroup View data</returns>
        [OperationContract]
        string QueryViewDataInfo(string viewGroupId);

        /// <summary>
        /// Update Mobile View data
        /// </summary>
        /// <param name="viewGroupId">view group id</param>
        /// <param name="viewGroupDataXml">updated Xml data for ViewGroup</param>
        [OperationContract]
        string UpdateViewDataInfo(string viewGroupId, string viewGroupDataXml);

        #endregion
    }
}
