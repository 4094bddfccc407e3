// The task files name this namespace in a using line; it declares no types that they use.
namespace VideoOS.SoftwareManager.Core.Utils.Logger.Messages
{
}
