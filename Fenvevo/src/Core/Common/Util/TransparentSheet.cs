using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Core.Common.Util
{
    /// <summary>
    /// A sheet laid over a (disabled) control, showing the control as it is drawn, that carries a
    /// tooltip: a disabled control shows none itself.
    /// </summary>
    public static class TransparentSheet
    {
        public static void PutOnWithToolTipMessage(Control control, string message, ToolTip toolTip)
        {
            Bitmap image = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(image, new Rectangle(Point.Empty, control.Size));
            PictureBox sheet = new PictureBox();
            sheet.Name = control.Name + "Sheet";
            sheet.Image = image;
            sheet.Bounds = control.Bounds;
            sheet.Anchor = control.Anchor;
            control.Parent.Controls.Add(sheet);
            sheet.BringToFront();
            toolTip.SetToolTip(sheet, message);
        }
    }
}
