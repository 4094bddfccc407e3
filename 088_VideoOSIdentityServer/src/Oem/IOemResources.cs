/*
 * Gives branding values for the pages: company name, colours, favicon, header graphic, a data
 * folder and a return URL.
 */
using System.Drawing;
using VideoOS.Utilities.OemResource;

namespace VideoOS.IdentityServer.Oem
{
    public interface IOemResources
    {
        string IdpCommonApplicationData { get; }
        string CompanyName { get; }
        Color SiteBackgroundColor { get; }
        Color FormFooterBackgroundColor { get; }
        Color FormBackgroundColor { get; }
        Color FormButtonBackgroundColor { get; }
        string SiteFavIcon { get; }
        VectorGraphicsResource FormHeaderImage { get; }
        string IdpReturnUrl { get; }
    }
}
