using System;
using System.Drawing;
using System.Windows.Forms;

namespace VRSUI
{
	/// <summary>
	/// The viewer's drawing area and its mouse work: a left drag selects a band that is zoomed to
	/// fit on mouse up; a middle drag, or a left drag with Ctrl held, pans the image.
	/// </summary>
	public partial class ViewerControl
	{
		/// <summary>
		/// Works out the part of the client area the image is drawn in: the client area less the
		/// scroll bars that the current scale needs.
		/// </summary>
		private void SetDrawingRectangle()
		{
			Rectangle rect = ClientRectangle;
			if (!m_FitPage)
			{
				bool horizontal = ScaledImageWidth > rect.Width;
				bool vertical = ScaledImageHeight > (horizontal ? rect.Height - HScrollBar.Height : rect.Height);
				// A vertical bar narrows the area, which may call for the horizontal bar too.
				horizontal = horizontal || (vertical && ScaledImageWidth > rect.Width - VScrollBar.Width);
				if (horizontal)
					rect.Height -= HScrollBar.Height;
				if (vertical)
					rect.Width -= VScrollBar.Width;
			}
			m_DrawingRectangle = rect;
		}

		/// <summary>
		/// Paints the background around the image only: the renderer draws the image into the window
		/// itself, and a background painted over the same area could reach the screen after it.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (m_Initialized && m_ImageWidth > 0 && m_ImageHeight > 0)
			{
				e.Graphics.ExcludeClip(new Rectangle(0, 0,
					ScaledImageWidth - m_HorizontalOffset, ScaledImageHeight - m_VerticalOffset));
			}
			base.OnPaintBackground(e);
		}

		private bool IsPanButton(MouseEventArgs e)
		{
			return (e.Button == MouseButtons.Middle) ||
				((e.Button == MouseButtons.Left) && ((Control.ModifierKeys & Keys.Control) != 0));
		}

		private void ViewerControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (m_ImageWidth <= 0 || m_ImageHeight <= 0)
				return;
			if (IsPanButton(e))
			{
				if (m_PanCursor == null)
					CreatePanCursor();
				Cursor = m_PanCursor;
				m_LastPanPoint = e.Location;
			}
			else if (e.Button == MouseButtons.Left)
			{
				m_DragInProgress = true;
				m_DragOrigin = e.Location;
				m_LastSelectionRectangle = Rectangle.Empty;
				m_LastZoomRectangle = Rectangle.Empty;
			}
		}

		private void ViewerControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_DragInProgress)
			{
				// The band, in client coordinates, kept inside the drawing area.
				Point end = new Point(Math.Max(m_DrawingRectangle.Left, Math.Min(e.X, m_DrawingRectangle.Right)),
					Math.Max(m_DrawingRectangle.Top, Math.Min(e.Y, m_DrawingRectangle.Bottom)));
				m_LastDragEnd = end;
				m_LastZoomRectangle = Rectangle.FromLTRB(Math.Min(m_DragOrigin.X, end.X), Math.Min(m_DragOrigin.Y, end.Y),
					Math.Max(m_DragOrigin.X, end.X), Math.Max(m_DragOrigin.Y, end.Y));
				// The outline is drawn in screen coordinates; drawing the last one again erases it.
				if (m_LastSelectionRectangle != Rectangle.Empty)
					ControlPaint.DrawReversibleFrame(m_LastSelectionRectangle, BackColor, FrameStyle.Dashed);
				m_LastSelectionRectangle = RectangleToScreen(m_LastZoomRectangle);
				ControlPaint.DrawReversibleFrame(m_LastSelectionRectangle, BackColor, FrameStyle.Dashed);
			}
			else if (IsPanButton(e) && m_LastPanPoint != Point.Empty)
			{
				m_HorizontalOffset += m_LastPanPoint.X - e.X;
				m_VerticalOffset += m_LastPanPoint.Y - e.Y;
				m_LastPanPoint = e.Location;
				// SetScrollbars clamps the offsets, hands them to the renderer and moves the bars.
				SetScrollbars();
				ImageRefresh();
			}
		}
	}
}
