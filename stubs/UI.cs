// Replaces the maker's Torrimex.Navsuite.UI library: the menu ids and their layouts, the UI
// modes, and a stand-in for the OP30 keypad (only the mapping it is set to).
using System.Collections;
using System.Collections.Generic;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.UI
{
    public enum ApplicationMenu
    {
        AppInfo,
        AppInfo_ChartServerUnavailable,
        AppInfo_NavsuiteMasterUnavailable
    }

    public enum UIMode
    {
        Pan_Zoom,
        Menu,
        Walk
    }

    public enum OP30MappingEnum
    {
        MENU_ONLY,
        WALK_MODE,
        PAN_ZOOM
    }

    /// <summary>
    /// Stand-in for the keypad: holds the mapping it is set to.
    /// </summary>
    public static class OP30
    {
        public static OP30MappingEnum OP30Mapping { get; set; }
    }

    public class MenuController
    {
        private static readonly Dictionary<ApplicationMenu, string[]> Layouts = new Dictionary<ApplicationMenu, string[]>
        {
            { ApplicationMenu.AppInfo, new string[0] },
            { ApplicationMenu.AppInfo_ChartServerUnavailable, new[] { "Retry Master Selection", "Chart Licences", "Reread Chart Key" } },
            { ApplicationMenu.AppInfo_NavsuiteMasterUnavailable, new[] { "Retry Master Selection" } }
        };

        /// <summary>
        /// The menu's "MainPanel" holds its buttons in layout order, button i raising commands[i].
        /// </summary>
        public SoftKeyMenu GetMenu(ApplicationMenu menuId, ArrayList commands)
        {
            SoftKeyMenu menu = new SoftKeyMenu();
            menu.Name = menuId.ToString();
            menu.AddPanel("MainPanel");
            string[] captions = Layouts[menuId];
            for (int i = 0; i < captions.Length; i++)
            {
                MultiButton button = new MultiButton();
                button.Name = "btn" + captions[i].Replace(" ", "");
                button.Text = LT.Get(captions[i]);
                button.StateChanged += (MultiChangedEventHandler)commands[i];
                menu.AddButton("MainPanel", button);
            }
            menu.SetCurrentPanel("MainPanel");
            return menu;
        }
    }
}
