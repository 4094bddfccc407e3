/*
 * Entry point. It always returns 0, and the setup result is passed to the engine through
 * Engine.Quit in PatchBootstrapper.Run.
 */
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8
{
    class Program
    {
        static int Main()
        {
            ManagedBootstrapperApplication.Run(new PatchBootstrapper());

            return 0;
        }
    }
}
