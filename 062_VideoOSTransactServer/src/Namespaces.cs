// Namespaces that Service/TransactServiceBase.cs and Service/TransactQueryService.cs import but from
// which they use no type. Declared here so that those using directives resolve.
namespace VideoOS.Transact.Server.Service.Statistics { }
namespace VideoOS.Platform.Transact.Services.Resources { }
