/*
 * Extends the data layout control with a white-and-gray look and hover/focus behaviour, all set in
 * the constructor, and records in a static flag whether the current process name contains
 * "devenv". After every binding context change, once the base handling has run, the gray text of
 * the root group and item captions is set again. This keeps those two colours in place once the
 * control is bound.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraDataLayout;
using DevExpress.XtraLayout;
using System.Drawing;

namespace EVLALIX.Controls.Containers
{
    public class DataLayoutControlEx : DevExpress.XtraDataLayout.DataLayoutControl
    {
        /// <summary>
        /// Static, so all instances share one value; each constructor run overwrites it with the
        /// same process-name check.
        /// </summary>
        private static bool isDesignModeCustom;
        protected bool IsDesignModeCustom { [DebuggerStepThrough] get { return isDesignModeCustom; } }

        public DataLayoutControlEx()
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
            // The Use* option flags make each appearance apply the colour assigned beside it
            // instead of its default.
            this.Appearance.DisabledLayoutItem.Options.UseBackColor = true;
            this.Appearance.DisabledLayoutItem.BackColor = Color.White;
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

        /// <summary>
        /// Reapplies only the two gray fore colours and their Use flags; the white back colours
        /// from the constructor are not touched here.
        /// </summary>
        private void SetDefaultValues()
        {
            this.Root.AppearanceGroup.ForeColor = Color.Gray;
            this.Root.AppearanceGroup.Options.UseForeColor = true;
            this.Root.AppearanceItemCaption.ForeColor = Color.Gray;
            this.Root.AppearanceItemCaption.Options.UseForeColor = true;
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // Base runs first, so the gray values written next are the last ones set for this
            // event.
            base.OnBindingContextChanged(e);
            SetDefaultValues();
        }
    }
}
