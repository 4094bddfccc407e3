/*
 * Declares one wizard page: a header and an instruction for the wizard bar, an event that reports
 * page state updates, and Load, ReadyForNextState and Cancel, which the wizard calls on the page.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Login;
using VideoOS.RemoteClient.Application.UI.Offline.Resources;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// Implemented by <see cref="PasswordControl"/>.
    /// </summary>
    internal interface ISelectDatabaseUserControl
    {
        string WizardBarHeader { get; }

        string WizardBarInstruction { get; }

        event EventHandler<WizardPageStateUpdateEventArgs> WizardPageStateUpdate;

        void Load();

        bool ReadyForNextState();

        void Cancel();
    }
}
