using System.Drawing;
using System.Windows.Forms;

namespace EVLALIX.Controls.DetailViews
{
    /// <summary>
    /// Окно отчета об ошибке: текст ошибки, система, пользователь и папка, где сохранены снимок
    /// экрана и текст ошибки.
    /// </summary>
    public class ErrorDetailView : EVLALIX.Controls.Forms.FormBase
    {
        public ErrorDetailView(string path, string message, string systemName, string user)
        {
            this.ErrorPath = path;
            this.Text = "Ошибка";
            this.ClientSize = new Size(480, 260);
            TextBox messageBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = message };
            Label info = new Label
            {
                Dock = DockStyle.Top,
                Height = 60,
                Text = string.Format("Система: {0}\nПользователь: {1}\nОтчет сохранен в папке: {2}", systemName, user, path)
            };
            Button close = new Button { Dock = DockStyle.Bottom, Text = "Закрыть", DialogResult = DialogResult.OK };
            this.Controls.Add(messageBox);
            this.Controls.Add(info);
            this.Controls.Add(close);
            this.AcceptButton = close;
        }

        /// <summary>
        /// Папка отчета (снимок экрана и текст ошибки).
        /// </summary>
        public string ErrorPath { get; private set; }
    }
}
