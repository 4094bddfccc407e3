// Namespaces that this part's files import (the layout of the version they come from) and that hold no type in
// this build; the types that the files use stand in the enclosing or other namespaces named beside them.
namespace VideoOS.Platform.Live.TransparentHostControl { }
namespace VideoOS.RemoteClient.SharedComponent.Utils { }
namespace VideoOS.RemoteClient.Application.UI.Properties { }
namespace VideoOS.RemoteClient.Application.UI.Search.VirtualList { }
namespace VideoOS.RemoteClient.Application.UI.Search.ViewModel { }
namespace VideoOS.UI.Common.Utils { }
