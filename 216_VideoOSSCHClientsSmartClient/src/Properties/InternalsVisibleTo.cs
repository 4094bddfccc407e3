using System.Runtime.CompilerServices;

// The client's service channel (138) builds its messages and watches over this assembly's message
// data items and expression lists: it sets their values and follows their updates.
[assembly: InternalsVisibleTo("VideoOS.RemoteClient.ServiceChannel")]
