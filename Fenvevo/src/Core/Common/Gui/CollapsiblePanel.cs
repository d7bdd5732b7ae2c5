/*
 * Draws a title bar across the top of a panel and toggles the panel between its full height and
 * the bar's height when the bar is clicked. The top padding keeps docked children below the bar,
 * and focus changes repaint the bar so its color follows whether a child holds the focus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Core.Common.Gui
{
    /// <summary>
    /// A panel under a title bar showing its Text; a click on the bar collapses the panel to the
    /// bar or opens it again. The bar takes FocusedTitleColor while a control inside has the focus.
    /// </summary>
    public class CollapsiblePanel : Panel
    {
        const int TitleHeight = 22;
        bool collapsed;
        /// <summary>
        /// Height before the last collapse, restored when the panel opens.
        /// </summary>
        int openHeight;

        public CollapsiblePanel()
        {
            Padding = new Padding(0, TitleHeight, 0, 0);
            DoubleBuffered = true;
        }

        public Color FocusedTitleColor { get; set; }

        public Color TitleBackColor { get; set; }

        public Color TitleForeColor { get; set; }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                // Setting the same value again is ignored, so a second collapse cannot overwrite
                // openHeight with the bar's height.
                if (value == collapsed)
                    return;
                collapsed = value;
                if (collapsed)
                    openHeight = Height;
                Height = collapsed ? TitleHeight : openHeight;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle bar = new Rectangle(0, 0, Width, TitleHeight);
            using (Brush back = new SolidBrush(ContainsFocus ? FocusedTitleColor : TitleBackColor))
                e.Graphics.FillRectangle(back, bar);
            TextRenderer.DrawText(e.Graphics, (collapsed ? "+ " : "- ") + Text, Font, bar, TitleForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only clicks on the bar toggle; clicks on child controls go to those controls.
            if (e.Y < TitleHeight)
                Collapsed = !Collapsed;
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            // Repaints so the bar takes FocusedTitleColor; OnLeave repaints it back.
            Invalidate();
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }
    }
}
