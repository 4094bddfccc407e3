using System.Linq;
using Newtonsoft.Json;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.GlobalSettings;
using VideoOS.IM.Common.Service.Interfaces.GlobalSettings;

namespace VideoOS.IM.Common.Service.Common
{
    /// <summary>
    /// Keeps the site's <see cref="ManagerOptions"/>: read from the global settings item named
    /// <see cref="ManagerOptionsIdentificator"/> on first use, and written back by <see cref="Save"/>.
    /// </summary>
    public sealed class GlobalSettingsManager
    {
        /// <summary>
        /// The GlobalSettingsIndentificator of the item that holds the options.
        /// </summary>
        public const string ManagerOptionsIdentificator = nameof(ManagerOptions);

        private readonly IDtoGlobalSettingsDAL _globalSettingsDAL;
        private DtoGlobalSettings _storedItem;
        private ManagerOptions _managerOptionInstance;
        private bool _loaded;

        public GlobalSettingsManager(IDtoGlobalSettingsDAL globalSettingsDAL)
        {
            _globalSettingsDAL = globalSettingsDAL;
        }

        /// <summary>
        /// The stored options; null while the server holds none (a new installation) or cannot be read.
        /// A failed read is tried again on the next use.
        /// </summary>
        public ManagerOptions ManagerOptionInstance
        {
            get
            {
                if (!_loaded)
                {
                    var response = _globalSettingsDAL.GetList();
                    if (response != null && response.Success)
                    {
                        _loaded = true;
                        _storedItem = response.Value?.FirstOrDefault(s => s.GlobalSettingsIndentificator == ManagerOptionsIdentificator);
                        if (!string.IsNullOrEmpty(_storedItem?.ValueJSon))
                        {
                            _managerOptionInstance = JsonConvert.DeserializeObject<ManagerOptions>(_storedItem.ValueJSon);
                        }
                    }
                }
                return _managerOptionInstance;
            }
            set
            {
                _managerOptionInstance = value;
            }
        }

        /// <summary>
        /// Stores the options: updates the item that holds them, or creates it where there is none yet.
        /// </summary>
        /// <returns>True when the server accepted them; they are then the current options.</returns>
        public bool Save(ManagerOptions managerOptions)
        {
            _ = ManagerOptionInstance;
            var item = _storedItem ?? new DtoGlobalSettings { GlobalSettingsIndentificator = ManagerOptionsIdentificator };
            item.ValueJSon = JsonConvert.SerializeObject(managerOptions);
            var response = item.Id > 0 ? _globalSettingsDAL.Update(item) : _globalSettingsDAL.Create(item);
            if (response == null || !response.Success)
            {
                return false;
            }
            _storedItem = response.Value ?? item;
            _managerOptionInstance = managerOptions;
            return true;
        }
    }
}
