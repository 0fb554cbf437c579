/*
 * Drives the fiscal client end to end against a test fiscal server, run as a separate process once
 * for the whole test class. Each test builds a fresh cafe database and points till 1 at that
 * server under a token of its own. It then opens and closes Z reports, sends sales and shows the
 * settings, sale and error forms. The forms run modally, so WhenShown acts on them from
 * Application.Idle and reads their private controls by reflection. Printed output is checked as
 * the text of PDF files that appear under printers/ in the current folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.Library;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Library.Enums;
using Evlalix.Cafe.Library.Models;
using EVLALIX.Core.Library.Security;
using Evlalix.Tests.Cafe;
using Xunit;
using Session = ZalneVo.Ofd.Session;
using Settings = ZalneVo.Ofd.Settings;
using ZalneVo.Ofd.Data;
using ZalneVo.Ofd.Services;
using ZalneVo.Ofd.Views;

namespace Evlalix.Tests.Ofd
{
    /// <summary>The fiscal module's stand-in (stubs/OfdServer) as a real process on a free localhost port.</summary>
    public sealed class OfdServerProcess : IDisposable
    {
        public readonly string Url;
        private readonly Process _process;

        public OfdServerProcess()
        {
            // Binding port 0 lets the system choose a free loopback port. The listener is stopped
            // again only to release that port for the server, which receives the URL on its
            // command line.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            // The trailing separator is trimmed so that Parent walks up from the net48 folder
            // itself. bin.Parent.Name is then the build configuration, which is reused to find the
            // server built the same way.
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')); // tests/Evlalix.Tests/bin/<Configuration>/net48
            // Five parents up from the net48 folder reaches the folder that holds both tests and
            // stubs.
            var exe = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "OfdServer", "bin", bin.Parent.Name, "net48", "OfdServer.exe");
            // Standard output is redirected so the constructor can read the server's first line.
            _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Url) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server announces the same URL, so no test starts before the server
            // listens.
            Assert.Equal("listening " + Url, _process.StandardOutput.ReadLine());
        }

        /// <summary>
        /// As a class fixture, this runs once after all tests of the class have finished.
        /// </summary>
        public void Dispose()
        {
            _process.Kill();
            _process.Dispose();
        }
    }

    /// <summary>
    /// The Database collection keeps these tests from running alongside other database tests. The
    /// class fixture shares one server process across all tests here.
    /// </summary>
    [Collection("Database")]
    public class OfdTests : IClassFixture<OfdServerProcess>
    {
        private readonly string _url;

        public OfdTests(OfdServerProcess server) { _url = server.Url; }

        /// <summary>A new cafe database with the OFD table, as the program's start creates it.</summary>
        private static string NewDb([CallerMemberName] string name = null)
        {
            // CallerMemberName passes the test's name, so each test gets its own database. The
            // returned value is later used as the session for OrderManager.
            var session = CafeDb.New(name);
            // The fiscal context's initializer runs on AppSettings.ConnectionString, so the OFD
            // table exists before any sale is stored.
            using (var db = new DatabaseContext(AppSettings.ConnectionString))
                new DatabaseContext.MyInitializer().InitializeDatabase(db);
            return session;
        }

        /// <summary>Till 1 registers through the stand-in under a token of its own (a till of its own there).</summary>
        private void UseTill(string serviceClassCode = null, [CallerMemberName] string token = null)
        {
            // The token defaults to the calling test's name, so each test registers a separate
            // till on the server and starts with its own shift state. ReloadSettings makes Session
            // use the row just saved.
            SettingsService.SaveToDb(1, new Settings { Use = true, API_URL = _url, Token = token, ServiceClassCode = serviceClassCode, ServicePackageCode = "1" });
            Session.ReloadSettings();
        }

        /// <summary>1.5 portions at 101 (10 pieces in a unit) on a table with 10% service, paid 100 in cash and 66.65 by card in a new shift of till 1.</summary>
        private static int PaidOrder(string session)
        {
            // 1.5 portions at 101 is 151.50, and 10% service adds 15.15, for a total of 166.65.
            // That total matches 100 in cash plus 66.65 by card.
            var food = new DbFood(Guid.NewGuid()) { Name = "Плов", Type = FoodType.Product, Price = 101, PiecesInUnit = 10, ShopId = 1, IdentityCode = "10202001001000000", PackageCode = 1, VAT = 12 };
            var table = new DbTable(Guid.NewGuid()) { Name = "Стол 1", HallId = 1, ServicePercentage = 0.1m };
            using (var db = new CafeContext())
            {
                food.Category = db.FoodCategories.Add(new DbFoodCategory { Name = "Горячее" });
                // The table's default waiter is the first user in the database, so the seeded
                // database must hold at least one user.
                table.DefaultWaiterId = db.Set<DbUser>().First().Id;
                db.Foods.Add(food);
                db.Tables.Add(table);
                db.SaveChanges();
            }
            new SessionManager().New(1, "admin");
            var orders = new OrderManager(session);
            var created = orders.Create(table.Id);
            Ok(created);
            var order = created.Model;
            Ok(orders.AddItems(order.Id, new List<OrderItem> { new OrderItem { FoodId = food.Id, FoodPiecesInUnit = 10, Quantity = 1.5m, State = OrderItemState.SendedToCook } }));
            // ToPay runs before the amounts are set. Pay then records 100 in cash and 66.65 by
            // card against the 166.65 total.
            Ok(orders.ToPay(order));
            order.Cash = 100;
            order.Cashless = 66.65m;
            Ok(orders.Pay(order));
            return order.Id;
        }

        /// <summary>
        /// The assert message carries the result code and its description, so a failing step shows
        /// its cause.
        /// </summary>
        private static void Ok(EVLALIX.Library.SystemModels.ActionResult result) => Assert.True(result == EVLALIX.Library.Enums.ActionResults.Success, result.Result + " " + result.Description);

        /// <summary>
        /// GetField returns null when no field has that name, so a renamed control field makes this
        /// throw a NullReferenceException.
        /// </summary>
        private static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Recursively joins a control's text with the text of all its descendants, one per line,
        /// so assertions can search a whole form.
        /// </summary>
        private static string AllText(Control c) => c.Text + "\n" + string.Join("\n", c.Controls.Cast<Control>().Select(AllText));

        /// <summary>
        /// Returns an empty array until printers/ exists, so a snapshot can be taken before the
        /// first print.
        /// </summary>
        private static string[] Pdfs() => Directory.Exists("printers") ? Directory.GetFiles("printers", "default-*.pdf") : new string[0];

        /// <summary>The PDFs printed since <paramref name="before"/>, as text.</summary>
        private static string[] PrintedSince(string[] before) => Pdfs().Except(before).Select(File.ReadAllText).ToArray();

        /// <summary>Runs <paramref name="act"/> on each form of type T once it shows, then closes it (any other dialog, such as
        /// a message box, is closed as a failure); the returned check stops watching and rethrows what failed.</summary>
        private static Action WhenShown<T>(Action<T> act) where T : Form
        {
            // Only the first failure is kept; later ones are dropped by ??.
            Exception failure = null;
            // Handled forms are remembered so a form that is still visible on the next idle pass
            // is not acted on twice.
            var done = new HashSet<Form>();
            EventHandler idle = (s, e) =>
            {
                // Any other visible form is recorded as a failure and closed, so it cannot block
                // the modal loop.
                var other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !(f is T));
                if (other != null)
                {
                    failure = failure ?? new Exception("unexpected dialog: " + AllText(other));
                    other.Close();
                }
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !done.Contains(f));
                if (form == null) return;
                done.Add(form);
                // Errors thrown by act are stored rather than thrown inside the message loop, and
                // the returned check rethrows them on the test's own stack.
                try { act(form); } catch (Exception x) { failure = failure ?? x; }
                // Closing the form ends ShowDialog and hands control back to the test. This step
                // is skipped when act has already closed the form, for example by saving.
                if (form.Visible) form.Close();
            };
            Application.Idle += idle;
            return () =>
            {
                // The handler must be detached here, or it would keep firing during the next
                // dialog a test opens.
                Application.Idle -= idle;
                if (failure != null) throw new Exception("in " + typeof(T).Name, failure);
            };
        }

        [Fact]
        public void SettingsView_ShowsDefaults_RefusesEmptyAddressOrToken_FetchesCashNumber_SavesAndShowsStored()
        {
            // UseTill is not called, so the view starts from default settings.
            NewDb();
            var seen = new List<string>();
            var check = WhenShown<SettingsView>(f =>
            {
                TextEdit url = Get<TextEdit>(f, "API_URLTextEdit"), token = Get<TextEdit>(f, "TokenTextEdit");
                var errors = Get<DXErrorProvider>(f, "dxErrorProvider1");
                var save = Get<SimpleButton>(f, "button_Save");
                // The first value recorded is the address shown before any input, compared with a
                // new Settings' default address.
                seen.Add(url.Text);
                url.EditValue = "";
                // Saving with an empty address should mark only the address field, which gives
                // "!|".
                save.PerformClick();
                seen.Add(errors.GetError(url) + "|" + errors.GetError(token));
                url.EditValue = _url;
                // A token of a single space counts as empty: once the address is restored, only
                // the token field is marked, which gives "|!".
                token.EditValue = " ";
                save.PerformClick();
                seen.Add(errors.GetError(url) + "|" + errors.GetError(token));
                token.EditValue = "till-settings";
                token.DoValidate(); // leaving the field writes it to the settings
                // The cash number is fetched from the server using the token committed just above,
                // and it is expected to start with "VC".
                Get<SimpleButton>(f, "button_GetCashNumber").PerformClick();
                seen.Add(Get<TextEdit>(f, "CashNumberTextEdit").Text);
                Get<CheckEdit>(f, "UseCheckEdit").EditValue = true;
                save.PerformClick();
                // Saving with Use switched on should give DialogResult OK and close the form.
                seen.Add(f.DialogResult + (f.Visible ? " open" : " closed"));
            });
            new SettingsView(1).ShowDialog();
            check();

            Assert.Equal(new[] { new Settings().API_URL, "!|", "|!" }, seen.Take(3));
            Assert.StartsWith("VC", seen[3]);
            Assert.Equal("OK closed", seen[4]);
            var stored = SettingsService.GetFromDb(1);
            Assert.True(stored.Use);
            // The stored row holds the address, the token and the cash number that was fetched.
            Assert.Equal(new[] { _url, "till-settings", seen[3] }, new[] { stored.API_URL, stored.Token, stored.CashNumber });

            string shown = null;
            // Opening the view a second time must show the stored cash number.
            check = WhenShown<SettingsView>(f => shown = Get<TextEdit>(f, "CashNumberTextEdit").Text);
            new SettingsView(1).ShowDialog();
            check();
            Assert.Equal(seen[3], shown);
        }

        [Fact]
        public void OpenZ_TwiceIsAccepted_CloseZ_PrintsTheZReport_AndFailsWithNoShiftOpen()
        {
            NewDb();
            UseTill();
            Session.OpenZ();
            // Opening a Z report a second time on the same token must not throw.
            Session.OpenZ();
            var before = Pdfs();
            Session.CloseZ();
            // Closing prints exactly one PDF, the first Z report.
            Assert.Contains("Z REPORT No 1", PrintedSince(before).Single());
            // With no Z report open, closing again fails with the server's error code in the
            // message.
            Assert.Contains("ERROR_ZREPORT_IS_NOT_OPEN", Assert.Throws<Exception>(() => Session.CloseZ()).Message);
        }

        [Fact]
        public void SendSale_RegistersAPaidOrderOnce_WithTheServiceLine_PrintsIt_GetLastSaleReprints_SaleViewShowsIt()
        {
            var session = NewDb();
            // With a service class code set, the 10% service is sent as its own line on the
            // receipt.
            UseTill("10299001001000000");
            Session.OpenZ();
            int id = PaidOrder(session);
            var before = Pdfs();
            Session.SendSale(id);
            // Sending the same order again prints nothing more and stores no second document, so
            // both Single calls must see exactly one.
            Session.SendSale(id);
            var receipt = PrintedSince(before).Single();
            Assert.Contains("Za obsluzhivanie", receipt);
            Assert.Contains("Total: 166.65", receipt);
            // 1.5 × 101 = 151.50 for the food line, and 166.65 − 151.50 leaves 15.15 for the
            // service line.
            Assert.Contains("1.5 x 151.50", receipt);
            Assert.Contains("Card: 66.65", receipt);
            OFD doc;
            using (var db = new DatabaseContext(AppSettings.ConnectionString))
            {
                doc = db.OFD.Single();
                // The stored document refers to the order id with type "sale", and the order is
                // flagged as registered.
                Assert.Equal(new object[] { id, "sale", true }, new object[] { doc.DocID, doc.DocType, db.Orders.Find(id).OfdRegistered });
            }

            before = Pdfs();
            // GetLastSale reprints the sale, and the reprint carries the fiscal sign of the stored
            // document.
            Session.GetLastSale();
            Assert.Contains("Fiscal sign: " + doc.FiscalSign, PrintedSince(before).Single());

            var shown = new List<string>();
            var check = WhenShown<SaleView>(f => shown.Add(AllText(f)));
            // The sale view built from the stored document shows the fiscal sign and the service
            // line.
            Session.OpenSaleView(id);
            check();
            Assert.Contains(doc.FiscalSign, shown.Single());
            Assert.Contains("Za obsluzhivanie", shown.Single());
        }

        [Fact]
        public void SendSale_RejectedByTheModule_ShowsTheErrorForm_LeavesTheOrderUnregistered()
        {
            var session = NewDb();
            UseTill();
            int id = PaidOrder(session); // no Z report is open, so the module refuses the sale
            string message = null;
            // The error form's text must contain the server's error code.
            var check = WhenShown<SaleRegisterErrorForm>(f => message = AllText(f));
            Session.SendSale(id);
            check();
            Assert.Contains("ERROR_ZREPORT_IS_NOT_OPEN", message);
            using (var db = new DatabaseContext(AppSettings.ConnectionString))
            {
                // No document is stored, and the order stays unregistered.
                Assert.Empty(db.OFD);
                Assert.False(db.Orders.Find(id).OfdRegistered);
            }

            int views = 0;
            check = WhenShown<SaleView>(f => views++);
            Session.OpenSaleView(id); // nothing stored: one empty sale view
            check();
            // Exactly one sale view opens even though nothing was stored.
            Assert.Equal(1, views);
        }
    }
}
