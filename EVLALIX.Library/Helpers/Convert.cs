/*
 * Static helpers that move images between file paths, byte arrays and System.Drawing Image
 * objects, and that reshape text: casing, pulling out digits, and transliterating between Latin
 * and Cyrillic spelling (including the letters ў, ғ, қ and ҳ). A path is opened as an Image and
 * encoded to bytes, either by ImageConverter or by a PNG save into a MemoryStream. Bytes are
 * decoded back through Image.FromStream. NormalizeToDigits passes its cleaned text to
 * GetOnlyDigits. The two transliteration methods are separate chains of StringBuilder.Replace
 * calls whose order decides the result, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace EVLALIX.Library.Helpers
{
    /// <summary>
    /// Inside the EVLALIX.Library.Helpers namespace an unqualified Convert resolves to this class,
    /// so System.Convert has to be written in full there.
    /// </summary>
    public class Convert
    {
        /// <summary>
        /// Returns the file's bytes exactly as stored, with no decoding, so the format stays
        /// whatever the file holds and a file that is not an image is read without complaint.
        /// </summary>
        public static byte[] ImageToByteArrayFromFilePath(string imagefilePath)
        {
            return File.ReadAllBytes(imagefilePath);
        }

        /// <summary>
        /// Image.FromFile keeps the file locked until the image is disposed, so it is disposed as
        /// soon as its bytes are taken.
        /// </summary>
        public static byte[] ImageToByteArray(string imagefilePath)
        {
            using (Image image = Image.FromFile(imagefilePath))
                return ImageToByteArraybyImageConverter(image);
        }

        /// <summary>
        /// ImageConverter decides the byte layout itself; unlike ImageToByteArraybyMemoryStream, no
        /// output format is named here.
        /// </summary>
        public static byte[] ImageToByteArraybyImageConverter(Image image)
        {
            ImageConverter converter = new ImageConverter();

            return (byte[])converter.ConvertTo(image, typeof(byte[]));
        }

        /// <summary>
        /// Opens and disposes the image the same way as ImageToByteArray, but the bytes come from
        /// re-encoding as PNG, so a JPEG file, for example, comes back as PNG bytes rather than its
        /// stored ones.
        /// </summary>
        public static byte[] ImageToByteArray2(string imagefilePath)
        {
            using (Image image = Image.FromFile(imagefilePath))
                return ImageToByteArraybyMemoryStream(image);
        }

        /// <summary>
        /// Encodes to PNG whatever the image's source format; ToArray copies only the written
        /// length, not the stream's spare capacity.
        /// </summary>
        public static byte[] ImageToByteArraybyMemoryStream(Image image)
        {
            MemoryStream ms = new MemoryStream();

            image.Save(ms, ImageFormat.Png);

            return ms.ToArray();
        }

        /// <summary>
        /// The stream is not disposed here: an Image built by Image.FromStream keeps reading from
        /// its stream, so the stream has to live as long as the returned image.
        /// </summary>
        public static Image ByteArrayToImagebyMemoryStream(byte[] imageByte)
        {
            MemoryStream ms = new MemoryStream(imageByte);

            return Image.FromStream(ms);
        }

        /// <summary>
        /// Decodes the bytes into an Image, writes it to imagefilePath through Image.Save(string),
        /// and disposes the image once it is saved.
        /// </summary>
        public static void ByteArrayToImageFilebyMemoryStream(byte[] imageByte, string imagefilePath)
        {
            MemoryStream ms = new MemoryStream(imageByte);

            using (Image image = Image.FromStream(ms))
                image.Save(imagefilePath);
        }

        /// <summary>
        /// Raises only the first character and lowers the rest, e.g. "hELLO wORLD" gives "Hello
        /// world"; null or "" come back unchanged.
        /// </summary>
        public static string FirstUpperOthersLower(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            if (text.Length > 1)
            {
                return string.Format("{0}{1}",
                   text[0].ToString().ToUpper(),
                   text.Substring(1).ToLower());
            }
            else
            {
                return text.ToUpper();
            }
        }

        /// <summary>
        /// Maps look-alike characters to digits, then keeps only digits. For example, " i0 o5 "
        /// trims to "i0 o5", loses the space and is uppercased to "I0O5". It then becomes "I005"
        /// and "1005", and GetOnlyDigits returns "1005". Any other letter is dropped, so "12L"
        /// yields "12".
        /// </summary>
        public static string NormalizeToDigits(string text)
        {
            Dictionary<char, char[]> mapDigits = new Dictionary<char, char[]>()
            {
                { '0', new []{ 'O', 'Q', 'D', 'C', 'О' }},
                { '1', new []{ 'I', '!' }},
            };

            // Uppercasing has to come before the replacements, because the look-alike table holds
            // only capital letters and '!'.
            text = text.Trim().Replace(" ", "").ToUpper();

            // No look-alike is listed under two digits, so the order in which the dictionary
            // yields its entries does not change the result.
            foreach (var map in mapDigits)
                foreach (var lookAlike in map.Value)
                    text = text.Replace(lookAlike, map.Key);

            return GetOnlyDigits(text);
        }

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only '0' to '9', so such digits from
        /// other scripts pass through as they are; text with no digits gives an empty string.
        /// </summary>
        public static string GetOnlyDigits(string text)
        {
            string digits = string.Empty;

            foreach (char character in text)
                if (char.IsDigit(character))
                    digits += character.ToString();

            return digits;
        }

        /// <summary>
        /// Replaces in place step by step, so each step sees the output of the ones before it.
        /// Pairs and apostrophe forms are replaced before single letters; otherwise "sh" would
        /// first become "с" plus "ҳ". For example, "shahar" becomes "шahar" and then "шаҳар".
        /// Characters with no rule, such as w and x in either case, digits and punctuation, stay
        /// unchanged.
        /// </summary>
        public static string LatinToCyrillic(string latinText, bool autoCorrect = true)
        {
            StringBuilder text = new StringBuilder(latinText);

            // The apostrophe pairs must run before the bare apostrophe rule below, or "o'" would
            // end as "о" followed by "ъ".
            text = text.Replace("O'", "Ў");
            text = text.Replace("o'", "ў");
            text = text.Replace("G'", "Ғ");
            text = text.Replace("g'", "ғ");

            // Any apostrophe or acute accent left after the pairs above becomes ъ.
            text = text.Replace("'", "ъ");
            text = text.Replace("´", "ъ");

            // With autoCorrect on, a lowercase e that starts the text or follows a space becomes э
            // instead of the е it would otherwise get; an e anywhere else is left for the
            // single-letter pass.
            if (autoCorrect)
            {
                // Replace with start 0 and count 1 looks only at the first character; the length
                // check skips text of one character, so a lone "e" still ends as е.
                if (text.Length > 1)
                    text = text.Replace("e", "э", 0, 1);

                text = text.Replace(" e", " э");
            }

            // These pairs must precede the single-letter pass, which would otherwise turn "yo"
            // into "йо". Only the listed case mixes are matched, so "yO", for instance, ends as
            // "йО".
            text = text.Replace("yo", "ё");
            text = text.Replace("Yo", "Ё");
            text = text.Replace("YO", "Ё");

            text = text.Replace("Yu", "Ю");
            text = text.Replace("YU", "Ю");

            // Lowercase "ye" becomes е wherever it appears.
            text = text.Replace("ye", "е");
            // Capital "Ye" becomes Е only within the first two characters (when the text is longer
            // than two) or after a space; elsewhere, and in a text that is just "Ye", it ends as
            // "Йе".
            if (text.Length > 2)
                text = text.Replace("Ye", "Е", 0, 2);

            text = text.Replace(" Ye", " Е");

            text = text.Replace("yu", "ю");
            text = text.Replace("ya", "я");
            text = text.Replace("Ya", "Я");
            text = text.Replace("YA", "Я");
            // Runs before the single letters s, c and h, each of which has its own rule below.
            text = text.Replace("sh", "ш");
            text = text.Replace("ch", "ч");
            text = text.Replace("Sh", "Ш");
            text = text.Replace("Ch", "Ч");
            text = text.Replace("SH", "Ш");
            text = text.Replace("CH", "Ч");

            // Lowercase letters one at a time, once every pair is gone; c and s both give с, so
            // the two cannot be told apart afterwards.
            text = text.Replace("a", "а");
            text = text.Replace("b", "б");
            text = text.Replace("c", "с");
            text = text.Replace("d", "д");
            text = text.Replace("e", "е");
            text = text.Replace("f", "ф");
            text = text.Replace("g", "г");
            text = text.Replace("h", "ҳ");
            text = text.Replace("i", "и");
            text = text.Replace("j", "ж");
            text = text.Replace("k", "к");
            text = text.Replace("l", "л");
            text = text.Replace("m", "м");
            text = text.Replace("n", "н");
            text = text.Replace("o", "о");
            text = text.Replace("p", "п");
            text = text.Replace("q", "қ");
            text = text.Replace("r", "р");
            text = text.Replace("s", "с");
            text = text.Replace("t", "т");
            text = text.Replace("u", "у");
            text = text.Replace("v", "в");
            text = text.Replace("y", "й");
            text = text.Replace("z", "з");

            // Applies the same start-or-after-space rule to capital E, ahead of the uppercase
            // pass, so such an E ends as Э rather than Е.
            if (autoCorrect)
            {
                if (text.Length > 1)
                    text = text.Replace("E", "Э", 0, 1);

                text = text.Replace(" E", " Э");
            }
            text = text.Replace("A", "А");
            text = text.Replace("B", "Б");
            text = text.Replace("C", "С");
            text = text.Replace("D", "Д");
            text = text.Replace("E", "Е");
            text = text.Replace("F", "Ф");
            text = text.Replace("G", "Г");
            text = text.Replace("H", "Ҳ");
            text = text.Replace("I", "И");
            text = text.Replace("J", "Ж");
            text = text.Replace("K", "К");
            text = text.Replace("L", "Л");
            text = text.Replace("M", "М");
            text = text.Replace("N", "Н");
            text = text.Replace("O", "О");
            text = text.Replace("P", "П");
            text = text.Replace("Q", "Қ");
            text = text.Replace("R", "Р");
            text = text.Replace("S", "С");
            text = text.Replace("T", "Т");
            text = text.Replace("U", "У");
            text = text.Replace("V", "В");
            text = text.Replace("Y", "Й");
            text = text.Replace("Z", "З");

            return text.ToString();
        }

        /// <summary>
        /// Every source letter is Cyrillic and every replacement is Latin or an apostrophe, so no
        /// replacement can create a match for a later one, and the order of the chain has no
        /// effect. Some letters turn into two characters (ш to sh, ё to yo, ў to o') and capitals
        /// into title case (Ш to Sh); ь is dropped. Both ц and с give s, and both е and э give e,
        /// so a round trip through LatinToCyrillic need not restore the text. For example, "ШАҲАР"
        /// becomes "ShAHAR".
        /// </summary>
        public static string CyrillicToLatin(string cyrillicText)
        {
            StringBuilder text = new StringBuilder(cyrillicText);

            return text.Replace("й", "y")
                .Replace("ц", "s")
                .Replace("у", "u")
                .Replace("к", "k")
                .Replace("е", "e")
                .Replace("н", "n")
                .Replace("г", "g")
                .Replace("ш", "sh")
                .Replace("ў", "o'")
                .Replace("з", "z")
                .Replace("х", "x")
                .Replace("ъ", "'")
                .Replace("ь", "")
                .Replace("ё", "yo")
                .Replace("ф", "f")
                .Replace("қ", "q")
                .Replace("в", "v")
                .Replace("а", "a")
                .Replace("п", "p")
                .Replace("р", "r")
                .Replace("о", "o")
                .Replace("л", "l")
                .Replace("д", "d")
                .Replace("ж", "j")
                .Replace("э", "e")
                .Replace("я", "ya")
                .Replace("ч", "ch")
                .Replace("с", "s")
                .Replace("м", "m")
                .Replace("и", "i")
                .Replace("т", "t")
                .Replace("б", "b")
                .Replace("ю", "yu")
                .Replace("ҳ", "h")
                .Replace("ғ", "g'")
                .Replace("Й", "Y")
                .Replace("Ц", "S")
                .Replace("У", "U")
                .Replace("К", "K")
                .Replace("Е", "E")
                .Replace("Н", "N")
                .Replace("Г", "G")
                .Replace("Ш", "Sh")
                .Replace("Ў", "O'")
                .Replace("З", "Z")
                .Replace("Х", "X")
                .Replace("Ъ", "'")
                .Replace("Ь", "")
                .Replace("Ё", "Yo")
                .Replace("Ф", "F")
                .Replace("Қ", "Q")
                .Replace("В", "V")
                .Replace("А", "A")
                .Replace("П", "P")
                .Replace("Р", "R")
                .Replace("О", "O")
                .Replace("Л", "L")
                .Replace("Д", "D")
                .Replace("Ж", "J")
                .Replace("Э", "E")
                .Replace("Я", "Ya")
                .Replace("Ч", "Ch")
                .Replace("С", "S")
                .Replace("М", "M")
                .Replace("И", "I")
                .Replace("Т", "T")
                .Replace("Б", "B")
                .Replace("Ю", "Yu")
                .Replace("Ҳ", "H")
                .Replace("Ғ", "G'").ToString();
        }
    }
}
