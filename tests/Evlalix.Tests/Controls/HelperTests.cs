/*
 * Tests MessageHelper, ErrorHelper and ProgressControl, whose dialogs are modal and whose overlay
 * is timed. CloseWhenShown hooks Application.Idle before the blocking call. Once the dialog's
 * message loop idles, the hook finds the first visible form of the requested type, unhooks itself,
 * hands the form to a reader and closes it, which unblocks the test. Pump runs the message loop
 * for a set time so timers and deferred work in the progress overlay get to fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVLALIX.Controls.DetailViews;
using EVLALIX.Controls.Helpers;
using EVLALIX.Controls.ListViews;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using Xunit;

namespace Evlalix.Tests.Controls
{
    [Collection("WinForms")]
    public class HelperTests
    {
        /// <summary>Closes the next form of type T that opens, reading it first.</summary>
        static void CloseWhenShown<T>(Action<T> read) where T : Form
        {
            // Declared as null first so the lambda can name itself and remove itself from
            // Application.Idle.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // With T = Form, this matches any visible open form, so callers using that type
                // must have no other form visible.
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Unhooks before reading and closing, so a later idle pass cannot read or close a
                // second form.
                Application.Idle -= idle;
                read(form);
                form.Close();
            };
            Application.Idle += idle;
        }

        internal static void Pump(int ms)
        {
            // The deadline uses wall-clock time, and each round pumps messages and then sleeps 20
            // ms, so Pump(1300) runs at most about 65 rounds.
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
        }

        [Fact]
        public void MessageHelperShowsTheTextsOfMessagesAndActionResults()
        {
            // No closer is registered before this call, so a default result with false must return
            // true without opening a modal dialog, or the test would block.
            Assert.True(MessageHelper.ShowResult(new ActionResult(), false));
            string caption = null, text = null;
            CloseWhenShown<Form>(f =>
            {
                caption = f.Text;
                // The message text sits in a private field of the dialog, so the test reads all
                // non-public string fields by reflection and takes the first one containing the
                // message.
                text = f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Select(x => x.GetValue(f)).OfType<string>().FirstOrDefault(v => v.Contains("нет прав"));
            });
            Assert.False(MessageHelper.ShowResult(new ActionResult(ActionResults.AccessDenied, "нет прав")));
            // The dialog caption is the description of the result code.
            Assert.Equal(ActionResults.AccessDenied.ToDescription(), caption);
            Assert.Equal("нет прав", text);
            CloseWhenShown<Form>(f => caption = f.Text);
            MessageHelper.ShowWarningMessageBox(Messages.Saved);
            Assert.Equal("Предупреждения", caption);
        }

        [Fact]
        public void ErrorHelperSavesTheScreenshotAndTheErrorText()
        {
            string path = null;
            // Reads the folder where the error view saved its files before the view is closed.
            CloseWhenShown<ErrorDetailView>(f => path = f.ErrorPath);
            ErrorHelper.Error(new InvalidOperationException("сбой"), "Касса", "admin");
            try
            {
                Assert.True(File.Exists(Path.Combine(path, ErrorHelper.ScreenshotFile)));
                // The error text is read in the system default encoding so the Cyrillic message
                // can be matched.
                Assert.Contains("сбой", File.ReadAllText(Path.Combine(path, ErrorHelper.ErrorFile), System.Text.Encoding.Default));
            }
            finally { Directory.Delete(path, true); }
        }

        [Fact]
        public void ProgressControlShowsAndHides()
        {
            var screen = new RowListView();
            var paging = screen.PagingControl;
            var errors = new List<Exception>();
            // Exceptions raised on the UI thread during pumping are collected here and checked at
            // the end instead of being left unhandled.
            System.Threading.ThreadExceptionEventHandler caught = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += caught;
            using (ListViewTests.Show(screen))
            {
                ProgressControl.ShowProgress(screen);
                Assert.False(paging.Enabled);
                // Showing progress disables the paging control and the bar dock at once, before
                // any overlay appears.
                Assert.False(screen.Controls.OfType<DevExpress.XtraBars.BarDockControl>().Single().Enabled);
                Pump(1300); // a load longer than a second shows the overlay over the screen
                Assert.True(screen.Controls.OfType<ProgressControl>().Single().Visible);
                ProgressControl.HideProgress(screen);
                Pump(1300);
                // After HideProgress and another pump the overlay is removed entirely, not just
                // hidden, and paging is enabled again.
                Assert.Empty(screen.Controls.OfType<ProgressControl>());
                Assert.True(paging.Enabled);
            }
            // The handler is removed before the final assertion so it does not linger for other
            // tests.
            Application.ThreadException -= caught;
            Assert.Empty(errors);
        }
    }
}
