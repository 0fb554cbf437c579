/*
 * Turns a string into Base64 ciphertext and back with Rijndael in CBC mode. Both methods derive a
 * 32-byte key from the same pass phrase, salt, hash name and iteration count through
 * PasswordDeriveBytes, and both use the same IV. Text from EncryptRijndael therefore decrypts only
 * while those constants match in both methods, and changing one side makes every stored value
 * unreadable.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Evlalix.Cafe.Core.Helpers
{
    public class Crypt
    {
        public static string EncryptRijndael(string plainText)
        {
            string passPhrase = "<pass-phrase>"; // can be any string
            string saltValue = "<salt-value>"; // can be any string
            string hashAlgorithm = "SHA1"; // can be "MD5"
            int passwordIterations = 2; // can be any number
            string initVector = "@1B2c2D4e5F6g7H8"; // must be 16 bytes
            int keySize = 256; // can be 192 or 128
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            // A null plainText makes GetBytes throw ArgumentNullException before any encryption
            // happens.
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            // 256 / 8 gives a 32-byte key. The IV must be 16 bytes because it has to equal
            // Rijndael's default 128-bit block size.
            var keyBytes = password.GetBytes(keySize / 8);
            // RijndaelManaged pads with PKCS7 by default, so output is always whole blocks: a
            // 5-byte plaintext becomes one 16-byte block, which is 24 Base64 characters.
            var symmetricKey = new RijndaelManaged();

            symmetricKey.Mode = CipherMode.CBC;
            var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            using (var memoryStream = new MemoryStream())
            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the padded last block; reading memoryStream before it
                // would lose the tail of the ciphertext.
                cryptoStream.FlushFinalBlock();
                var cipherTextBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                return Convert.ToBase64String(cipherTextBytes);
            }
        }
        public static string DecryptRijndael(string cipherText)
        {
            string passPhrase = "<pass-phrase>"; // can be any string
            string saltValue = "<salt-value>"; // can be any string
            string hashAlgorithm = "SHA1"; // can be "MD5"
            int passwordIterations = 2; // can be any number
            string initVector = "@1B2c2D4e5F6g7H8"; // must be 16 bytes
            int keySize = 256; // can be 192 or 128
            var initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            var saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            // Malformed Base64 throws FormatException here. A different key or damaged ciphertext
            // shows up later as a CryptographicException when the padding is checked.
            var cipherTextBytes = Convert.FromBase64String(cipherText);
            var password = new PasswordDeriveBytes(passPhrase, saltValueBytes, hashAlgorithm, passwordIterations);
            var keyBytes = password.GetBytes(keySize / 8);
            var symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
            using (var memoryStream = new MemoryStream(cipherTextBytes))
            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
            {
                // Plaintext is never longer than its padded ciphertext, so a buffer of
                // cipherTextBytes.Length is always large enough.
                var plainTextBytes = new byte[cipherTextBytes.Length];
                int decryptedByteCount = 0, readCount;
                // Read may return fewer bytes than asked for, so the loop keeps a running count
                // until Read returns 0, and only that many bytes are decoded.
                while ((readCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                    decryptedByteCount += readCount;
                memoryStream.Close();
                cryptoStream.Close();
                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
            }
        }
    }
}
