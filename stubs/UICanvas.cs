// Stand-in for the maker's chart renderer (Torrimex.Navsuite.UICanvas and Torrimex.Navsuite.Geo):
// a plain control with a flat projection of the whole globe onto it, a settable cursor position,
// and the cursor manager's state. It draws no chart.
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Geo;

namespace Torrimex.Navsuite.Geo
{
    public struct GlobePoint
    {
        public GlobePoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude;
        public double Longitude;
    }

    public interface IGlobeContext
    {
        Point ToDev(GlobePoint point);
    }
}

namespace Torrimex.Navsuite.UICanvas
{
    public enum CursorType
    {
        Arrow,
        Cross
    }

    [Flags]
    public enum CursorFeature
    {
        None = 0,
        FirstPersonCursor = 1
    }

    public interface IViewHandler
    {
        void MouseDown(object sender, MouseEventArgs e);
        void MouseUp(object sender, MouseEventArgs e);
    }

    public class CursorManager
    {
        public static readonly CursorManager Instance = new CursorManager();

        private bool _Showing = true;

        public CursorType CursorType { get; set; }
        public CursorFeature Features { get; set; }

        public bool Showing
        {
            get { return _Showing; }
        }

        public bool HasFeature(CursorFeature feature)
        {
            return (Features & feature) == feature;
        }

        public void CursorShowing(bool showing)
        {
            _Showing = showing;
        }
    }

    public class Canvas : Control, IGlobeContext
    {
        private GlobePoint _CursorPosition;

        /// <summary>
        /// The shape being edited on the canvas; null when none.
        /// </summary>
        public object ControlShape { get; set; }
        public IViewHandler ViewHandler { get; set; }

        public IGlobeContext GetContext()
        {
            return this;
        }

        public GlobePoint CursorPosition()
        {
            return _CursorPosition;
        }

        public void SetCursorPosition(GlobePoint position)
        {
            _CursorPosition = position;
        }

        public Point GetCanvasCenter()
        {
            return new Point(Width / 2, Height / 2);
        }

        /// <summary>
        /// Longitude -180..180 runs left to right and latitude 90..-90 top to bottom.
        /// </summary>
        public Point ToDev(GlobePoint point)
        {
            return new Point((int)Math.Round((point.Longitude + 180) / 360 * Width),
                             (int)Math.Round((90 - point.Latitude) / 180 * Height));
        }
    }
}
