/*
 * Generates six-digit numeric passwords from a cryptographic random source, and hashes and
 * verifies passwords with PBKDF2 (Rfc2898DeriveBytes) using a random 16-byte salt. HashPassword
 * packs a zero marker byte, the salt and a 32-byte subkey into 49 bytes and Base64-encodes them.
 * VerifyHashedPassword reads that same layout back, derives a subkey again with the stored salt
 * and compares the two.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EVLALIX.Core.Managers
{
	internal class PasswordManager
	{
		private const int PBKDF2IterCount = 1000;

		private const int PBKDF2SubkeyLength = 32;

		private const int SaltSize = 16;

		private static string CreatePassword(int length)
		{
			string validChars = "1234567890";
			string password = "";
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				byte[] buffer = new byte[1];
				// Bytes of 250 or more are drawn again, so each of the ten characters maps to
				// exactly 25 byte values; for example, byte 237 gives index 7, the character '8'.
				while (0 < length--)
				{
					do
					{
						random.GetBytes(buffer);
					}
					while (buffer[0] >= 250);
					password += validChars[buffer[0] % validChars.Length];
				}
			}
			return password;
		}

		internal static string GeneratePassword()
		{
			return PasswordManager.CreatePassword(6);
		}

		internal static string HashPassword(string password)
		{
			byte[] salt;
			byte[] subkey;
			using (Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, SaltSize, PBKDF2IterCount))
			{
				salt = rfc2898DeriveBytes.Salt;
				subkey = rfc2898DeriveBytes.GetBytes(PBKDF2SubkeyLength);
			}
			// Byte 0 stays zero as a format marker, bytes 1 to 16 hold the salt and bytes 17 to 48
			// the subkey, which Base64 encodes as 68 characters.
			byte[] outputBytes = new byte[49];
			Buffer.BlockCopy(salt, 0, outputBytes, 1, SaltSize);
			Buffer.BlockCopy(subkey, 0, outputBytes, 17, PBKDF2SubkeyLength);
			return Convert.ToBase64String(outputBytes);
		}

		internal static bool VerifyHashedPassword(string hashedPassword, string password)
		{
			bool isValid;
			try
			{
				byte[] hashedPasswordBytes = Convert.FromBase64String(hashedPassword);
				if (hashedPasswordBytes.Length != 49 || hashedPasswordBytes[0] != 0)
				{
					isValid = false;
				}
				else
				{
					byte[] salt = new byte[SaltSize];
					Buffer.BlockCopy(hashedPasswordBytes, 1, salt, 0, SaltSize);
					byte[] storedSubkey = new byte[PBKDF2SubkeyLength];
					Buffer.BlockCopy(hashedPasswordBytes, 17, storedSubkey, 0, PBKDF2SubkeyLength);
					byte[] generatedSubkey;
					using (Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, salt, PBKDF2IterCount))
					{
						generatedSubkey = rfc2898DeriveBytes.GetBytes(PBKDF2SubkeyLength);
					}
					isValid = storedSubkey.SequenceEqual(generatedSubkey);
				}
			}
			catch
			{
				// Malformed Base64, a null argument or any other failure makes the check return
				// false instead of throwing.
				isValid = false;
			}
			return isValid;
		}
	}
}
