using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using static Arkanoid.OpenGLHelper;
using Tao.Platform.Windows;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// This OpenGL panel / control can be added to a project and
	/// used to draw OpenGL stuff.
	/// </summary>
	public class OpenGLPanel  : System.Windows.Forms.Panel
    {
        public bool OpenGLEnabled = false;
        public bool CursorCaptured = false;

        private System.ComponentModel.Container components = null;
        private IntPtr RC = IntPtr.Zero;
        private IntPtr DC = IntPtr.Zero;

        public OpenGLPanel(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();


            // Enable / Disable the double buffering Windows is enabling by default.
            // Since OpenGL manages its own buffers, we don't need that to happen. Let's
            // disable it.
            if (!this.DesignMode)
            {
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.DoubleBuffer, false);

                OpenGLHelper.WindowCreator.CreateRenderingContext(Handle, ref DC, ref RC);
                // Every override below checks RC, so a failed context leaves the panel acting as a
                // plain panel.
                if (RC == IntPtr.Zero)
                {

                    MessageBox.Show("OpenGL Initialization Error!", "Error",MessageBoxButtons.OK,
                   MessageBoxIcon.Error);
                    Application.Exit();
                }
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

		// Enables OpenGL in the window and starts the game.
		public void enableOpenGL(string campaign)
		{
			Globals.Music.Stop();
			// The main window's cursor is restored in finally, even if loading the campaign
			// throws.
			Cursor currentCursor = Globals.MainWindowInstance.Cursor;
			try {
				Cursor = Cursors.WaitCursor;
			    OpenGLEnabled = true;
                Globals.GameInstance.GameInit( DC, Width,Height, Campaign.LoadFromFile(campaign));
                ClipCursorToPanel();
                Invalidate(false);
				// Play runs above normal priority, demo at lowest, and disableOpenGL sets it back
				// to normal.
				Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;
            }
		    finally
		    {
				Cursor = currentCursor;
			}
		}

		public void enableOpenGLDemo(string campaign) {
			Cursor currentCursor = Globals.MainWindowInstance.Cursor;
			try {
				Cursor = Cursors.WaitCursor;
			    OpenGLEnabled = true;
				Globals.GameInstance.DemoInit(DC, Width, Height, Campaign.LoadFromFile(campaign));
			    Invalidate(false);
				Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
            } finally {
				Cursor = currentCursor;
			}
		}

		// This method disables OpenGL support on the control, so that
		// other drawings aren't messed up.
		public void disableOpenGL()
		{
			Shaders.Unload();
		    OpenGLEnabled = false;
            Invalidate(false);
            Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;

			Globals.Music.Stop();
			Globals.Music.Play("Beat The Global Highscore");

        }


		// Make sure that our gritty bits of control which might want to
		// clear the background *IS NOT USED* whenever OpenGL is enabled
		// for this control. Drawing stuff in that case is the responsibility
		// of the bloody gits who DID enable OpenGL support.
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Skipping the erase while OpenGL is enabled keeps Windows from painting over the
			// OpenGL frame.
			if ( RC == IntPtr.Zero || !OpenGLEnabled )
                base.OnPaintBackground(e);
        }


		// OnPaint now needs to take care of rendering stuffs on the screen,
		// and make sure that that beauty gets displayed (by calling wglSwapLayerBuffers
		// to flip them out of the way).
		protected override void OnPaint(PaintEventArgs e)
		{
			if (RC != IntPtr.Zero && OpenGLEnabled)
			{
                // The elapsed time is read once per frame and drives that frame's update.
                double frameTime = Globals.Timer.GetElapsedSeconds;

			    // Demo frames ignore Pause and always update.
			    if (Globals.GameInstance.Gamestate == GameInstance.GameState.Demo)
			    {
			        Globals.GameInstance.DemoUpdate(frameTime);
			        Globals.GameInstance.DemoRender();
			    }
			    else
			    {
			        if (!Globals.GameInstance.Pause)
			            Globals.GameInstance.GameUpdate(frameTime);
			        Globals.GameInstance.GameRender();
			    }

			    // Flip the back and front buffer to display our awesome beauty
			    Wgl.wglSwapLayerBuffers(DC, Wgl.WGL_SWAP_MAIN_PLANE);

			    // The repaint loop keeps itself going only while unpaused. Once paused it stops
			    // until something invalidates again, such as ClipCursorToPanel.
			    if (!Globals.GameInstance.Pause)
			        Invalidate(true);

			    // Yields the rest of the time slice, which matters while the thread runs at raised
			    // priority.
			    Thread.Sleep(0);
			} else
				base.OnPaint (e);
        }


        // When the size changes, we need to update the OpenGL viewport and
        // force a repaint, or we'll look like the terminator screen when the
        // terminator wakes up. :-)
        protected override void OnResize(EventArgs e)
		{
			if (RC != IntPtr.Zero)
			{
				// The viewport and the shared size globals must follow the panel size.
				Gl.glViewport(0, 0, Width, Height);
				Globals.OGLPanelWidth = Width;
				Globals.OGLPanelHeight = Height;
				Invalidate(true);
			}
			base.OnResize(e);
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (RC != IntPtr.Zero)
            {
                // Uses the current screen pointer position mapped into panel coordinates instead
                // of the event's location.
                Globals.GameInstance.OnMouseMove(PointToClient(Cursor.Position).X, PointToClient(Cursor.Position).Y);
            }
            base.OnMouseMove(e);
        }

        public void ClipCursorToPanel()
        {
            Cursor.Clip = new Rectangle(PointToScreen(Point.Empty), Size);
            Cursor.Hide();
            CursorCaptured = true;
            // Unpausing here restarts frame updates. That is why enableOpenGL calls this only
            // after GameInit.
            Globals.GameInstance.Pause = false;
            double skippedTime = Globals.Timer.GetElapsedSeconds;
            Invalidate(true);
        }

        public void FreeCursorFromPanel()
        {
            // Widening the clip to the whole screen holding the panel releases the pointer.
            // Setting Pause stops the repaint loop in OnPaint.
            Cursor.Clip = Screen.GetBounds(this);
            Cursor.Show();
            CursorCaptured = false;
            Globals.GameInstance.Pause = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if(RC != IntPtr.Zero)
            {
                // A click re-captures the pointer only during a played campaign and only when it
                // is not already held. The click is still passed to the game afterwards.
                if(OpenGLEnabled && !CursorCaptured && !Globals.GameInstance.DemoMode)
                    ClipCursorToPanel();

                Globals.GameInstance.OnMousePress(e.Button);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if(RC != IntPtr.Zero)
            {
                Globals.GameInstance.OnMouseRelease(e.Button);
            }
            base.OnMouseUp(e);
        }
   }
}
