// Namespaces that CUDADataReceiver, CUDATimer and CudaData import but from which they use no type.
// Declared here so that those using directives resolve.
namespace VideoOS.CUDAPlugin.Messages { }
namespace VideoOS.CUDAPlugin.Models.Wrappers { }
namespace VideoOS.CUDAPlugin.Serialization.DTOMessages { }
namespace VideoOS.CUDAPlugin.Services { }
