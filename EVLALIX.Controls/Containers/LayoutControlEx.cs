/*
 * Configures the plain layout control with the same settings as the data-bound variant: no
 * customization menu, label clicks that focus their control, and hover and focus highlighting. It
 * also gives it white backgrounds, gray group and caption text, and a static flag for whether the
 * process name contains "devenv". Unlike that variant, the colours are set only once, in the
 * constructor, and are not reapplied later.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System.Drawing;

namespace EVLALIX.Controls.Containers
{
    public class LayoutControlEx : DevExpress.XtraLayout.LayoutControl
    {
        /// <summary>
        /// Shared by all instances and overwritten by each new one; IndexOf is case-sensitive here,
        /// so only a lowercase "devenv" in the process name makes it true.
        /// </summary>
        private static bool isDesignModeCustom;
        protected bool IsDesignModeCustom { [DebuggerStepThrough] get { return isDesignModeCustom; } }

        public LayoutControlEx()
            : base()
        {
            // Make sure that there is no settings icon (RAD Designer) on the 
            // layout, to change the layout.
            this.AllowCustomizationMenu = false;

            // Set behaviors.
            this.OptionsFocus.AllowFocusControlOnLabelClick = true;
            this.OptionsView.AllowHotTrack = true;
            this.OptionsView.HighlightDisabledItem = true;
            this.OptionsView.HighlightFocusedItem = true;

            // Essentials
            this.BackColor = Color.White;
            this.Appearance.Control.BackColor = Color.White;
            this.Appearance.ControlDropDown.BackColor = Color.White;
            this.Appearance.ControlReadOnly.BackColor = Color.White;
            this.Appearance.DisabledLayoutGroupCaption.BackColor = Color.White;
            this.Appearance.DisabledLayoutItem.Options.UseBackColor = true;
            this.Appearance.DisabledLayoutItem.BackColor = Color.White;
            // The Use flags are set alongside the colours so the root group and item captions draw
            // with these values rather than their defaults.
            this.Root.AppearanceGroup.Options.UseBackColor = true;
            this.Root.AppearanceGroup.Options.UseForeColor = true;
            this.Root.AppearanceGroup.BackColor = Color.White;
            this.Root.AppearanceGroup.ForeColor = Color.Gray;
            this.Root.AppearanceItemCaption.Options.UseBackColor = true;
            this.Root.AppearanceItemCaption.Options.UseForeColor = true;
            this.Root.AppearanceItemCaption.BackColor = Color.White;
            this.Root.AppearanceItemCaption.ForeColor = Color.Gray;

            // DesignMode
            isDesignModeCustom = Process.GetCurrentProcess().ProcessName.IndexOf("devenv") != -1;
        }
    }
}
