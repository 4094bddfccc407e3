using System;
using System.Collections.Generic;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Data.Options;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// The client's options, implemented by <see cref="Managers.OptionManagers.OptionManager"/>: each option by its id and
    /// the events when options change or have been loaded. Plug-ins see the options through VideoOS.UI.Common.Managers'
    /// own IOptionManager.
    /// </summary>
    public interface IOptionManager : IDisposable
    {
        event EventHandler<OptionChangedEventArgs> OptionChanged;

        event EventHandler OptionsLoaded;

        OptionBase GetOption(OptionId optionId);

        SortedList<int, OptionBase> GetOptions(OptionGroup group);

        bool Save(IList<OptionBase> options, bool sendEvents = true);

        void ExportOptionSettings(out Guid customSettingsIdTo2020R3, out VideoOS.Shared.ServerAPI.CustomSettingData customSettingDataTo2020R3,
            out Guid customSettingsIdFrom2021R1, out VideoOS.Shared.ServerAPI.CustomSettingData customSettingDataFrom2021R1);
    }
}
