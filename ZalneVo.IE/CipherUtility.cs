/*
 * Encrypts and decrypts with any SymmetricAlgorithm that has a parameterless constructor, deriving
 * both key and IV from a password and salt through Rfc2898DeriveBytes. The byte overloads return
 * raw ciphertext, while the string overloads encode text as UTF-16 and carry the ciphertext as
 * Base64. Each Decrypt only undoes output from the matching Encrypt called with the same T,
 * password and salt, because only then are the same key and IV derived.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZalneVo.IE
{
    public class CipherUtility
    {
        public static byte[] Encrypt<T>(byte[] message, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            // The salt string becomes bytes through UTF-16, so the same text always gives the same
            // salt bytes.
            var key = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
            var algorithm = new T();
            // KeySize and BlockSize are in bits, and shifting by three turns them into bytes: for
            // KeySize 256 and BlockSize 128 this takes 32 key bytes, then the next 16 bytes of the
            // same derived stream as the IV, so swapping these two calls would change both values.
            var rgbKey = key.GetBytes(algorithm.KeySize >> 3);
            var rgbIV = key.GetBytes(algorithm.BlockSize >> 3);
            var transform = algorithm.CreateEncryptor(rgbKey, rgbIV);
            using (var buffer = new MemoryStream())
            {
                using (var stream = new CryptoStream(buffer, transform, CryptoStreamMode.Write))
                {
                    stream.Write(message, 0, message.Length);
                    // FlushFinalBlock writes the last padded block, and the buffer is read only
                    // after the CryptoStream is disposed so that this block is included.
                    stream.FlushFinalBlock();
                }
                return buffer.ToArray();
            }
        }

        public static byte[] Decrypt<T>(byte[] message, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            var key = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
            var algorithm = new T();
            var rgbKey = key.GetBytes(algorithm.KeySize >> 3);
            var rgbIV = key.GetBytes(algorithm.BlockSize >> 3);
            var transform = algorithm.CreateDecryptor(rgbKey, rgbIV);
            using (var buffer = new MemoryStream())
            {
                using (var stream = new CryptoStream(buffer, transform, CryptoStreamMode.Write))
                {
                    stream.Write(message, 0, message.Length);
                    stream.FlushFinalBlock();
                }
                return buffer.ToArray();
            }
        }

        public static string Encrypt<T>(string value, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            var key = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
            var algorithm = new T();
            byte[] rgbKey = key.GetBytes(algorithm.KeySize >> 3);
            byte[] rgbIV = key.GetBytes(algorithm.BlockSize >> 3);
            var transform = algorithm.CreateEncryptor(rgbKey, rgbIV);
            using (var buf = new MemoryStream())
            {
                // Disposing the writer also disposes the CryptoStream, which writes the final
                // padded block before buf is read below.
                using (var stm = new StreamWriter(new CryptoStream(buf, transform, CryptoStreamMode.Write), Encoding.Unicode))
                {
                    stm.Write(value);
                }
                return System.Convert.ToBase64String(buf.ToArray());
            }
        }

        public static string Decrypt<T>(string text, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            var key = new Rfc2898DeriveBytes(password, Encoding.Unicode.GetBytes(salt));
            var algorithm = new T();
            byte[] rgbKey = key.GetBytes(algorithm.KeySize >> 3);
            byte[] rgbIV = key.GetBytes(algorithm.BlockSize >> 3);
            var transform = algorithm.CreateDecryptor(rgbKey, rgbIV);
            using (var buf = new MemoryStream(System.Convert.FromBase64String(text)))
            {
                return new StreamReader(new CryptoStream(buf, transform, CryptoStreamMode.Read), Encoding.Unicode).ReadToEnd();
            }
        }
    }
}
