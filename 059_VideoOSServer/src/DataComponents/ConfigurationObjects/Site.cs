/*
 * Holds a site's Guid and name; QueryHomeSite fetches the home site through a component created by
 * the factory and disposes that component before returning.
 */
using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class Site
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public static Site QueryHomeSite(IDataComponentFactory componentFactory)
        {
            using (ISiteConfigDataComponent component = componentFactory.CreateSiteConfigDataComponent())
                return component.QueryHomeSite();
        }
    }
}
