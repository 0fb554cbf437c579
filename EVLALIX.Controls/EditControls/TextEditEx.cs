/*
 * Text editor that tidies its text when focus leaves it. If the value changed and is not empty, it
 * first checks the trimmed length against MinLength and stops on failure, leaving an error mark
 * from its own DXErrorProvider. Otherwise it transliterates by InputType, applies
 * first-letter-upper casing, and removes digits unless AllowInputDigit is set. The Default, Lower
 * and Upper casings are mapped onto Properties.CharacterCasing once, in OnLoaded.
 */
namespace EVLALIX.Controls.EditControls
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using EVLALIX.Controls.Enums;
    using EVLALIX.Library.Helpers;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.DXErrorProvider;

    public class TextEditEx : TextEdit
    {
        /// <summary>
        /// Static, so every instance sees the value set by the most recently constructed editor:
        /// true when the process name contains "devenv".
        /// </summary>
        private static bool isDesignModeCustom;

        /// <summary>
        /// With the default of Cyrillic, leaving the editor runs the Latin-to-Cyrillic conversion
        /// unless this is changed.
        /// </summary>
        private TextInputType inputType = TextInputType.Cyrillic;

        /// <summary>
        /// One provider per editor. HasError reads it, and CheckTextLength clears and sets it even
        /// when checking another control.
        /// </summary>
        private DXErrorProvider errorProvider = new DXErrorProvider();

        protected bool IsDesignModeCustom
        {
            [DebuggerStepThrough]
            get
            {
                return isDesignModeCustom;
            }
        }

        public TextInputType InputType
        {
            get { return this.inputType; }
            set { this.inputType = value; }
        }

        /// <summary>
        /// Only Default, Lower and Upper are mapped in OnLoaded; FirstUpperOthersLower is applied
        /// on leaving instead.
        /// </summary>
        public Enums.CharacterCasing CharacterCasing { get; set; }

        public int MinLength { get; set; }

        public bool HasError
        {
            get { return this.errorProvider.HasErrors; }
        }

        public bool AllowInputDigit { get; set; }

        public TextEditEx()
        {
            isDesignModeCustom = !(Process.GetCurrentProcess().ProcessName.IndexOf("devenv") == -1);
            this.Leave += this.TextEditEx_Leave;

            this.MinLength = 1;
            this.Properties.MaxLength = 30;
        }

        /// <summary>
        /// Returns true when the check fails and false when it passes, and clears earlier errors
        /// first. Length is taken after trimming, so with minLength 3 the text "  ab " counts as 2
        /// and gets the minimum-length error; maxLength is checked only when given.
        /// </summary>
        public bool CheckTextLength(BaseEdit control, int minLength, int? maxLength = null)
        {
            errorProvider.ClearErrors();

            if (control != null)
            {
                string text = control.Text.Trim();

                if (text.Length < minLength)
                {
                    errorProvider.SetError(control, string.Format("Минимальная длина текста должна состоять не менее {0} символов!", minLength));
                    return true;
                }

                if (maxLength != null && text.Length > maxLength.Value)
                {
                    errorProvider.SetError(control,
                        string.Format("Максимальная длина текста должна состоять не более {0} символов!", maxLength));
                    return true;
                }

                return false;
            }

            // A null control fails the check without setting any error.
            return true;
        }

        protected override void OnLoaded()
        {
            // A casing value with no case here leaves Properties.CharacterCasing unchanged.
            switch (this.CharacterCasing)
            {
                case Enums.CharacterCasing.Default:
                    this.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
                    break;
                case Enums.CharacterCasing.Lower:
                    this.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
                    break;
                case Enums.CharacterCasing.Upper:
                    this.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
                    break;
            }

            base.OnLoaded();
        }

        private void TextEditEx_Leave(object sender, EventArgs e)
        {
            // Skips when the edit value is the same object as the old one or the text is empty, so
            // an untouched or cleared field is neither checked nor rewritten.
            if (this.OldEditValue == this.EditValue || string.IsNullOrEmpty(this.Text))
            {
                return;
            }

            // A length failure ends here and leaves the text as typed, with the error mark shown.
            if (this.CheckTextLength(this, this.MinLength))
            {
                return;
            }

            // The lowercased text is the result only for an input type other than Latin or
            // Cyrillic; those two convert the original Text, not the lowercased copy.
            string result = this.Text.ToLower();
            switch (this.inputType)
            {
                case TextInputType.Latin:
                    result = global::EVLALIX.Library.Helpers.Convert.CyrillicToLatin(this.Text);
                    break;
                case TextInputType.Cyrillic:
                    result = global::EVLALIX.Library.Helpers.Convert.LatinToCyrillic(this.Text, true);
                    break;
            }

            if (this.CharacterCasing == Enums.CharacterCasing.FirstUpperOthersLower)
            {
                this.Text = global::EVLALIX.Library.Helpers.Convert.FirstUpperOthersLower(result);
            }
            else
            {
                this.Text = result;
            }

            if (!this.AllowInputDigit)
            {
                // Removes each digit from 0 to 9 in turn, so "ab12c3" becomes "abc"; each pass
                // assigns Text again.
                for (int i = 0; i < 10; i++)
                {
                    this.Text = this.Text.Replace(i.ToString(), string.Empty);
                }
            }
        }
    }
}
