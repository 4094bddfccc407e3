/*
 * Holds one global setting as an identifier paired with a JSON text value; unlike inherited
 * members, these auto-properties raise no PropertyChanged.
 */
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.GlobalSettings;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.GlobalSettings
{
    public class DtoGlobalSettings : ADtoBaseEntity, IDtoGlobalSettings
    {
        #region Properties

        public string GlobalSettingsIndentificator { get; set; }

        public string ValueJSon { get; set; }

        #endregion

    }
}
