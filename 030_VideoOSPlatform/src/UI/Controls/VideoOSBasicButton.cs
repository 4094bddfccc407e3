/*
 * Declares a button type with no members of its own and no style lookup.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSBasicButton : VideoOSButtonBase {}
}
