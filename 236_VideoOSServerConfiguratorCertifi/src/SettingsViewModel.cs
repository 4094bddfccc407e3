/*
 * Settings tab view model for choosing the application UI language. The cultures offered come from
 * a provider wrapped in RegionFreeCultures and are sorted by native name. Choosing a culture
 * different from the query model's current one sends it to the command model, persists the
 * configuration and raises CultureChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    public class SettingsViewModel : TabPageViewModel
    {
        /// <summary>
        /// Raised only after the new culture has been set and persisted.
        /// </summary>
        public event EventHandler CultureChanged;
        
        private readonly IApplicationSettingsQueryModel _queryModel;
        private readonly ICertificateCmdModel _commandModel;
        private readonly ICommonConfigurationProvider _configurationProvider;
        private readonly ICultureProvider _cultureProvider;
        private CultureInfo _selectedCulture;

        /// <summary>
        /// The list is re-sorted on every read rather than cached.
        /// </summary>
        public IEnumerable<CultureInfo> AvailableCultures =>
            _cultureProvider.SupportedCultures.OrderBy(ci => ci.NativeName);

        public CultureInfo SelectedCulture
        {
            get => _selectedCulture;
            set
            {
                // Null and the culture the query model already holds are ignored. Re-selecting the
                // current language therefore neither persists anything nor raises the event.
                if (value != null && value != _queryModel.ApplicationUICulture)
                {
                    _selectedCulture = value;
                    _commandModel.SetApplicationUICulture(_selectedCulture);
                    _configurationProvider.PersistCertificateConfiguration(_queryModel);
                    CultureChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Convenience constructor that builds the culture provider from the executing assembly.
        /// </summary>
        public SettingsViewModel(
            IApplicationSettingsQueryModel queryModel, 
            ICertificateCmdModel commandModel,
            ICommonConfigurationProvider configurationProvider,
            ISynchronizationService synchronizationService)
            : this(queryModel, commandModel, configurationProvider, synchronizationService, new CultureProvider(Assembly.GetExecutingAssembly()))
        {
            
        }
        
        public SettingsViewModel(
            IApplicationSettingsQueryModel queryModel, 
            ICertificateCmdModel commandModel,
            ICommonConfigurationProvider configurationProvider,
            ISynchronizationService synchronizationService,
            ICultureProvider cultureProvider)
            :base(synchronizationService)
        {
            _queryModel = queryModel ?? throw new ArgumentNullException(nameof(queryModel));
            _commandModel = commandModel ?? throw new ArgumentNullException(nameof(commandModel));
            _configurationProvider = configurationProvider ?? throw new ArgumentNullException(nameof(configurationProvider));
            // The null check runs before wrapping, so a null provider throws here rather than
            // inside RegionFreeCultures.
            _cultureProvider = new RegionFreeCultures(cultureProvider ?? throw new ArgumentNullException(nameof(cultureProvider)));
            // Picks the supported culture whose Name matches the query model's culture, so the
            // selection is the same instance as the one in the list. If none matches, the query
            // model's culture is used as is.
            _selectedCulture = _cultureProvider.SupportedCultures.FirstOrDefault(x => x.Name == _queryModel.ApplicationUICulture.Name) ?? _queryModel.ApplicationUICulture;
        }
    }
}
