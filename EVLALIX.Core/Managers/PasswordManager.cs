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
			string text = "1234567890";
			string text2 = "";
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				byte[] buffer = new byte[1];
				while (0 < length--)
				{
					do
					{
						random.GetBytes(buffer);
					}
					while (buffer[0] >= 250);
					text2 += text[buffer[0] % text.Length];
				}
			}
			return text2;
		}

		internal static string GeneratePassword()
		{
			return PasswordManager.CreatePassword(6);
		}

		internal static string HashPassword(string password)
		{
			byte[] salt;
			byte[] array;
			using (Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, 16, 1000))
			{
				salt = rfc2898DeriveBytes.Salt;
				array = rfc2898DeriveBytes.GetBytes(32);
			}
			byte[] array2 = new byte[49];
			Buffer.BlockCopy(salt, 0, array2, 1, 16);
			Buffer.BlockCopy(array, 0, array2, 17, 32);
			return Convert.ToBase64String(array2);
		}

		internal static bool VerifyHashedPassword(string hashedPassword, string password)
		{
			bool flag;
			try
			{
				byte[] array = Convert.FromBase64String(hashedPassword);
				if (array.Length != 49 || array[0] != (byte)0)
				{
					flag = false;
				}
				else
				{
					byte[] array2 = new byte[16];
					Buffer.BlockCopy(array, 1, array2, 0, 16);
					byte[] array3 = new byte[32];
					Buffer.BlockCopy(array, 17, array3, 0, 32);
					byte[] bytes;
					using (Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(password, array2, 1000))
					{
						bytes = rfc2898DeriveBytes.GetBytes(32);
					}
					flag = array3.SequenceEqual(bytes);
				}
			}
			catch
			{
				flag = false;
			}
			return flag;
		}
	}
}
