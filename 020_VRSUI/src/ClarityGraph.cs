/*
 * Draws a 0..100 by 0..100 grid with a crosshair marker at the current brightness and contrast. It
 * can also draw a box spanning baseline plus or minus deviation on each axis. Every property
 * setter stores its value and calls UpdateGraph, which invalidates the control unless drawing is
 * disabled, so OnPaint redraws from the fields. Left-button presses and drags go through
 * MoveMarker, which converts the mouse position back to values and raises the static ClarityEvent
 * only when a value changes. ToScreen and MoveMarker use the same Plot rectangle, so the two
 * mappings are inverses up to rounding.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VRSUI
{
    /// <summary>
    /// The brightness/contrast graph of the Clarity tab: brightness runs left to right and contrast
    /// bottom to top, both 0..100. The marker shows the current values; the box shows the range
    /// around the baseline that the engine accepts (dashed on an axis whose trap is ignored).
    /// Clicking or dragging moves the marker and raises ClarityEvent.
    /// </summary>
    public class ClarityGraph : UserControl
    {
        /// <summary>
        /// Carries the marker's new values to ClarityEvent handlers; both values are already
        /// clamped to 0..100.
        /// </summary>
        public class ClarityEventArgs : EventArgs
        {
            private readonly int m_Brightness;
            private readonly int m_Contrast;

            public ClarityEventArgs(int brightness, int contrast)
            {
                m_Brightness = brightness;
                m_Contrast = contrast;
            }

            public int Brightness { get { return m_Brightness; } }
            public int Contrast { get { return m_Contrast; } }
        }

        public delegate void ClarityEventHandler(object sender, ClarityEventArgs e);

        /// <summary>
        /// The event is static, so one handler receives events from every ClarityGraph instance and
        /// must use the sender to tell them apart.
        /// </summary>
        public static event ClarityEventHandler ClarityEvent;

        private const int c_Max = 100;
        private const int c_Margin = 6;
        /// <summary>
        /// The current marker values, which the setters and MoveMarker keep within 0..c_Max.
        /// </summary>
        private int m_Brightness = 50;
        private int m_Contrast = 50;
        /// <summary>
        /// Baselines and deviations are stored unclamped. OnPaint clamps the box edges instead, so
        /// a box that runs past an edge is cut at the plot border.
        /// </summary>
        private int m_BrightnessBaseline = 50;
        private int m_ContrastBaseline = 50;
        private int m_BrightnessDeviation = 15;
        private int m_ContrastDeviation = 15;
        private bool m_BoorIgnored = false;
        private bool m_CoorIgnored = false;
        private bool m_DisplayBox = true;
        /// <summary>
        /// When true, setters still store their values but do not invalidate. Clearing the flag
        /// does not redraw by itself; the next setter call or other invalidation does.
        /// </summary>
        private bool m_DisableDrawing = false;
        private Cursor m_SavedCursor = null;

        public ClarityGraph()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        public int Brightness { set { m_Brightness = Clamp(value); UpdateGraph(null); } }
        public int Contrast { set { m_Contrast = Clamp(value); UpdateGraph(null); } }
        public int BrightnessBaseline { set { m_BrightnessBaseline = value; UpdateGraph(null); } }
        public int ContrastBaseline { set { m_ContrastBaseline = value; UpdateGraph(null); } }
        public int BrightnessDeviation { get { return m_BrightnessDeviation; } set { m_BrightnessDeviation = value; UpdateGraph(null); } }
        public int ContrastDeviation { get { return m_ContrastDeviation; } set { m_ContrastDeviation = value; UpdateGraph(null); } }
        public bool BoorIgnored { set { m_BoorIgnored = value; UpdateGraph(null); } }
        public bool CoorIgnored { set { m_CoorIgnored = value; UpdateGraph(null); } }
        public bool DisplayBox { set { m_DisplayBox = value; UpdateGraph(null); } }
        public bool DisableDrawing { set { m_DisableDrawing = value; } }

        public void CursorSet(Cursor cursor)
        {
            // Each call overwrites the saved cursor, so two calls without a CursorReset in between
            // keep only the cursor that was set by the first call.
            m_SavedCursor = Cursor;
            Cursor = cursor;
        }

        public void CursorReset()
        {
            // Falls back to the default arrow when CursorSet was never called.
            Cursor = m_SavedCursor ?? Cursors.Default;
        }

        /// <summary>
        /// Redraws the graph unless drawing is switched off; the argument is not used.
        /// </summary>
        public void UpdateGraph(object data)
        {
            if (!m_DisableDrawing)
            {
                Invalidate();
            }
        }

        private static int Clamp(int value)
        {
            return Math.Max(0, Math.Min(c_Max, value));
        }

        private Rectangle Plot
        {
            // The plot leaves c_Margin pixels on each side, plus one pixel on the right and bottom
            // so that DrawRectangle's one-pixel-wider outline fits. The size is at least 1, so
            // ToScreen and MoveMarker never divide by zero. For example, a 200x150 control gives
            // Rectangle(6, 6, 187, 137).
            get { return new Rectangle(c_Margin, c_Margin, Math.Max(1, Width - 2 * c_Margin - 1), Math.Max(1, Height - 2 * c_Margin - 1)); }
        }

        private Point ToScreen(int brightness, int contrast)
        {
            Rectangle plot = Plot;
            // Integer division maps brightness 0..100 onto Left..Right, and contrast upward from
            // Bottom. With the 187x137 plot above, (50, 50) lands at (6+93, 143-68) = (99, 75).
            return new Point(plot.Left + brightness * plot.Width / c_Max, plot.Bottom - contrast * plot.Height / c_Max);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle plot = Plot;
            using (Pen grid = new Pen(Color.Gainsboro))
            {
                // Nine inner lines per axis divide the plot into tenths, one line for every 10
                // units of value.
                for (int i = 1; i < 10; i++)
                {
                    g.DrawLine(grid, plot.Left + i * plot.Width / 10, plot.Top, plot.Left + i * plot.Width / 10, plot.Bottom);
                    g.DrawLine(grid, plot.Left, plot.Top + i * plot.Height / 10, plot.Right, plot.Top + i * plot.Height / 10);
                }
            }
            g.DrawRectangle(Pens.Gray, plot);
            if (m_DisplayBox)
            {
                // The top-left corner uses low brightness and high contrast because contrast grows
                // upward. For example, baseline 50 and deviation 15 give a box from 35 to 65 on
                // both axes.
                Point topLeft = ToScreen(Clamp(m_BrightnessBaseline - m_BrightnessDeviation), Clamp(m_ContrastBaseline + m_ContrastDeviation));
                Point bottomRight = ToScreen(Clamp(m_BrightnessBaseline + m_BrightnessDeviation), Clamp(m_ContrastBaseline - m_ContrastDeviation));
                using (Pen brightnessPen = new Pen(Color.SteelBlue, 2), contrastPen = new Pen(Color.SteelBlue, 2))
                {
                    // Separate pens let each axis show its own ignored state: the vertical edges
                    // belong to brightness and the horizontal edges to contrast.
                    if (m_BoorIgnored) brightnessPen.DashStyle = DashStyle.Dash;
                    if (m_CoorIgnored) contrastPen.DashStyle = DashStyle.Dash;
                    g.DrawLine(brightnessPen, topLeft.X, topLeft.Y, topLeft.X, bottomRight.Y);
                    g.DrawLine(brightnessPen, bottomRight.X, topLeft.Y, bottomRight.X, bottomRight.Y);
                    g.DrawLine(contrastPen, topLeft.X, topLeft.Y, bottomRight.X, topLeft.Y);
                    g.DrawLine(contrastPen, topLeft.X, bottomRight.Y, bottomRight.X, bottomRight.Y);
                }
            }
            Point marker = ToScreen(m_Brightness, m_Contrast);
            using (Pen cross = new Pen(Color.Firebrick, 2))
            {
                // The crosshair arms reach 6 pixels each way, so at the plot's edges they extend
                // into the margin.
                g.DrawLine(cross, marker.X - 6, marker.Y, marker.X + 6, marker.Y);
                g.DrawLine(cross, marker.X, marker.Y - 6, marker.X, marker.Y + 6);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MoveMarker(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MoveMarker(e);
        }

        private void MoveMarker(MouseEventArgs e)
        {
            // Only the left button moves the marker; mouse moves with no button pressed do
            // nothing.
            if (e.Button != MouseButtons.Left)
                return;
            Rectangle plot = Plot;
            // Inverts ToScreen with rounding, and positions outside the plot clamp to 0 or 100, so
            // dragging past an edge pins the value there. For example, with Left 6 and Width 187,
            // X 99 gives round(93*100/187) = round(49.73) = 50.
            int brightness = Clamp((int)Math.Round((double)(e.X - plot.Left) * c_Max / plot.Width));
            int contrast = Clamp((int)Math.Round((double)(plot.Bottom - e.Y) * c_Max / plot.Height));
            // Skipping unchanged values avoids redraws and repeated events while the mouse moves
            // within one value step.
            if (brightness == m_Brightness && contrast == m_Contrast)
                return;
            m_Brightness = brightness;
            m_Contrast = contrast;
            UpdateGraph(null);
            // The event is raised only when at least one handler is attached, and only after the
            // fields and the redraw request are updated.
            if (ClarityEvent != null)
            {
                ClarityEvent(this, new ClarityEventArgs(brightness, contrast));
            }
        }
    }
}
