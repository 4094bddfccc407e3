/*
 * Supplies the configurator's company and product names, install folder, application name, icon
 * and help links. It is the object that IRequireApplicationResources implementers receive.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface IApplicationResources
    {
        string CompanyName { get; }
        string ProductNameWithoutCompany { get; }
        string ServerConfiguratorInstallFolder { get; }
        string ServerConfiguratorApplicationName { get; }
        Icon ServerConfiguratorIcon { get; }
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Must be a string since resources cannot return an URI object")]
        string CertificateGuideUri { get; }
        string RegisterTabLearnMoreLink { get; }
    }
}
