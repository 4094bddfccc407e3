// Namespaces that EvidenceLock/CreateEditDialogViewModel.cs and EvidenceLock/EvidenceLockEnums.cs
// import but from which they use no type. Declared here so that those using directives resolve.
namespace VideoOS.UI.Common.Updates { }
namespace VideoOS.Shared.ServerAPI.Message { }
