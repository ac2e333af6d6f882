// Stand-in for the U3DXT iOS bindings: the alert-dismissed event arguments and the iAds namespace the game names.
using System;

namespace U3DXT.iOS.GUI
{
    public class AlertViewDismissedEventArgs : EventArgs
    {
        public string selectedButtonTitle { get; private set; }

        public AlertViewDismissedEventArgs(string selectedButtonTitle)
        {
            this.selectedButtonTitle = selectedButtonTitle;
        }
    }
}

namespace U3DXT.iAds
{
    // Placeholder so the namespace exists; the game uses nothing from it.
    internal class Placeholder
    {
    }
}
