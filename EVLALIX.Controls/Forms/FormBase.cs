/*
 * Base dialog form that, once loaded, gives itself a fixed dialog border with no icon, no taskbar
 * entry and no minimize or maximize boxes. It also centres itself on its parent and turns on
 * double-buffered painting. Subclasses change this look by overriding SetDefaultValues.
 */
namespace EVLALIX.Controls.Forms
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;

    public class FormBase : XtraForm
    {
        /// <summary>
        /// Static and shared by every form; each construction sets it to whether the process name
        /// contains "devenv".
        /// </summary>
        private static bool isDesignModeCustom;

        protected bool IsDesignModeCustom
        {
            [DebuggerStepThrough]
            get
            {
                return isDesignModeCustom;
            }
        }

        public FormBase()
        {
            isDesignModeCustom = !(Process.GetCurrentProcess().ProcessName.IndexOf("devenv") == -1);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs after base.OnLoad raises Load, so these values replace any set in the designer
            // or in Load handlers.
            this.SetDefaultValues();
        }

        protected virtual void SetDefaultValues()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // UpdateStyles applies the new paint styles to the window that already exists.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormBase
            // 
            this.ClientSize = new Size(681, 262);
            this.Name = "FormBase";
            this.ResumeLayout(false);
        }
    }
}
