// Replaces part of the maker's WinForms toolkit (Torrimex.Navsuite.Common.UI): the theme, holding
// one default set of dimensions, sizes, locations and colours for every name the panes use.
using System.Collections.Generic;
using System.Drawing;

namespace Torrimex.Navsuite.Common.UI
{
    public enum ThemeDimension
    {
        MainBorderWidth,
        MenuButtonSpacing,
        PageTitleHeight
    }

    public enum ThemeSize
    {
        ReportMessageMenu,
        MenuButton,
        Report
    }

    public enum ThemeLocation
    {
        ButtonReturn,
        ButtonOK
    }

    public class Theme
    {
        private static readonly int[] Dimensions = { 4, 4, 30 };
        private static readonly Size[] Sizes = { new Size(112, 400), new Size(104, 48), new Size(112, 400) };
        private static readonly Point[] Locations = { new Point(0, 52), new Point(0, 0) };

        private readonly Dictionary<string, Color> _Colors = new Dictionary<string, Color>
        {
            { "PageTitleBackColor", Color.FromArgb(0, 40, 80) },
            { "PageTitleForeColor", Color.White },
            { "PaneActiveBorderColor", Color.Orange },
            { "PaneInactiveBorderColor", Color.DimGray },
            { "RightMenuBkg", Color.Black },
            { "RightMenuBtnDefaultActiveUp", Color.FromArgb(40, 60, 90) },
            { "RightMenuBtnDefaultActiveDown", Color.FromArgb(20, 30, 45) },
            { "RightMenuBtnDefaultSelected", Color.FromArgb(70, 110, 160) },
            { "BtnTextColorDefaultActive", Color.White },
            { "BtnTextColorDefaultInactive", Color.Gray },
            { "BtnAddTextColorDefaultActive", Color.LightSkyBlue }
        };

        public int GetDimension(ThemeDimension dimension)
        {
            return Dimensions[(int)dimension];
        }

        public Size GetSize(ThemeSize size)
        {
            return Sizes[(int)size];
        }

        public Point GetLocation(ThemeLocation location)
        {
            return Locations[(int)location];
        }

        public Color GetColor(string name)
        {
            return _Colors[name];
        }
    }
}
