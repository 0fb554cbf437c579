/*
 * Lets the user edit one cashier's Settings record through editors bound to settingsBindingSource.
 * The record is loaded for the cashier id when the form opens. Save checks the required text
 * fields, writes the record back, reloads the session settings and closes the form with OK. The
 * Get button checks only the API address and token, then asks CashNumber for a value. Exceptions
 * from either action are passed to the logger and leave the form open.
 */
using ZalneVo.Ofd.Operations;
using System;
using System.Windows.Forms;

namespace ZalneVo.Ofd.Views
{
    public partial class SettingsView : DevExpress.XtraEditors.XtraForm
    {
        private readonly Int32 _cashierId;
        private readonly Services.ILogger _logger;

        public SettingsView(Int32 cashierId)
        {
            InitializeComponent();

            _cashierId = cashierId;

            _logger = new Services.MessageBoxLogger();
        }

        private void SettingsView_Load(Object sender, EventArgs e)
        {
            // The designer binds only the Settings type, so assigning the loaded object here gives
            // every editor its actual values.
            settingsBindingSource.DataSource = Services.SettingsService.GetFromDb(_cashierId);
        }

        private void button_Save_Click(Object sender, EventArgs e)
        {
            // EndEdit commits the value still in the focused editor, so the checks below read what
            // the user typed.
            settingsBindingSource.EndEdit();
            if (!dataLayoutControl1.Validate()) return;

            dxErrorProvider1.ClearErrors();

            try
            {
                var settings = (settingsBindingSource.DataSource as Settings);

                // Checks run in a fixed order and stop at the first blank field, so at most one
                // editor is marked per click; whitespace-only text counts as blank.
                if (String.IsNullOrWhiteSpace(settings.API_URL))
                {
                    dxErrorProvider1.SetError(API_URLTextEdit, "!");
                    return;
                }

                if (String.IsNullOrWhiteSpace(settings.Token))
                {
                    dxErrorProvider1.SetError(TokenTextEdit, "!");
                    return;
                }

                if (String.IsNullOrWhiteSpace(settings.CompanyName))
                {
                    dxErrorProvider1.SetError(CompanyNameTextEdit, "!");
                    return;
                }

                if (String.IsNullOrWhiteSpace(settings.CompanyAddress))
                {
                    dxErrorProvider1.SetError(CompanyAddressTextEdit, "!");
                    return;
                }

                if (String.IsNullOrWhiteSpace(settings.CompanyINN))
                {
                    dxErrorProvider1.SetError(CompanyINNTextEdit, "!");
                    return;
                }
 
                Services.SettingsService.SaveToDb(_cashierId, settings);

                // This runs only if SaveToDb returns; an exception skips it and the close.
                Session.ReloadSettings();

                DialogResult = DialogResult.OK;

                Close();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        private void button_Cancel_Click(Object sender, EventArgs e)
        {
            Close();
        }

        private void button_GetCashNumber_Click(Object sender, EventArgs e)
        {
            try
            {
                dxErrorProvider1.ClearErrors();

                // Pushes values still in the active editor into the Settings object, as Save does.
                settingsBindingSource.EndEdit();
                if (!dataLayoutControl1.Validate()) return;

                var settings = (settingsBindingSource.DataSource as Settings);

                if (String.IsNullOrWhiteSpace(settings.API_URL))
                {
                    dxErrorProvider1.SetError(API_URLTextEdit, "!");
                    return;
                }

                if (String.IsNullOrWhiteSpace(settings.Token))
                {
                    dxErrorProvider1.SetError(TokenTextEdit, "!");
                    return;
                }

                var getCashNumberOperation = new CashNumber(settings, _logger);

                // CashNumberTextEdit is read-only, so this button is the only way this form fills
                // it.
                CashNumberTextEdit.Text = getCashNumberOperation.Get();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }
    }
}
