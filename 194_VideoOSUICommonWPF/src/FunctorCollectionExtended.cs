/*
 * Adds to the base callback set the callbacks for pickers, centered dialogs, rule, save and
 * warning actions, configuration-change notices, and lookups of device GUIDs, group GUIDs and
 * configurable entities by request. Every member is a plain settable property, so each one is null
 * until the caller assigns it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Customize;

namespace VideoOS.UI.Common.WPF
{
    public class FunctorCollectionExtended : FunctorCollectionBase, IFunctorCollectionExtended
    {
        public IFunctionObject<IConfigurableEntity, IPickerChoice> ShowPicker{ get; set; }
        public IFunctionObject<Window> ShowCenteredDialog { get; set; }
        public IFunctionObject ShowRuleDialog { get; set; }
        public IFunctionObject ConfigurationChanged { get; set; }
        public IFunctionObject<bool> ShowSaveDialogAction { get; set; }
        public IFunctionObject ShowWarningAction { get; set; }
        public IFunctionObject<string, Guid[]> GetDeviceGuids { get; set; }
        public IFunctionObject<string, Guid[]> GetGroupGuids { get; set; }
        public IFunctionObject<ConfigurableEntityRequest, IEnumerable<IConfigurableEntity>> GetConfigurableEntities { get; set;}
    }
}
