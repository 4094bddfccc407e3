/*
 * Supplies the server configurator with the company name, product name and certificate guide link,
 * each read from OemHelper. The other four members throw NotSupportedException, so code using this
 * IApplicationResources must not read the install folder, application name, icon or learn-more
 * link.
 */
using System;
using System.Drawing;
using static VideoOS.Installer.Common.GlobalData;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.Manager.CertificateCommon
{
    public class ServerConfiguratorApplicationResources : IApplicationResources
    {
        public string CompanyName
        {
            get { return OemHelper.CompanyName; }
        }
        public string ProductNameWithoutCompany
        {
            get { return OemHelper.ProductNameWithoutCompany; }
        }

        public string CertificateGuideUri
        {
            get { return OemHelper.CertificateGuideUri; }
        }

        /// <summary>
        /// Throws on every read, so any caller that reaches this property fails.
        /// </summary>
        public string ServerConfiguratorInstallFolder
        {
            get { throw new NotSupportedException(); }
        }

        public string ServerConfiguratorApplicationName
        {
            get { throw new NotSupportedException(); }
        }

        public Icon ServerConfiguratorIcon
        {
            get { throw new NotSupportedException(); }
        }

        public string RegisterTabLearnMoreLink
        {
            get { throw new NotSupportedException(); }
        }
    }
}
