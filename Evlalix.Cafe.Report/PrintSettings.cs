/*
 * Holds process-wide static print settings: logo, cafe name, cheque footer text and QR code
 * options, each with a default until assigned.
 */
namespace Evlalix.Cafe.Report
{
    public class PrintSettings
    {
        public static System.Drawing.Image Logo { get; set; }
        public static string Cafe { get; set; } = "ZalneVo";
        public static string ChequeFooter { get; set; } = "Ждем вас снова!";
        public static bool PrintQrCode { get; set; } = false;
        public static string QrCodeText { get; set; } = null;

    }
}
