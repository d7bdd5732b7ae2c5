using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VRSUI
{
	/// <summary>
	/// Summary description for ViewerControl.
	/// </summary>
	public partial class ViewerControl : System.Windows.Forms.UserControl
	{
		#region Class Constants
		/// <summary>
		/// Upper limit for the display scale, applied by ImageScale, fit-page, band zoom and
		/// GetScaleFactors.
		/// </summary>
		private const int MAX_SCALE = 40;
		#endregion
		#region Windows API calls

		[DllImport("User32.dll")]
		private static extern int MessageBeep(uint uType);
		[DllImport("CKView.dll")]
		private static extern long InitializeCKView();
		[DllImport("CKView.dll")]
		private static extern long TerminateCKView();
		[DllImport("CKView.dll")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

		[DllImport("CKView.dll")]
		private static extern long Set_hDC(IntPtr hDC_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_hWnd(IntPtr hWnd_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Get_OffsetX(int nOffsetX_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Get_OffsetY(int nOffsetY_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_OffsetX(int nOffsetX_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_OffsetY(int nOffsetY_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_FitWidth(bool bFitWidth_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_FitHeight(bool bFitHeight_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_FitWindow(bool bFitWindow_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_FillWindow(bool bFillWindow_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_HorzScaleN(int nHorzScaleN_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_HorzScaleM(int nHorzScaleM_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_VertScaleN(int nVertScaleN_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_VertScaleM(int nVertScaleM_ToSet);

		[DllImport("CKView.dll")]
		private static extern long Get_ScaleN();
		[DllImport("CKView.dll")]
		private static extern long Get_ScaleM();
		[DllImport("CKView.dll")]
		private static extern long Get_HorzScaleN();
		[DllImport("CKView.dll")]
		private static extern long Get_HorzScaleM();
		[DllImport("CKView.dll")]
		private static extern long Get_VertScaleN();
		[DllImport("CKView.dll")]
		private static extern long Get_VertScaleM();
		[DllImport("CKView.dll")]
		private static extern long Get_ImageWidth();
		[DllImport("CKView.dll")]
		private static extern long Get_ImageHeight();

		[DllImport("CKView.dll")]
		private static extern long Get_HorzScaleN_Actual();
		[DllImport("CKView.dll")]
		private static extern long Get_HorzScaleM_Actual();
		[DllImport("CKView.dll")]
		private static extern long Get_ScaledImageWidth();
		[DllImport("CKView.dll")]
		private static extern long Get_ScaledImageHeight();

		[DllImport("CKView.dll")]
		private static extern long Set_Rect_Dest(int nTop_ToSet, int nLeft_ToSet, int nBottom_ToSet, int nRight_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_Rect_Source(int nTop_ToSet, int nLeft_ToSet, int nBottom_ToSet, int nRight_ToSet);
		[DllImport("CKView.dll")]
		private static extern long Set_Client_Rect(int nTop, int nLeft, int nBottom, int nRight);

		[DllImport("CKView.dll")]
		private static extern long SynchronizeImage(int hID_ImageToPaint);
		[DllImport("CKView.dll")]
		private static extern long SynchronizeFileImage(string filename);
		[DllImport("CKView.dll")]
		private static extern long ImageRefresh();
		[DllImport("CKView.dll")]
		private static extern long ImageRefreshFromFile();
		[DllImport("CKView.dll")]
		private static extern long DrawEllipse();

		[DllImport("CKView.dll")]
		private static extern long Draw_ZoomRectangle(int left, int top, int right, int bottom);
		[DllImport("CKView.dll")]
		private static extern long ZoomToRectangle(int left, int top, int right, int bottom);
		#endregion
		#region Windows Form Designer
		private System.Windows.Forms.HScrollBar HScrollBar;
		private System.Windows.Forms.VScrollBar VScrollBar;
		private System.ComponentModel.Container components = null;
		private bool m_FitPage = true;
		private bool m_ScrollBars = true;
		private bool m_FastScale = false;
		private bool m_Gray = false;
		private bool m_Initialized = false;
		/// <summary>
		/// Off while SetScrollbars assigns scrollbar values.
		/// </summary>
		private bool m_RespondToUIChanges = true;
		private int m_hID = 0;
		/// <summary>
		/// The display scale is m_ScaleM / m_ScaleN, so 4/4 starts at 1.0.
		/// </summary>
		private int m_ScaleN = 4;
		private int m_ScaleM = 4;
		private int m_ImageHeight = 100;
		private int m_ImageWidth = 100;
		private int m_HorizontalOffset = 0;
		private int m_VerticalOffset = 0;
		private double m_Scale = 1.0;
		private double m_OldScale = 0.0;
		private bool m_bHorizontalScrollbar = false;
		private bool m_bVerticalScrollbar = false;
		private Color m_BackColor = Color.Gray;
		private Graphics m_gfx = null;
		private IntPtr m_hdc = (IntPtr)0;
		private string m_FileName = null;
		private Rectangle m_DrawingRectangle = Rectangle.Empty;
		private Rectangle m_DragRectangle = Rectangle.Empty;
		private Point m_DragOrigin = Point.Empty;
		private bool m_DragInProgress = false;
		private Point m_LastDragEnd = Point.Empty;
		private Cursor m_PanCursor = null;
		private Point m_LastPanPoint = Point.Empty;
		private Rectangle m_LastSelectionRectangle = Rectangle.Empty;
		private Rectangle m_LastZoomRectangle = Rectangle.Empty;
		private VRSUIForm m_Parent = null;
		private System.Windows.Forms.Label lblBlankPageNotification;
		private bool m_IsBlank = false;
        #endregion
		#region Public Methods
		/// <summary>
		/// Constructor
		/// </summary>
		public ViewerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Displays the Blank Page Warning to the user if the page was blank, otherwise 
		/// its called with false we hide this warning message of Blank Page.
		/// </summary>
		/// <param name="bShowIt">Indicates whether to show the blank page notification or not.</param>
		public void ShowBlankPageWarning(bool bShowIt)
		{
			// The flag is stored so Layout re-applies the label's visibility after each relayout.
			m_IsBlank = bShowIt;
			this.lblBlankPageNotification.Visible = m_IsBlank;
		}
		#endregion
		#region Protected Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ViewerControl));
            this.HScrollBar = new System.Windows.Forms.HScrollBar();
            this.VScrollBar = new System.Windows.Forms.VScrollBar();
            this.lblBlankPageNotification = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // HScrollBar
            // 
            this.HScrollBar.AccessibleDescription = resources.GetString("HScrollBar.AccessibleDescription");
            this.HScrollBar.AccessibleName = resources.GetString("HScrollBar.AccessibleName");
            this.HScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("HScrollBar.Anchor")));
            this.HScrollBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("HScrollBar.BackgroundImage")));
            this.HScrollBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("HScrollBar.Dock")));
            this.HScrollBar.Enabled = ((bool)(resources.GetObject("HScrollBar.Enabled")));
            this.HScrollBar.Font = ((System.Drawing.Font)(resources.GetObject("HScrollBar.Font")));
            this.HScrollBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("HScrollBar.ImeMode")));
            this.HScrollBar.Location = ((System.Drawing.Point)(resources.GetObject("HScrollBar.Location")));
            this.HScrollBar.Name = "HScrollBar";
            this.HScrollBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("HScrollBar.RightToLeft")));
            this.HScrollBar.Size = ((System.Drawing.Size)(resources.GetObject("HScrollBar.Size")));
            this.HScrollBar.TabIndex = ((int)(resources.GetObject("HScrollBar.TabIndex")));
            this.HScrollBar.Visible = ((bool)(resources.GetObject("HScrollBar.Visible")));
            this.HScrollBar.ValueChanged += new System.EventHandler(this.HScrollBar_ValueChanged);
            // 
            // VScrollBar
            // 
            this.VScrollBar.AccessibleDescription = resources.GetString("VScrollBar.AccessibleDescription");
            this.VScrollBar.AccessibleName = resources.GetString("VScrollBar.AccessibleName");
            this.VScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("VScrollBar.Anchor")));
            this.VScrollBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("VScrollBar.BackgroundImage")));
            this.VScrollBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("VScrollBar.Dock")));
            this.VScrollBar.Enabled = ((bool)(resources.GetObject("VScrollBar.Enabled")));
            this.VScrollBar.Font = ((System.Drawing.Font)(resources.GetObject("VScrollBar.Font")));
            this.VScrollBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("VScrollBar.ImeMode")));
            this.VScrollBar.Location = ((System.Drawing.Point)(resources.GetObject("VScrollBar.Location")));
            this.VScrollBar.Name = "VScrollBar";
            this.VScrollBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("VScrollBar.RightToLeft")));
            this.VScrollBar.Size = ((System.Drawing.Size)(resources.GetObject("VScrollBar.Size")));
            this.VScrollBar.TabIndex = ((int)(resources.GetObject("VScrollBar.TabIndex")));
            this.VScrollBar.Visible = ((bool)(resources.GetObject("VScrollBar.Visible")));
            this.VScrollBar.ValueChanged += new System.EventHandler(this.VScrollBar_ValueChanged);
            // 
            // lblBlankPageNotification
            // 
            this.lblBlankPageNotification.AccessibleDescription = resources.GetString("lblBlankPageNotification.AccessibleDescription");
            this.lblBlankPageNotification.AccessibleName = resources.GetString("lblBlankPageNotification.AccessibleName");
            this.lblBlankPageNotification.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBlankPageNotification.Anchor")));
            this.lblBlankPageNotification.AutoSize = ((bool)(resources.GetObject("lblBlankPageNotification.AutoSize")));
            this.lblBlankPageNotification.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBlankPageNotification.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBlankPageNotification.Dock")));
            this.lblBlankPageNotification.Enabled = ((bool)(resources.GetObject("lblBlankPageNotification.Enabled")));
            this.lblBlankPageNotification.Font = ((System.Drawing.Font)(resources.GetObject("lblBlankPageNotification.Font")));
            this.lblBlankPageNotification.ForeColor = System.Drawing.Color.Red;
            this.lblBlankPageNotification.Image = ((System.Drawing.Image)(resources.GetObject("lblBlankPageNotification.Image")));
            this.lblBlankPageNotification.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlankPageNotification.ImageAlign")));
            this.lblBlankPageNotification.ImageIndex = ((int)(resources.GetObject("lblBlankPageNotification.ImageIndex")));
            this.lblBlankPageNotification.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBlankPageNotification.ImeMode")));
            this.lblBlankPageNotification.Location = ((System.Drawing.Point)(resources.GetObject("lblBlankPageNotification.Location")));
            this.lblBlankPageNotification.Name = "lblBlankPageNotification";
            this.lblBlankPageNotification.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBlankPageNotification.RightToLeft")));
            this.lblBlankPageNotification.Size = ((System.Drawing.Size)(resources.GetObject("lblBlankPageNotification.Size")));
            this.lblBlankPageNotification.TabIndex = ((int)(resources.GetObject("lblBlankPageNotification.TabIndex")));
            this.lblBlankPageNotification.Text = resources.GetString("lblBlankPageNotification.Text");
            this.lblBlankPageNotification.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBlankPageNotification.TextAlign")));
            this.lblBlankPageNotification.Visible = ((bool)(resources.GetObject("lblBlankPageNotification.Visible")));
            // 
            // ViewerControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackColor = System.Drawing.Color.LightGray;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.lblBlankPageNotification);
            this.Controls.Add(this.VScrollBar);
            this.Controls.Add(this.HScrollBar);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "ViewerControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ViewerControl_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ViewerControl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewerControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ViewerControl_MouseDown);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ViewerControl_Layout);
            this.ResumeLayout(false);
        }
        #endregion
		#region Exposed Properties
		/// <summary>
		/// Set the FitPage scaling
		/// </summary>
		public bool FitPage
		{
			set 
			{
				m_FitPage = value;
				// Fit-page shows the whole page, so both offsets restart at zero.
				if (m_FitPage == true)
				{
					m_HorizontalOffset = 0;
					m_VerticalOffset = 0;
				}
			}
		}

		/// <summary>
		/// Get or set the private image ID for which we get the scan handle ID
		/// </summary>
		public int PrivateScanHID
		{
			get {return m_hID;}
			set {m_hID = value;}
		}

		/// <summary>
		/// Get or set the private image ID for which we get the source file name
		/// </summary>
		public string PrivateFileName
		{
			get {return m_FileName;}
			set {m_FileName = value;}
		}

		/// <summary>
		/// Get or set the scale at which the current image is displayed.  Setting the value
		/// causes the image to be rescaled on the next paint.
		/// </summary>
		public double ImageScale
		{
			get {return m_Scale;}
			set 
			{
				// ignore bogus values
				if (value != m_Scale && value > 0 && value <= ViewerControl.MAX_SCALE)
				{
					// remember the old scale so it can be used to correctly offset the new image
					m_OldScale = m_Scale;
					m_Scale = value;

					// The scale is snapped to an M/N ratio before offsets are rescaled, so the
					// offsets follow the scale actually used. Going from 1.0 to 2.0 (255/128 =
					// 1.992) turns offset 100 into 199. That value is then clamped against the
					// drawing rectangle from the last layout.
					GetScaleFactors(out m_ScaleN, out m_ScaleM, m_Scale);
					m_Scale = (double )m_ScaleM / (double) m_ScaleN;
					// compute new offets for this scale
					m_HorizontalOffset = (int) (m_HorizontalOffset * m_Scale / m_OldScale);
					m_HorizontalOffset = HorizontalOffset_Validate();

					m_VerticalOffset = (int) (m_VerticalOffset * m_Scale / m_OldScale);
					m_VerticalOffset = VerticalOffset_Validate();
				}
			}
		}

		/// <summary>
		/// Set scroll bars on or off.  This doesn't actually appear to do anything for this control,
		/// but I'm keeping it in case we start supporting scrollbars
		/// </summary>
		public bool ScrollBars
		{
			get {return m_ScrollBars;}
			set {m_ScrollBars = value;}
		}

		/// <summary>
		/// On/Off Fastscale processing
		/// </summary>
		public bool FastScale
		{
			set {m_FastScale = value;}
		}
		/// <summary>
		/// Get or set the default background color 
		/// </summary>
		public System.Drawing.Color BackgroundColor
		{
			get {return m_BackColor;}
			set {m_BackColor = value;}
		}
		/// <summary>
		/// Get or set the gray value.  This doesn't actually appear to do anything for this control,
		/// but I'm keeping it in case we need to support graying of images.
		/// </summary>
		public bool Gray
		{
			get {return m_Gray;}
			set {m_Gray = value;}
		}
		/// <summary>
		/// Get or set the parent UI.  This is used to minmize duplication in displaying the image
		/// </summary>
		public VRSUIForm ParentUI
		{
			set {m_Parent = value;}
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Redraw image
		/// </summary>
		public void RefreshImage()
		{
			// An in-memory handle takes precedence over a file name.
			if (m_hID != 0)
			{
				RefreshHID();
			}
			else if (m_FileName != null && m_FileName.Length > 0)
			{
				RefreshFile();
			}
		}
		/// <summary>
		/// Refresh image from an in-memory image handle.
		/// </summary>
		public void RefreshHID()
		{
			// get image info
			try
			{
				if (m_hID != 0)
				{
					SynchronizeImage(m_hID);
					m_ImageHeight = (int) Get_ImageHeight();
					m_ImageWidth = (int) Get_ImageWidth();
					// Non-positive sizes stay stored, so Layout and ZoomArea do nothing until a
					// valid image is loaded.
					if (m_ImageHeight <= 0 || m_ImageWidth <= 0)
					{
						EventLogger.log("Image height and width are 0. Returning.");
						return;
					}
					// Zero differs from any valid scale, so the next layout sends the factors for
					// the newly loaded image.
					m_OldScale = 0;
					PerformLayout();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Viewer refresh exception");
			}
		}
		/// <summary>
		/// Redraw image using source file name
		/// </summary>
		public void RefreshFile()
		{
			try
			{
				if (m_FileName != null)
				{
					SynchronizeFileImage(m_FileName);
					m_ImageHeight = (int) Get_ImageHeight();
					m_ImageWidth = (int) Get_ImageWidth();
					if (m_ImageHeight <= 0 || m_ImageWidth <= 0)
					{
						EventLogger.log("Image height and width are 0. Returning.");
						return;
					}
					// Forces the scale factors to be re-sent for the new file image, as in
					// RefreshHID.
					m_OldScale = 0;
					PerformLayout();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Viewer file refresh exception");
			}
		}

		/// <summary>
		/// Initialize the control for viewing.
		/// </summary>
		public void Initialize()
		{
			// m_Initialized is set in the finally block, so a failed Initialize is not retried and
			// Layout proceeds afterwards.
			if (m_Initialized)
				return;

			try
			{
				// The device context stays acquired until Terminate. Both handles are given to the
				// library before InitializeCKView runs.
				m_gfx = CreateGraphics();
				m_hdc = (IntPtr)m_gfx.GetHdc();
				Set_hDC(m_hdc);
				Set_hWnd(Handle);
				Set_Rect_Dest(0, 0, Height, Width);
				Set_Rect_Source(0, 0, Height, Width);
				Set_FitWidth(false);
				Set_FitHeight(false);

				//Added to hide the message if the page appearing is not blank.
				this.lblBlankPageNotification.Visible = false;
				
				InitializeCKView();
				m_RespondToUIChanges = true;
				m_DragRectangle = Rectangle.Empty;
				m_DragOrigin = Point.Empty;
				m_DragInProgress = false;
				m_LastDragEnd = Point.Empty;
				m_PanCursor = null;
				m_LastPanPoint = Point.Empty;
				m_LastSelectionRectangle = Rectangle.Empty;			
				m_LastZoomRectangle = Rectangle.Empty;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Viewer init exception");
			}
			finally
			{
				m_Initialized = true;
			}
		}
		/// <summary>
		/// Uninitialize the control.
		/// </summary>
		public void Terminate()
		{
			if (m_Initialized == false)
				return;

			try
			{
				// The library is shut down and its handles cleared before the device context is
				// released.
				TerminateCKView();
				Set_hDC((IntPtr)0);
				Set_hWnd((IntPtr)0);
				if (m_gfx != null)
				{
					if (m_hdc != (IntPtr)0)
					{
						// The HDC is released before the Graphics that issued it is disposed.
						m_gfx.ReleaseHdc(m_hdc);
						m_hdc = (IntPtr)0;
					}
					m_gfx.Dispose();
				}
				if (m_PanCursor != (Cursor)null)
				{
					m_PanCursor.Dispose();
					m_PanCursor = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Viewer term exception");
			}
			finally
			{
				m_gfx = null;
				m_Initialized = false;
			}
		}
		#endregion
		#region Event Handlers

		/// <summary>
		/// Typical Variable Pointer conversion to Integer
		/// </summary>
		private static int VarPtr(object o)
		{
			GCHandle hPin = GCHandle.Alloc(o, GCHandleType.Pinned);
			return hPin.AddrOfPinnedObject().ToInt32();
		}
		/// <summary>
		/// Handles control layout.
		/// </summary>
		private void ViewerControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Nothing is drawn before Initialize has handed the library a device context and
			// window.
			if (m_Initialized == false)
				return;
			if (m_ImageHeight <= 0 || m_ImageWidth <= 0 ||
				Height <= 0 || Width <= 0)
				return;

			// Set the full client area as the source area of the image
			// and the viewport (AKA client area) as the destination
			// rectangle
			Set_Rect_Source(0, 0, Height, Width);
			Set_Rect_Dest(0, 0, Height, Width);

			// determine scaling
			// needs to be done before the scroll bar handling, since it may
			// change the scale factors.
			SetScaleInfo();

			// This must follow SetScaleInfo and come before SetScrollbars, which clamps offsets
			// against this rectangle.
			SetDrawingRectangle();

			// update scrollbars
			SetScrollbars();
            // The label is re-centred and its visibility re-applied from m_IsBlank on every
            // layout.
            lblBlankPageNotification.Left = this.Width / 2 - lblBlankPageNotification.Width / 2;
            lblBlankPageNotification.Top = this.Height/ 2 - lblBlankPageNotification.Height /2;
			lblBlankPageNotification.Visible = m_IsBlank;
			// redraw the control.
			using(System.Drawing.Graphics g = CreateGraphics())
			{
				System.Drawing.Brush b = new SolidBrush(BackColor);

				// This fills the drawing area to the right of the scaled image with BackColor, so
				// nothing from an earlier draw remains there. With a drawing width of 800, a
				// scaled width of 600 and offset 0, a 200-pixel strip is filled.
				int dfClearRt = m_DrawingRectangle.Width - ScaledImageWidth + m_HorizontalOffset;

				if (dfClearRt > 0) // if there is a gap on the right
				{
					g.FillRectangle(b, m_DrawingRectangle.Right - dfClearRt, 
						m_DrawingRectangle.Top, 
						dfClearRt, 
						m_DrawingRectangle.Height);
				}
				// The same rule applies below the image, using height and the vertical offset.
				int dfClearBt = m_DrawingRectangle.Height - ScaledImageHeight + m_VerticalOffset;
				if ( dfClearBt > 0) // any clearance needed at bottom
				{
					g.FillRectangle(b, 
						m_DrawingRectangle.Left, 
						m_DrawingRectangle.Bottom - dfClearBt, 
						m_DrawingRectangle.Width, 
						dfClearBt);
				}
			}
			ImageRefresh();
		}
		/// <summary>
		/// Handles image repaint.
		/// </summary>
		private void ViewerControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The library repaints the image on every Paint event.
			ImageRefresh();
		}
		/// <summary>
		/// Scroller value has changed.  Set the appropriate dimension and redisplay the cropped image.
		/// </summary>
		private void HScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_RespondToUIChanges)
			{
				m_HorizontalOffset = ScreenToImage(HScrollBar.Value);
				EventLogger.log("HScrollbar value changed; offset set to " + m_HorizontalOffset);
				Set_OffsetX(m_HorizontalOffset);
				ImageRefresh();
				ShowStatus();
			}
		}
		/// <summary>
		/// Scroller value has changed.  Set the appropriate dimension and redisplay the cropped image.
		/// </summary>
		private void VScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_RespondToUIChanges)
			{
				m_VerticalOffset = ScreenToImage(VScrollBar.Value);
				EventLogger.log("VScrollbar value changed; offset set to " + m_VerticalOffset);
				Set_OffsetY(m_VerticalOffset);
				ImageRefresh();
				ShowStatus();
			}
		}

		/// <summary>
		/// Handle mouse up event for dragging and panning operations.
		/// </summary>
		private void ViewerControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				EventLogger.log("ViewerControl Mouse Up Entry");
				// The cursor is reset before the button check, so any button release restores it.
				Cursor = Cursors.Default;

				// Ignore the right button.
				if (e.Button == MouseButtons.Right)
					return;

				// we're at the mouse up for a rectangle selection - zoom it to fit
				if (m_DragInProgress)
				{
					m_DragInProgress = false;
					if (m_LastSelectionRectangle != Rectangle.Empty)
					{
						// Drawing the same reversible frame again erases the dashed outline left
						// by the drag. This call works in screen coordinates.
						ControlPaint.DrawReversibleFrame(m_LastSelectionRectangle, BackColor, FrameStyle.Dashed);
						m_LastSelectionRectangle = Rectangle.Empty;
					}
					m_DragOrigin = Point.Empty;
					// zoom the rectangle to fit
					ZoomArea();
				}
			}
			catch (Exception ex)
			{
				EventLogger.logException(ex);
			}
			finally
			{
				EventLogger.log("ViewerControl Mouse Up Exit");
			}
		}
		#endregion
		#region Private Methods

		/// <summary>
		/// Set scaling value and offsets
		/// </summary>
		private void SetScaleInfo()
		{
			EventLogger.log("Setting scale info :");
			EventLogger.log("FitPage = " + m_FitPage.ToString());
			// For fit-page scaling, calculate scales for both dimensions, then set the destination 
			// rectangle to the smaller of the 2 scale dimensions.
			if (m_FitPage == true)
			{
				m_HorizontalOffset = 0;
				m_VerticalOffset = 0;
				// Fit-page takes the smaller of the two fits so the whole page shows. For a client
				// 600 wide and 400 high and an image 1700x2000, the fits are 0.2 and 0.35, so the
				// scale is 0.2, stored as 51/255.
				double dHscale = (double)ClientRectangle.Height / (double) m_ImageHeight; // height scale
				double dVscale = (double)ClientRectangle.Width / (double) m_ImageWidth; // width scale
				// get my minimum scale factor
				m_Scale = (dHscale < dVscale)? dHscale : dVscale;
				// Beyond MAX_SCALE, as with a very small image, it beeps and returns before the
				// factors are pushed. The library keeps its previous scale, and ShowStatus is
				// skipped.
				if (m_Scale > ViewerControl.MAX_SCALE)
				{
					m_Scale = (double)m_ScaleM / (double)m_ScaleN;
					ViewerControl.MessageBeep(0x30); // MB_ICONEXCLAMATION
					return;
				}
				// set the scale for that dimension value
				GetScaleFactors(out m_ScaleN, out m_ScaleM, m_Scale);
				m_Scale = (double )m_ScaleM / (double) m_ScaleN;
			}

			// Set scaling factors for both directions
			EventLogger.log("ScaleM = " + m_ScaleM + ", ScaleN = " + m_ScaleN + ", Scale = " + m_Scale);

			// Factors go to the library only when the scale has changed. Setting m_OldScale to 0
			// forces them to be sent.
			if (m_OldScale != m_Scale)
			{
				Set_HorzScaleN(m_ScaleN);
				Set_HorzScaleM(m_ScaleM);
				Set_VertScaleN(m_ScaleN);
				Set_VertScaleM(m_ScaleM);
				m_OldScale = m_Scale;
			}
			
			ShowStatus();
		}
	
		
		/// <summary>
		/// Set up the scrollbars based on the scale
		/// </summary>
		private void SetScrollbars()
		{
			try
			{
				// Setting Value below raises ValueChanged. With this flag off, the handlers ignore
				// those events, so the offsets pushed here are not overwritten. The finally block
				// turns the flag back on even if a setter throws.
				m_RespondToUIChanges = false;
				EventLogger.log("***************Setting scrollbars *****************");

				int cWidth = ClientRectangle.Width;
				int cHeight = ClientRectangle.Height;
				EventLogger.log("Client width,height = " + cWidth  + ", " + cHeight);
				EventLogger.log("Image width,height = " + m_ImageWidth + ", " + m_ImageHeight);
				EventLogger.log("Scaled Image width,height = " + ScaledImageWidth + ", " + ScaledImageHeight);


				if (HScrollIsNeeded() == true)
				{
					m_bHorizontalScrollbar = true;
					EventLogger.log("Showing hscroll bar");
				}
				else
				{
					m_bHorizontalScrollbar = false;
					m_HorizontalOffset = 0;
					HScrollBar.Value = 0;
					EventLogger.log("No hscroll bar");
				}
				HScrollBar.Visible = m_bHorizontalScrollbar;

				if (VScrollIsNeeded() == true)
				{
					m_bVerticalScrollbar = true;
					EventLogger.log("Showing vscroll bar");
				}
				else
				{
					m_bVerticalScrollbar = false;
					VScrollBar.Value = 0;
					m_VerticalOffset = 0;
					EventLogger.log("No vscroll bar");
				}
				VScrollBar.Visible = m_bVerticalScrollbar;

				// Offsets are clamped before any Value is assigned. Value must lie within
				// Minimum..Maximum or the scrollbar throws, and the clamp keeps it within the
				// scroll range.
				m_HorizontalOffset = HorizontalOffset_Validate();
				Set_OffsetX(m_HorizontalOffset);
				m_VerticalOffset = VerticalOffset_Validate();
				Set_OffsetY(m_VerticalOffset);

				#region Horizontal scroller
				if (m_bHorizontalScrollbar)
				{
					int dfHoriScroll = ScaledImageWidth - m_DrawingRectangle.Width;
					// The range is kept between 2 and 32767, the largest positive 16-bit value.
					if (dfHoriScroll < 2)
					{
						dfHoriScroll = 2;
					}
					if (dfHoriScroll > 32767)
					{
						dfHoriScroll = 32767;
					}
					HScrollBar.Maximum = dfHoriScroll;
					HScrollBar.Minimum = 0;
					// One small step is the current scale rounded, and never less than 1.
					HScrollBar.SmallChange = System.Math.Max((int) (m_Scale + .5), 1);
					int bigChange = (int) (m_DrawingRectangle.Width*.95);
					bigChange = System.Math.Max(bigChange, 1);
					if (dfHoriScroll > bigChange)
					{
						HScrollBar.LargeChange = bigChange;
					}
					else
					{
						HScrollBar.LargeChange = dfHoriScroll;
					}
					// accounting for the page display size corner
					HScrollBar.Maximum += HScrollBar.LargeChange;
					m_HorizontalOffset = System.Math.Min(m_HorizontalOffset, dfHoriScroll);
					Set_OffsetX(m_HorizontalOffset);
					HScrollBar.Value = ImageToScreen(m_HorizontalOffset);
					HScrollBar.BringToFront();
					EventLogger.log("Scroll width = " + dfHoriScroll);
				}
				#endregion

				#region Vertical scroller
				if (m_bVerticalScrollbar)
				{
					int dfVertScroll = ScaledImageHeight - cHeight;
					if (m_bHorizontalScrollbar)
					{
						// If a horizontal scrollbar was added after the vertical scrollbar, the 
						// height becomes small by the height of the horizontal scrollbar. Consider 
						// this, in this case.
						dfVertScroll += HScrollBar.Height;
					}
					if (dfVertScroll < 2)
					{
						dfVertScroll = 2;
					}
					if (dfVertScroll > 32767)
					{
						dfVertScroll = 32767;
					}
					VScrollBar.Maximum = dfVertScroll;
					VScrollBar.Minimum = 0;
					VScrollBar.SmallChange = System.Math.Max((int) (m_Scale + .5), 1);
					int bigChange = (int) (m_DrawingRectangle.Height*.95);
					bigChange = System.Math.Max(bigChange, 1);
					if (dfVertScroll > bigChange)
					{
						VScrollBar.LargeChange = bigChange;
					}
					else
					{
						VScrollBar.LargeChange = dfVertScroll;
					}
					// accounting for the page display size corner
					VScrollBar.Maximum += VScrollBar.LargeChange;
					m_VerticalOffset = System.Math.Min(m_VerticalOffset, dfVertScroll);
					Set_OffsetY(m_VerticalOffset);
					VScrollBar.Value = ImageToScreen(m_VerticalOffset);
					VScrollBar.BringToFront();
					EventLogger.log("Scroll height = " + dfVertScroll);
				}
				#endregion
			}
			finally
			{
				m_RespondToUIChanges = true;
				EventLogger.log("***************Setting scrollbars done *****************");
			}
		}	
		/// <summary>
		/// Convert a screen offset to an image offset
		/// </summary>
		private int ScreenToImage(int offset)
		{
			return offset;
		}
		/// <summary>
		/// Convert an image offset to a screen offset
		/// </summary>
		private int ImageToScreen(int offset)
		{
			return offset;
		}
		/// <summary>
		/// Convert an screen offset(with a specific ScaleN and ScaleM) to an image offset
		/// </summary>
		private int ScreenToImage(int offset,double scale)
		{
			return offset;
		}
		/// <summary>
		/// Convert an image offset (with a specific ScaleN and ScaleM) to a screen offset
		/// </summary>
		private int ImageToScreen(int offset, double scale)
		{
			return offset;
		}

		/// <summary>
		/// Create a cursor for the pan mouse operation
		/// </summary>
		private void CreatePanCursor()
		{
			try
			{
				EventLogger.log("ViewerControl CreatePanCursor Entry");
				// get the file stream that contains the image
				Type exeType = this.GetType();
				System.Reflection.Assembly exeAssembly = exeType.Assembly;
				m_PanCursor = new Cursor(exeAssembly.GetManifestResourceStream("VRSUI.Source.trck4way.cur"));
			}
			catch (Exception ex)
			{
				EventLogger.logException("Exception\tin getting Pan Cursor. Setting to default. " + ex.Message);
				// Falls back to the stock cross cursor when the embedded resource cannot be
				// loaded.
				m_PanCursor = Cursors.Cross;
			}
			finally
			{
				EventLogger.log("ViewerControl CreatePanCursor Exit");
			}
		}

		/// <summary>
		/// Zoom the selected band to fit the window
		/// </summary>
		private void ZoomArea()
		{

			try
			{
				// record current scale settings
				bool OldFitPage = m_FitPage;
				int OldScaleM = m_ScaleM;
				int OldScaleN = m_ScaleN;
				double OldScale = m_Scale;
				m_FitPage = false;
				int OldImageScrollX, OldImageScrollY;
		
				// check the band - can't divide by 0
				if (m_LastZoomRectangle.Width <= 0 ||m_LastZoomRectangle.Height <= 0 ||m_LastZoomRectangle.IsEmpty )
				{
					EventLogger.log("Cannot Zoom - Zoom Rectangle Width, Height, Empty: " 
						+ m_LastZoomRectangle.Width + ", "
						+ m_LastZoomRectangle.Height + ", "
						+ m_LastZoomRectangle.IsEmpty);
					return;
				}
				// check the image - can't divide by 0
				if (m_ImageHeight <= 0 || m_ImageWidth <= 0)
				{
					EventLogger.log("Cannot Zoom - Image Height, Width: " 
						+ m_ImageHeight + ", " + m_ImageWidth);
					return;
				}
				if (ClientRectangle.Height <= 0 || ClientRectangle.Width <= 0)
				{
					EventLogger.log("Cannot Zoom - ClientRectangle Height, Width: " 
						+ ClientRectangle.Height + ", " + ClientRectangle.Width);
					return;
				}

				// the m_LastZoomRectangle member variable is only valid between mouse move and 
				// mouse up - after that, zoom has been resized so m_LastZoomRectangle.Height/Width
				// don't contain the correct values for the rectangle.

				// calculate the image offset - deal with the fact that the user couldn't necessarily drag
				// to the exact x,y where s/he wanted.
				OldImageScrollX = m_HorizontalOffset + m_LastZoomRectangle.X;
				OldImageScrollY = m_VerticalOffset + m_LastZoomRectangle.Y;

				EventLogger.log("Client size = " 
					+ ClientRectangle.Width + ", " + ClientRectangle.Height);
				EventLogger.log("Zoom rectangle x,y,w,h = " 
					+ m_LastZoomRectangle.X + ", " + m_LastZoomRectangle.Y + ", " 
					+ m_LastZoomRectangle.Width + ", "  + m_LastZoomRectangle.Height);
	
				EventLogger.log("Current scale = " + m_Scale);
				EventLogger.log("Current Offsets X,Y = " + m_HorizontalOffset + ", " + m_VerticalOffset);
				EventLogger.log("New Offsets at Current Zoom X,Y = " + OldImageScrollX + ", " + OldImageScrollY);

				double dblNewScale = 0;

				//to calculate the cvZoomLastXYOrg and cvZoomLastXYEnd to the proper aspect
				// ratio, calculate the new scale using the zoom rectangle found from the mouse
				// drag, then apply that scale to the client rectangle and calculate the scale
				// factor for that. Otherwise, the left and right or top and bottom edges can
				// be outside the destination rectangle.
				dblNewScale = CalcScaleForBandZoom(ClientRectangle);
				
				if (dblNewScale <= MAX_SCALE)
				{
					int ScaleM_Temp=0;
					int ScaleN_Temp=0;
					GetScaleFactors(out ScaleN_Temp,out ScaleM_Temp, dblNewScale);
					m_Scale = (double )ScaleM_Temp / (double) ScaleN_Temp;			
					SetDrawingRectangle();
					dblNewScale = CalcScaleForBandZoom(m_DrawingRectangle);
					GetScaleFactors(out m_ScaleN, out m_ScaleM, dblNewScale);
					m_Scale = (double )m_ScaleM / (double) m_ScaleN;			
				}
				bool bSkipZoom = false;
				// This is tested after snapping because snapping can push the scale past
				// MAX_SCALE, as when 40 becomes 42.5. The 32768 limit keeps the scaled image
				// within the 32767 range the scrollbars are clamped to.
				if ( ScaledImageWidth >= 32768 || ScaledImageHeight >= 32768 ||m_Scale  > ViewerControl.MAX_SCALE)
				{
					bSkipZoom = true;
					ViewerControl.MessageBeep(0x30); // MB_ICONEXCLAMATION
				}
				EventLogger.log("Adjusted new scale = " + m_Scale);

				// restore old scale values if no new scale is needed or computed; 
				// reposition the image to the location in the rectangle where the center was set.
				if (bSkipZoom || OldScale == m_Scale || m_Scale <= 0) 
				{
					m_FitPage = OldFitPage;
					m_ScaleM = OldScaleM;
					m_ScaleN = OldScaleN;
					m_Scale = OldScale;
				}
				else // otherwise, apply the new scale
				{
					// The band's top-left, in pixels of the current view, is rescaled by m_Scale /
					// m_OldScale to become the new top-left. With m_OldScale at 1.0, offset 100
					// plus band X 50 gives (int)(150 * 3.984) = 597.
					m_HorizontalOffset = (int) (OldImageScrollX*m_Scale/m_OldScale);
					m_VerticalOffset = (int) (OldImageScrollY*m_Scale/m_OldScale);
					EventLogger.log("Adjusted Offsets = " + m_HorizontalOffset 
						+ ", " + m_VerticalOffset );
					PerformLayout();

				}
			}
			catch (Exception ex)
			{
				EventLogger.logException(ex);
			}
			finally
			{
				EventLogger.log("Done with zooming to rectangle");
			}
		}

		/// <summary>
		/// Display the current offsets.
		/// </summary>
		private void ShowStatus()
		{
		}

		/// <summary>
		/// Expand a rectangle to match the aspect ratio of the reference area.
		/// </summary>
		private void MatchAspectRatios(Rectangle rectReferenceArea, ref Rectangle rectAreaToChange)
		{
			// determine the aspect ratios of the areas
			double dfV1 = (double)rectReferenceArea.Width/(double)rectReferenceArea.Height;
			// ZoomArea rejects bands with zero width or height before this runs.
			double dfV2 = (double)rectAreaToChange.Width/(double)rectAreaToChange.Height;

			// fix to only compare to 2 decimal places
			int intDfV1 = (int)((dfV1 * 100) + .5);
			int intDfV2 = (int)((dfV2 * 100) + .5);

			// if they aren't the same
			if (intDfV1 != intDfV2)
			{
				// The band is only ever enlarged, never shrunk. A 100x100 band against 800x600
				// becomes 133 wide. The height branch applies only when the new height is larger.
				if (intDfV1 > intDfV2)
				{
					EventLogger.log("Expanding rectangle width");
					// if dfVAspect is bigger, then expand the dest width
					int cvNewZoomRectWidth = (int)(rectAreaToChange.Height * dfV1 + 0.5);
					EventLogger.log("Rectangle width changed from " + rectAreaToChange.Width + " to " + cvNewZoomRectWidth);
					rectAreaToChange.Width = cvNewZoomRectWidth;
				}
				else
				{
					EventLogger.log("Expanding rectangle height");
					// if dfHAspect is bigger, then expand the height
					int dfV3 = (int)(rectAreaToChange.Width / dfV1 + 0.5);
					if (dfV3 > rectAreaToChange.Height)
					{
						EventLogger.log("Rectangle height changed from " + rectAreaToChange.Height + " to " + dfV3);
						rectAreaToChange.Height = dfV3;
					}
				}
			}
		}

		/// <summary>
		/// Find the multiplier that, when applied to the last zoom rectangle, will size the entire 
		/// image correctly.
		/// </summary>
		private double CalcScaleForBandZoom(Rectangle rectDrawingArea)
		{
			double dfScale = 0;
			
			Rectangle rectZoom = m_LastZoomRectangle;
			MatchAspectRatios(rectDrawingArea, ref rectZoom);

			// Between the two calls in ZoomArea only m_Scale changes. m_ScaleM and m_ScaleN keep
			// the pre-zoom factors until after the second call, so both passes convert the band at
			// the same scale.
			double cvCurrentScale = (double)m_ScaleM/(double)m_ScaleN;

			// Dividing by the current scale turns the band from screen pixels into image pixels. A
			// band 150 high at scale 2 covers 75 image rows, so a 600-high area gives a fit of 8.
			// The smaller of the height and width fits is returned.
			int cvZoomRectHeight = (int)(rectZoom.Height / cvCurrentScale + .5);
			double dfHscale = (double)rectDrawingArea.Height/(double)cvZoomRectHeight;

			int cvZoomRectWidth = (int)(rectZoom.Width / cvCurrentScale + .5);
			double dfVscale = (double)rectDrawingArea.Width/(double)cvZoomRectWidth;

			dfScale = System.Math.Min(dfHscale, dfVscale);
			return dfScale;
		}

		/// <summary>
		/// Converts scale values to factors
		/// </summary>
		private void GetScaleFactors(out int ScaleN_New, out int ScaleM_New, double ScaleToApply)
		{
			// The scale is held as the ratio ScaleM/ScaleN. The larger term is fixed at 255 and
			// the other is rounded to nearest by adding .5 before truncating. For 0.2, N is 255
			// and M is 51, exactly 0.2. For 4.0, M is 255 and N is (int)(63.75 + .5) = 64, giving
			// 3.984.
			int lMaxScaleValue = 255; // bigger breaks it
			int lRetValue;
			ScaleN_New = lMaxScaleValue;
			lRetValue = ScaleN_New;

			// quick out in the case of a really big image.
			if (ScaleToApply > ViewerControl.MAX_SCALE)
			{
				ScaleM_New = m_ScaleM;
				ScaleN_New = m_ScaleN;
			}
			else if (ScaleToApply < 1)
			{
				ScaleN_New = lRetValue;
				ScaleM_New = (int) (ScaleN_New * ScaleToApply + .5); // round up
			}
			else
			{
				ScaleM_New = lRetValue;
				ScaleN_New = (int)(ScaleM_New / ScaleToApply + .5);// round up
			}
		}

		private int HorizontalOffset_Validate()
		{
			int nValidOffset = m_HorizontalOffset;
			// verify that the offset isn't too big
			nValidOffset = System.Math.Min(nValidOffset, ScaledImageWidth - m_DrawingRectangle.Width);
			// verify that the offset isn't negative
			nValidOffset = System.Math.Max(nValidOffset, 0);
			return nValidOffset;
		}

		private int VerticalOffset_Validate()
		{
			int nValidOffset = m_VerticalOffset;
			// verify that the offset isn't too big
			nValidOffset = System.Math.Min(nValidOffset, ScaledImageHeight - m_DrawingRectangle.Height);
			// verify that the offset isn't negative
			nValidOffset = System.Math.Max(nValidOffset, 0);
			return nValidOffset;
		}

		private int ScaledImageWidth
		{
			get 
			{
				// Adding .5 before truncating rounds to nearest for positive sizes.
				int i = (int)(m_ImageWidth * m_Scale + .5); // round up
				return i;
			}
		}

		private int ScaledImageHeight
		{
			get {return (int)(m_ImageHeight * m_Scale + .5);} // round up
		}

		private bool HScrollIsNeeded()
		{
			// No scrollbar is ever shown in fit-page mode.
			return ((!m_FitPage && ScaledImageWidth > m_DrawingRectangle.Width));
		}

		private bool VScrollIsNeeded()
		{
			return ((!m_FitPage && ScaledImageHeight > m_DrawingRectangle.Height));
		}
		
		/// <summary>
		/// Get horizontal and vertical scale factors and apply them to member variables
		/// </summary>
		private void GetScaleInfo()
		{
			EventLogger.log("Getting scale info :");
			EventLogger.log("Before: ScaleM = " + m_ScaleM + ", ScaleN = " + m_ScaleN + ", Scale = " + m_Scale);
			m_ScaleM = (int)Get_HorzScaleM_Actual();
			m_ScaleN = (int)Get_HorzScaleN_Actual();
			m_Scale = (double)m_ScaleM /(double) m_ScaleN;
			EventLogger.log("After: ScaleM = " + m_ScaleM + ", ScaleN = " + m_ScaleN + ", Scale = " + m_Scale);
		}
		#endregion
	}
}
