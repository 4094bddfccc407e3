namespace VideoOS.ServerConfigurator.Interfaces
{
    /// <summary>
    /// Read side of the whole configuration model: the server certificate, client registration
    /// and application settings views that the configuration provider persists together.
    /// </summary>
    public interface ICertificateQueryModel : IServerCertificateQueryModel, IClientRegistrationQueryModel, IApplicationSettingsQueryModel
    {
    }
}
