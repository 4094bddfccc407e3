/*
 * Handed the StartRecordingXPCO toolbar item, together with a callback that takes a Camera for
 * updating that item.
 */
using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;

public interface IToolBarItemStartRecordingXPCOProvider
{
    void StartRecordingXPCOSetToolBarItem(ToolBarItemStartRecordingXPCO toolBarItem, Action<Camera> updateToolBarItemAction);
}
