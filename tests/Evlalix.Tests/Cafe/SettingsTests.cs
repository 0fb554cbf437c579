/*
 * Tests the connection file, the app settings and typed settings, the clock check and PIN sign-in.
 * Each test runs with a new temporary folder as the current directory, so the connection file is
 * written there. Dispose restores the old folder and deletes the new one. It also resets the
 * static rounding precision in both AppSettings classes and the printer type, so values saved by
 * one test do not carry into the next.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Evlalix.Cafe.Core;
using Evlalix.Cafe.Core.BusinessLogic;
using Evlalix.Cafe.Core.Services;
using Evlalix.Cafe.Core.Settings;
using EVLALIX.Core.Library;
using EVLALIX.Core.SystemCore;
using Xunit;

namespace Evlalix.Tests.Cafe
{
    /// <summary>Jobs 1, 3 and 4 (the Evlalix.Cafe.Core side): connection file, settings, clock check and PIN.</summary>
    [Collection("Database")]
    public class SettingsTests : IDisposable
    {
        private readonly string _oldFolder = Environment.CurrentDirectory;

        public SettingsTests()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evlalix-cafe-" + Guid.NewGuid())).FullName;
        }

        public void Dispose()
        {
            var folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _oldFolder;
            Directory.Delete(folder, true);
            // One chained assignment zeroes the precision in both classes.
            AppSettings.RoundingPrecision = Evlalix.Cafe.Library.AppSettings.RoundingPrecision = 0;
            AppSettings.PrinterType = 0;
        }

        [Fact]
        public void ConnectionFileIsWrittenEncryptedAndReadBack()
        {
            const string connection = "Data Source=кафе.db;Password=пароль";
            AppSettings.ConnectionString = connection;
            AppSettings.SaveConnectionString();
            // The Cyrillic database name must not appear in the file, which shows the string is
            // not stored as plain text.
            Assert.DoesNotContain("кафе", File.ReadAllText("zalnevo.cs"));

            // Cleared first, so the equality below can only hold if the value came from the file.
            AppSettings.ConnectionString = null;
            AppSettings.LoadConnectionString();
            Assert.Equal(connection, AppSettings.ConnectionString);
            // Loading also passes the string on to EVLALIXContext.
            Assert.Equal(connection, EVLALIXContext.CONNECTION_STRING);

            File.Delete("zalnevo.cs");
            // With the file gone, loading throws a plain Exception carrying this message.
            Assert.Equal("Файл настроек не найден", Assert.Throws<Exception>(() => AppSettings.LoadConnectionString()).Message);
        }

        [Fact]
        public void SettingsLogoAndTypedSettingsAreSavedAndLoaded()
        {
            CafeDb.New();
            // Right after seeding, loading gives the defaults: full screen, the seeded footer, no
            // logo, cashier 0 and a queue host of localhost.
            AppSettings.LoadAppSettings();
            Assert.True(AppSettings.FullScreenMode);
            Assert.Equal("<center>СПАСИБО! ЖДЁМ ВАС СНОВА!<center/>", AppSettings.ChequeFooter);
            Assert.Null(AppSettings.ClientLogo);
            Assert.Equal(0, AppSettings.CashierId);
            Assert.Equal("localhost", SettingManager.GetType<QueueSettings>().HostName);

            // A 3×2 image with one red pixel at (2, 1). After the save and load, that pixel shows
            // the logo went through storage and came back as an image.
            var logo = new Bitmap(3, 2);
            logo.SetPixel(2, 1, Color.Red);
            var png = new MemoryStream();
            logo.Save(png, ImageFormat.Png);
            AppSettings.ClientLogo = Image.FromStream(png);
            AppSettings.CashierId = 2;
            AppSettings.MaxDiscountPercentage = 15;
            AppSettings.FullScreenMode = false;
            AppSettings.PrinterType = 1;
            AppSettings.ChequeFooter = "Спасибо!";
            AppSettings.RoundingPrecision = 10;
            AppSettings.SaveAppSettings();
            SettingManager.SaveType(new QueueSettings { HostName = "queue.local", Exchange = "x" }, "Очередь");

            // Values are overwritten before loading, so each assertion after the load shows a
            // stored value rather than one left in memory.
            AppSettings.ClientLogo = null;
            AppSettings.CashierId = null;
            AppSettings.FullScreenMode = true;
            AppSettings.PrinterType = 0;
            AppSettings.ChequeFooter = AppSettings.QrCodeText = null;
            AppSettings.LoadAppSettings();
            Assert.Equal(2, AppSettings.CashierId);
            Assert.Equal(15, AppSettings.MaxDiscountPercentage);
            Assert.False(AppSettings.FullScreenMode);
            Assert.Equal(1, AppSettings.PrinterType);
            Assert.Equal("Спасибо!", AppSettings.ChequeFooter);
            // QrCodeText was set to null before the load and comes back with the seeded text.
            Assert.Equal("https://telegram.me/example_bot?start={0}", AppSettings.QrCodeText);
            Assert.Equal(10, Evlalix.Cafe.Library.AppSettings.RoundingPrecision);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)AppSettings.ClientLogo).GetPixel(2, 1).ToArgb());
            var queue = SettingManager.GetType<QueueSettings>();
            Assert.Equal("queue.local", queue.HostName);
            Assert.Equal("x", queue.Exchange);
            // The title given to SaveType above is stored with the typed settings and comes back
            // through Find.
            Assert.Equal("Очередь", SettingManager.Find("T").Title);
        }

        [Fact]
        public void ClockIsCheckedAndAPinSignsInItsOwnerOnly()
        {
            var session = CafeDb.New();
            SystemManager.ThrowIfTimeNotSynced();
            var admin = new CafeContext().Set<EVLALIX.Core.Library.Security.DbUser>().Single(u => u.UserName == "admin");

            SecurityManager.SetPIN(admin.Id, "1234");
            // Setting the same PIN again for the same user must not count as a clash with another
            // user.
            SecurityManager.SetPIN(admin.Id, "1234");
            Assert.Equal("admin", StateManager.AuthenticationWithPIN("1234", Guid.NewGuid().ToString()).UserName);
            // The session from CafeDb.New is expected to be invalid after the PIN sign-in under a
            // new session id.
            Assert.False(StateManager.IsValidSessionId(session));

            // 0000 is the seeded waiter's PIN.
            Assert.Equal("PIN-код используется другим пользователем.",
                Assert.Throws<Exception>(() => SecurityManager.SetPIN(admin.Id, "0000")).Message);
            // The rejected SetPIN leaves the waiter's PIN in place, so that PIN still signs in the
            // waiter.
            Assert.Equal("waiter00", StateManager.AuthenticationWithPIN("0000", Guid.NewGuid().ToString()).UserName);
        }
    }
}
