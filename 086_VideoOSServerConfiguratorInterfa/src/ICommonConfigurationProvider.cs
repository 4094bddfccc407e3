/*
 * Moves configuration between a store and the models: loads go into an ICertificateCmdModel and
 * saves read from query models. Only the entire-model variants take an explicit XmlReader or
 * XmlWriter.
 */
using System.Xml;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface ICommonConfigurationProvider
    {
        void LoadCertificateConfiguration(ICertificateCmdModel certificateCmdModel);
        void LoadEntireModel(ICertificateCmdModel certificateCmdModel, XmlReader xmlReader);
        void PersistCertificateConfiguration(ICertificateQueryModel certificateQueryModel);
        void PersistEntireModel(ICertificateQueryModel certificateQueryModel, XmlWriter xmlWriter);
        void PersistCertificateConfiguration(IApplicationSettingsQueryModel applicationSettingsQueryModel);
        void PersistCertificateConfiguration(IServerCertificateQueryModel serverCertificateQueryModel);
        void PersistCertificateConfiguration(IClientRegistrationQueryModel clientRegistrationQueryModel);
    }
}
