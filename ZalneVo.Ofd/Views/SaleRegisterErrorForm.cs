/*
 * Builds in code a fixed 450x200 dialog with no icon, centred on the screen. A read-only multiline
 * box shows the module's message under a caption, and an OK button closes the form with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ZalneVo.Ofd.Views
{
    /// <summary>
    /// Tells the user that the fiscal module did not register a sale, with its message.
    /// </summary>
    public class SaleRegisterErrorForm : DevExpress.XtraEditors.XtraForm
    {
        public SaleRegisterErrorForm(string message)
        {
            var text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, Text = message };
            var button_OK = new DevExpress.XtraEditors.SimpleButton { Dock = DockStyle.Bottom, Height = 40, Text = "OK", DialogResult = DialogResult.OK };
            var label = new DevExpress.XtraEditors.LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 30, Text = "Продажа не зарегистрирована в виртуальной кассе:" };

            // The fill control is added first. WinForms docks the last-added control first, so the
            // button and the label take their edges and the text box fills the space between them.
            Controls.Add(text);
            Controls.Add(label);
            Controls.Add(button_OK);
            // Enter also presses OK.
            AcceptButton = button_OK;
            ClientSize = new System.Drawing.Size(450, 200);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Виртуальная касса | Ошибка";
        }
    }
}
