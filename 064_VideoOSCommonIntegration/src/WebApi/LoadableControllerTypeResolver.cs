using System;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Finds the REST APIs' controllers among the loaded assemblies' types as Web API does, passing over
    /// a type that this runtime cannot load (a class with a WPF field where there is no WPF, as under
    /// Mono), which would otherwise fail every request.
    /// </summary>
    public sealed class LoadableControllerTypeResolver : DefaultHttpControllerTypeResolver
    {
        public LoadableControllerTypeResolver() : base(IsControllerType)
        {
        }

        private static bool IsControllerType(Type type)
        {
            try
            {
                return type != null && type.IsClass && type.IsVisible && !type.IsAbstract && typeof(IHttpController).IsAssignableFrom(type)
                    && type.Name.EndsWith(DefaultHttpControllerSelector.ControllerSuffix, StringComparison.OrdinalIgnoreCase);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
