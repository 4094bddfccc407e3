/*
 * Holds the map's active interaction state with change notification, can reset it to default
 * always or when a predicate matches, and receives map clicks.
 */
using System;
using System.ComponentModel;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Controllers
{
    public interface IInteractionStateController: INotifyPropertyChanged, IDisposable
    {
        InteractionState ActiveInteractionState { get; set; }
        void ResetToDefaultIf(Predicate<InteractionState> predicate);
        void OnMapClicked();
        void ResetToDefault();
    }
}
