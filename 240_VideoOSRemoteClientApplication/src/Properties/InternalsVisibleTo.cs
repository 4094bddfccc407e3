using System.Runtime.CompilerServices;

// The map plug-in (223) follows the client's hidden mouse pointer (HideMouseCursor.MouseVisibilityChanged) over its map.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.Plugin.Map")]
