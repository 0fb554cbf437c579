/*
 * Holds the application's settings as static properties, loads and saves them through
 * SettingManager, and keeps the encrypted database connection string in a file. The connection
 * string has to be loaded first, because every SettingManager call opens a CafeContext built from
 * AppSettings.ConnectionString. LoadAppSettings reads each property from the settings table and
 * falls back to a default when a key is missing or does not parse. SaveAppSettings writes each
 * property back as text. The logo is kept as Base64 text, converted by ImageToString and
 * StringToImage.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using Evlalix.Cafe.Core.Helpers;
using Evlalix.Cafe.Core.Settings;
using EVLALIX.Core.Library;

#endregion

namespace Evlalix.Cafe.Core
{
    /// <summary>
    /// Every member is static, so there is one shared set of values per process, and until
    /// LoadAppSettings runs they hold their C# defaults.
    /// </summary>
    public class AppSettings
    {
        [DisplayName("Автоматическое обновление столов")]
        public static bool AutoUpdateTables { get; set; }
        /// <summary>
        /// Starts as true, so full-screen mode holds even before LoadAppSettings runs, which also
        /// uses true as its fallback.
        /// </summary>
        [DisplayName("Полноэкранный режим")]
        public static bool FullScreenMode { get; set; } = true;
        [DisplayName("Распечатать чек при оплате")]
        public static bool PrintChequeOnPayment { get; set; }
        [DisplayName("Распечатать заказ по цехам")]
        public static bool PrintChequeItemOnAdding { get; set; }
        [DisplayName("Распечатать заказ по цехам при отмены")]
        public static bool PrintChequeItemOnCancelling { get; set; }
        [DisplayName("Тип принтера")]
        public static int PrinterType { get; set; }
        [DisplayName("Текст в чеке")]
        public static string ChequeFooter { get; set; }
        public static Image ClientLogo { get; set; }
        public static int FoodCategorySplitterLocationX { get; set; }
        /// <summary>
        /// CashierId and MaxDiscountPercentage are nullable, but LoadAppSettings fills them from
        /// GetIntByKey, which returns 0 when the key is absent, so after loading they are never
        /// null.
        /// </summary>
        public static int? CashierId { get; set; }
        public static int? MaxDiscountPercentage { get; set; }
        public static bool PrintQrCode { get; set; }
        public static string QrCodeText { get; set; }
        public static int RoundingPrecision { get; set; }
        public static bool UseSecondDisplay { get; set; }
        public static string SecondDisplayName { get; set; }
        public static string SecondDisplayImagesFolder { get; set; }
        /// <summary>
        /// Each getter opens its own CafeContext and runs its own query, so this makes one database
        /// round trip per setting, and ConnectionString must already be set.
        /// </summary>
        public static void LoadAppSettings()
        {
            AutoUpdateTables = SettingManager.GetBoolByKey("AutoUpdateTables");
            FullScreenMode = SettingManager.GetBoolByKey("FullScreenMode", true);
            PrintChequeOnPayment = SettingManager.GetBoolByKey("PrintChequeOnPayment");
            PrintChequeItemOnAdding = SettingManager.GetBoolByKey("PrintChequeItemOnAdding");
            PrintChequeItemOnCancelling = SettingManager.GetBoolByKey("PrintChequeItemOnCancelling");
            PrinterType = SettingManager.GetIntByKey("PrinterType");
            ChequeFooter = SettingManager.GetStringByKey("ChequeFooter", "<center>СПАСИБО! ЖДЁМ ВАС СНОВА!<center/>");
            // The splitter position and cashier are stored per workstation: the machine name is
            // appended to the key, so two tills sharing one database keep separate values, e.g.
            // FoodCategorySplitterLocationX_TILL1.
            FoodCategorySplitterLocationX = SettingManager.GetIntByKey("FoodCategorySplitterLocationX_" + Environment.MachineName);
            CashierId = SettingManager.GetIntByKey("CashierId_" + Environment.MachineName);
            MaxDiscountPercentage = SettingManager.GetIntByKey("MaxDiscountPercentage");
            // An empty or whitespace logo value becomes null through StringToImage. Any other
            // value must be valid Base64 of an image, or loading throws.
            ClientLogo = StringToImage(SettingManager.GetStringByKey("ClientLogo", ""));
            PrintQrCode = SettingManager.GetBoolByKey("PrintQrCode");
            // The default text carries a {0} format placeholder.
            QrCodeText = SettingManager.GetStringByKey("QrCodeText", "https://telegram.me/example_bot?start={0}");

            UseSecondDisplay = SettingManager.GetBoolByKey("UseSecondDisplay");
            SecondDisplayName = SettingManager.GetStringByKey("SecondDisplayName", "");
            SecondDisplayImagesFolder = SettingManager.GetStringByKey("SecondDisplayImagesFolder", "");
            RoundingPrecision = SettingManager.GetIntByKey("RoundingPrecision");
            // RoundingPrecision is also copied into the library-level AppSettings. Within this
            // class only this method makes that copy, so a value changed and saved here reaches
            // the library only on the next load.
            Evlalix.Cafe.Library.AppSettings.RoundingPrecision = RoundingPrecision;
        }

        /// <summary>
        /// Each value goes through SettingManager.Save(string, object), which stores
        /// value.ToString() and commits one row per key. Every property passed here must therefore
        /// be non-null, except the logo, which ImageToString turns into text first.
        /// </summary>
        public static void SaveAppSettings()
        {
            SettingManager.Save("AutoUpdateTables", AutoUpdateTables);
            SettingManager.Save("FullScreenMode", FullScreenMode);
            SettingManager.Save("PrintChequeOnPayment", PrintChequeOnPayment);
            SettingManager.Save("PrintChequeItemOnAdding", PrintChequeItemOnAdding);
            SettingManager.Save("PrintChequeItemOnCancelling", PrintChequeItemOnCancelling);
            SettingManager.Save("PrinterType", PrinterType);
            // Uses the same machine-name suffix as LoadAppSettings, so each workstation reads back
            // only its own value.
            SettingManager.Save("FoodCategorySplitterLocationX_" + Environment.MachineName, FoodCategorySplitterLocationX);
            SettingManager.Save("CashierId_" + Environment.MachineName, CashierId);
            SettingManager.Save("MaxDiscountPercentage", MaxDiscountPercentage);
            SettingManager.Save("ChequeFooter", ChequeFooter);
            // A null logo is saved as an empty string, which LoadAppSettings turns back into null.
            SettingManager.Save("ClientLogo", ImageToString(ClientLogo));
            SettingManager.Save("PrintQrCode", PrintQrCode);
            SettingManager.Save("QrCodeText", QrCodeText);

            SettingManager.Save("UseSecondDisplay", UseSecondDisplay);
            SettingManager.Save("SecondDisplayName", SecondDisplayName);
            SettingManager.Save("SecondDisplayImagesFolder", SecondDisplayImagesFolder);
            SettingManager.Save("RoundingPrecision", RoundingPrecision);
        }

        /// <summary>
        /// Backing field for ConnectionString. CafeContext passes this value to its base
        /// constructor through the property.
        /// </summary>
        private static string _connectionString;

        /// <summary>
        /// The setter also updates EVLALIXContext.CONNECTION_STRING, so both contexts use the same
        /// database.
        /// </summary>
        public static string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value;
                EVLALIXContext.CONNECTION_STRING = value;
            }
        }

        /// <summary>
        /// A relative name resolved against Environment.CurrentDirectory, so the working directory,
        /// not the executable's folder, decides which file is read and written.
        /// </summary>
        private static readonly string _connectionStringFileName = "zalnevo.cs";

        /// <summary>
        /// Reads zalnevo.cs from the current directory, joins its lines with no separators, then
        /// decrypts the result; a missing file throws.
        /// </summary>
        public static void LoadConnectionString()
        {
            try
            {
                var strPath = Path.Combine(Environment.CurrentDirectory, _connectionStringFileName);

                if (!File.Exists(strPath))
                {
                    throw new Exception("Файл настроек не найден");
                }

                // ReadLine strips the line breaks and the pieces are appended back to back, so
                // ciphertext wrapped over several lines is reassembled into one string before
                // decryption.
                var stringBuilder = new StringBuilder();
                var streamReader = new StreamReader(strPath);
                while (!streamReader.EndOfStream)
                {
                    stringBuilder.Append(streamReader.ReadLine());
                }

                streamReader.Close();
                // If decryption throws, the exception leaves through the rethrowing catch blocks
                // before the assignment, so the previous ConnectionString stays unchanged.
                ConnectionString = Crypt.DecryptRijndael(stringBuilder.ToString());
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static void SaveConnectionString()
        {
            try
            {
                // Append is false, so the file is overwritten. The encrypted text goes out in a
                // single Write, which LoadConnectionString reads back by joining lines.
                var writer = new StreamWriter(Path.Combine(Environment.CurrentDirectory, _connectionStringFileName), false);
                writer.Write(Crypt.EncryptRijndael(ConnectionString));
                writer.Close();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saving in the image's RawFormat keeps its original encoding rather than converting it.
        /// </summary>
        public static string ImageToString(Image image)
        {
            if (image == null)
            {
                return string.Empty;
            }
            var memoryStream = new MemoryStream();
            image.Save(memoryStream, image.RawFormat);
            return Convert.ToBase64String(memoryStream.ToArray());
        }

        public static Image StringToImage(string base64String)
        {
            if (string.IsNullOrWhiteSpace(base64String))
            {
                return null;
            }
            // The MemoryStream is not disposed, as Image.FromStream requires: a GDI+ image keeps
            // reading from its stream while it lives.
            var ms = new MemoryStream(Convert.FromBase64String(base64String));
            return Image.FromStream(ms);
        }
    }
}
