/*
 * Shows each logged item in a modal message box with a fixed caption, blocking the caller until
 * dismissed. Only warnings get the warning icon.
 */
using ZalneVo.Ofd.Services;
using System;
using System.Windows.Forms;

namespace ZalneVo.Ofd.Services
{
    public class MessageBoxLogger : ILogger
    {
        public void LogException(Exception e) => MessageBox.Show(e.Message, "Виртуальная касса");
        public void LogMessage(string message) => MessageBox.Show(message, "Виртуальная касса");
        public void LogWarning(string warning) => MessageBox.Show(warning, "Виртуальная касса", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
}
