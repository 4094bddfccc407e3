// Namespaces that files of this part import but from which they use no type. Declared here so that
// the using directives resolve.
namespace VideoOS.EventServer.GisMap.BusinessObjects.Attributes { }
namespace VideoOS.EventServer.GisMap.Interface.Data.Logger { }
namespace VideoOS.EventServer.GisMap.Rest.Extensions { }
namespace VideoOS.EventServer.GisMap.Rest.RestApi { }
namespace VideoOS.EventServer.GisMap.ServiceHostModel.ExceptionHandling { }
namespace VideoOS.GisMapSharedData.DataContracts.StringData { }
namespace VideoOS.GisMapSharedData.Log { }
namespace VideoOS.Utilities.Interfaces { }
