using System.Runtime.CompilerServices;

// The Calbevia video control (285) shows its video and plays its audio in the SDK UI's image viewer and audio controls.
[assembly: InternalsVisibleTo("Calbevia.AxWrapper")]
