// Namespaces that DtoModels/Implementations/Incident/DtoIncident.cs imports but from which it uses
// no type. Declared here so that those using directives resolve.
namespace VideoOS.IM.Common.Dto.DtoModels.Abstractions.Imad { }
namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.Common { }
namespace VideoOS.IM.Common.Dto.DtoModels.Interfaces.Imad { }
namespace VideoOS.IM.Common.Dto.DtoModels.Interfaces.ServiceDatabase { }
