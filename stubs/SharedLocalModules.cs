// Replaces the maker's Torrimex.Navsuite.SharedLocalModules library: the UI mode shared by the
// panes, and its notification.
using System;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.SharedLocalModules
{
    public static class SharedModuleManager
    {
        private static readonly UIModeHandler _UIModeHandler = new UIModeHandler();

        public static UIModeHandler UIModeHandler
        {
            get { return _UIModeHandler; }
        }
    }

    public class UIModeHandler
    {
        public event Action<UIMode> ModeNotified;

        public UIMode Mode { get; set; }

        public void NotifyMode()
        {
            Action<UIMode> handler = ModeNotified;
            if (handler != null)
                handler(Mode);
        }

        public void SetMenuModeAndNotify()
        {
            Mode = UIMode.Menu;
            NotifyMode();
        }

        public void SetPaneModeAndNotify()
        {
            Mode = UIMode.Pan_Zoom;
            NotifyMode();
        }
    }
}
