/*
 * Decodes base64 PDF content and writes it to "Ofd\<number>.pdf" relative to the current working
 * directory. The folder is created if needed. A file with the same number is overwritten, and the
 * relative path is returned.
 */
using System;
using System.IO;

namespace ZalneVo.Ofd.Services
{
    public static class Base64ToPdf
    {
        public static string SaveToFile(string base64Content, string number)
        {
            string dir = "Ofd";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            string fileName = dir + "\\" + number + ".pdf";

            var pdfBytes = Convert.FromBase64String(base64Content);
            File.WriteAllBytes(fileName, pdfBytes);

            return fileName;
        }
    }
}
