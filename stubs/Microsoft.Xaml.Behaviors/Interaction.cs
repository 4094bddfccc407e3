// Stand-in for Microsoft.Xaml.Behaviors: the configurator UI (236) imports the namespace and calls
// none of its members, so it holds only the class that behaviors are attached through.
namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Attaches behaviors and triggers to elements; nothing attaches any here.
    /// </summary>
    public static class Interaction
    {
    }
}
