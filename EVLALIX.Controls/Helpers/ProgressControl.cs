/*
 * Shows a busy overlay over a screen control. ShowProgress adds a hidden instance as a child and
 * switches off the bar dock, the first TopBar's buttons and the control named PagingControl,
 * saving their old enabled states. A one-second timer, started when the instance is built, drives
 * the rest. Each tick raises a visible counter and, until HideProgress has flagged the instance,
 * fills the parent, shows the overlay and brings it to the front. On the first tick after the
 * flag, the instance removes itself, restores the saved states and disposes. Show and hide must
 * get the same parent, since both search only its direct children.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using DevExpress.XtraBars;
using EVLALIX.Controls.BarControls;
using EVLALIX.Controls.ListViews;
using System.Drawing.Drawing2D;

namespace EVLALIX.Controls.Helpers
{
    public class ProgressControl : UserControl
    {
        /// <summary>
        /// Set by ShowProgress and written back to the controls when the overlay is removed.
        /// </summary>
        private bool barOldEnable;
        /// <summary>
        /// Same role for the control named PagingControl. It stays false when no such control was
        /// found at show time.
        /// </summary>
        private bool pagingOldEnable;
        /// <summary>
        /// Set by HideProgress and read only in timer1_Tick.
        /// </summary>
        protected bool IsDeleted;
        Control control;
        /// <summary>
        /// Counts timer ticks, one per second.
        /// </summary>
        private int tickCount;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PictureEdit pictureEdit1;
        private Label eTickCount;
        private Timer timer1;
        private DevExpress.XtraEditors.PanelControl panelControl1;

        public ProgressControl(Control control)
        {
            this.control = control;
            // Builds the 66x66 panel and starts timer1, so the counting starts here, before the
            // overlay is added to a parent.
            InitializeComponent();
            
        }

        public static void ShowProgress(Control control)
        {
            if (control == null)
            {
                return;
            }
            try
            {
                // Only one overlay per screen; a repeat call returns before the saved enabled
                // states are overwritten.
                foreach (var cr in control.Controls)
                {
                    if (cr is ProgressControl)
                    {
                        return;
                    }
                }
                // Exceptions from here on are swallowed, so the caller is not told whether the
                // overlay was added.
                ProgressControl progress = new ProgressControl(control);
                // The bar dock is only found when it is the screen's last child control.
                if (control.Controls.Count > 0 && control.Controls[control.Controls.Count - 1] is BarDockControl)
                {
                    BarDockControl bar = control.Controls[control.Controls.Count - 1] as BarDockControl;
                    progress.barOldEnable = bar.Enabled;
                    bar.Enabled = false;
                    // Only the manager's first bar is checked for TopBar buttons.
                    if (bar.Manager.Bars[0] as TopBar != null)
                    {
                        (bar.Manager.Bars[0] as TopBar).SetButtonsEnabled(false);
                    }
                }
                if (control.Controls["PagingControl"] != null)
                {
                    // Looked up by the control's Name, not by its type.
                    Control page = control.Controls["PagingControl"] as PagingControl;
                    progress.pagingOldEnable = page.Enabled;
                    page.Enabled = false;
                }

                // Added hidden; the first timer tick, one second later, docks it, shows it and
                // brings it to the front.
                progress.Visible = false;
                control.Controls.Add(progress);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This only flags the overlay. Removal and re-enabling happen on its next timer tick, up
        /// to a second later.
        /// </summary>
        public static void HideProgress(Control control)
        {
            try
            {
                if (control == null)
                {
                    return;
                }

                // Every overlay among the direct children is flagged. A control with no overlay is
                // left as it is.
                foreach (Control cr in control.Controls)
                {
                    if (cr is ProgressControl)
                    {
                        (cr as ProgressControl).IsDeleted = true;
                    }
                }
            }
            catch { }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // These styles are set whenever the create parameters are read, which includes the
                // handle recreation queued by OnMove. The parameters themselves are returned
                // unchanged.
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Draws straight onto the window's handle instead of using e.Graphics.
                Graphics g = Graphics.FromHwnd(this.Handle);
                // Alpha is forced to 255. With the Transparent back colour this fill is opaque
                // white.
                Color c = Color.FromArgb(255, this.BackColor);
                using (Brush clip = new SolidBrush(c))
                    g.FillRectangle(clip, e.ClipRectangle);
                Brush b = new SolidBrush(Color.FromArgb(255, this.BackColor));
                // Fills each visible child's bounds as well, even the parts that lie outside the
                // clip rectangle.
                foreach (Control cc in this.Controls)
                {
                    if (cc.Visible)
                    {
                        g.FillRectangle(b, cc.Bounds);
                    }
                }
                b.Dispose();
                g.Dispose();
            }
            catch
            {
            }
        }       

        protected override void OnMove(EventArgs e)
        {
            // Recreated once the move is done: under Mono the handle is still in use while it moves.
            this.BeginInvoke(new MethodInvoker(this.RecreateHandle));
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            this.InvalidateEx();
        }
        /// <summary>
        /// Invalidates the parent's area under this control, together with the parent's children,
        /// so that what lies beneath is repainted. For example, at location (0,0) and size 466x300
        /// the rectangle (0,0,466,300) is invalidated.
        /// </summary>
        protected void InvalidateEx()
        {
            try
            {
                if (Parent == null)
                    return;
                Rectangle rc = new Rectangle(this.Location, this.Size);
                Parent.Invalidate(rc, true);
            }
            catch { }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // This shows whole seconds since the overlay was created. The first tick shows 1, as
            // the initial text does.
            eTickCount.Text = (++tickCount).ToString();
            if (IsDeleted)
            {

                // Removed first, so the last-child check below sees the same child that
                // ShowProgress checked.
                control.Controls.Remove(this);
                if (control.Controls.Count > 0 && control.Controls[control.Controls.Count - 1] is BarDockControl)
                {
                    BarDockControl bar = control.Controls[control.Controls.Count - 1] as BarDockControl;
                    bar.Enabled = barOldEnable;
                    // The buttons are turned back on rather than set to a saved value, since their
                    // earlier state was never stored.
                    if (bar.Manager.Bars[0] as TopBar != null)
                    {
                        (bar.Manager.Bars[0] as TopBar).SetButtonsEnabled(true);
                    }
                }
                if (control.Controls["PagingControl"] != null)
                {
                    Control page = control.Controls["PagingControl"] as PagingControl;
                    page.Enabled = pagingOldEnable;
                }
                // Disposing also disposes components, which stops timer1.
                base.Dispose();
            }
            else
            {
                // With Anchor None, the 66x66 panel stays centred. For example, at a width of 466
                // its left edge moves to 200.
                Dock = DockStyle.Fill;
                // Repeated on every tick, so within a second the overlay is again in front of any
                // sibling that was added or raised after it.
                Visible = true;
                this.BringToFront();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds timer1, so this stops the ticking.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a grey panel holding the loader image and the counter label. Its
        /// minimum and maximum sizes fix it at 66x66, so filling the parent never stretches it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.eTickCount = new Label();
            this.timer1 = new Timer(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.EditValue = EVLALIX.Controls.Properties.Resources.loader;
            this.pictureEdit1.Location = new Point(17, 6);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.Appearance.BackColor = Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Size = new Size(32, 32);
            this.pictureEdit1.TabIndex = 1;
            // 
            // eTickCount
            // 
            this.eTickCount.AutoSize = true;
            this.eTickCount.BackColor = Color.Transparent;
            this.eTickCount.Location = new Point(27, 45);
            this.eTickCount.Name = "eTickCount";
            this.eTickCount.Size = new Size(13, 13);
            this.eTickCount.TabIndex = 2;
            this.eTickCount.Text = "1";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = AnchorStyles.None;
            this.panelControl1.Appearance.BackColor = Color.FromArgb(224, 224, 224);
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.Controls.Add(this.pictureEdit1);
            this.panelControl1.Controls.Add(this.eTickCount);
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.MaximumSize = new Size(66, 66);
            this.panelControl1.MinimumSize = new Size(66, 66);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(66, 66);
            this.panelControl1.TabIndex = 3;
            // 
            // ProgressControl
            // 
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panelControl1);
            this.DoubleBuffered = true;
            this.Name = "ProgressControl";
            this.Size = new Size(66, 66);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
