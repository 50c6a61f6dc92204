using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FENNOLIN.Secure
{
	/// <summary>
	/// Encrypts and decrypts stored strings (passwords, paths, tokens) with a control key:
	/// AES-256 with a key derived from the control key and a random salt and IV, in Base64.
	/// A value that is not Base64 throws FormatException; a wrong key or a damaged value throws
	/// CryptographicException.
	/// </summary>
	public static class InfoSecure
	{
		private const string DefaultControl = "FENNOLIN.Secure";

		public static string GARTEVIOEncrypt(string plainText)
		{
			return GARTEVIOEncrypt(plainText, DefaultControl);
		}

		public static string GARTEVIODecrypt(string cipherText)
		{
			return GARTEVIODecrypt(cipherText, DefaultControl);
		}

		public static string GARTEVIOEncrypt(string plainText, string control)
		{
			return Convert.ToBase64String(ObjSecure.Encrypt(Encoding.UTF8.GetBytes(plainText ?? string.Empty), control));
		}

		public static string GARTEVIODecrypt(string cipherText, string control)
		{
			return Encoding.UTF8.GetString(ObjSecure.Decrypt(Convert.FromBase64String(cipherText), control));
		}
	}

	/// <summary>
	/// Encrypts and decrypts whole files' bytes with a file key.
	/// </summary>
	public static class FileSecure
	{
		public static byte[] EncryptFile(byte[] content, string fileKey)
		{
			return ObjSecure.Encrypt(content, fileKey);
		}

		public static byte[] DecryptFile(byte[] content, string fileKey)
		{
			return ObjSecure.Decrypt(content, fileKey);
		}
	}

	/// <summary>
	/// The cipher under InfoSecure and FileSecure: salt (16 bytes), IV (16 bytes), then the
	/// AES-CBC cipher text.
	/// </summary>
	public static class ObjSecure
	{
		private const int SaltSize = 16;

		public static byte[] Encrypt(byte[] content, string control)
		{
			byte[] salt = new byte[SaltSize];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
			using (Aes aes = CreateAes(control, salt))
			using (MemoryStream ms = new MemoryStream())
			{
				aes.GenerateIV();
				ms.Write(salt, 0, salt.Length);
				ms.Write(aes.IV, 0, aes.IV.Length);
				using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
					cs.Write(content, 0, content.Length);
				return ms.ToArray();
			}
		}

		public static byte[] Decrypt(byte[] content, string control)
		{
			if (content == null || content.Length < SaltSize + 16)
				throw new CryptographicException("The value is too short to be encrypted.");
			byte[] salt = new byte[SaltSize];
			Buffer.BlockCopy(content, 0, salt, 0, SaltSize);
			using (Aes aes = CreateAes(control, salt))
			{
				byte[] iv = new byte[16];
				Buffer.BlockCopy(content, SaltSize, iv, 0, iv.Length);
				aes.IV = iv;
				using (ICryptoTransform dec = aes.CreateDecryptor())
					return dec.TransformFinalBlock(content, SaltSize + 16, content.Length - SaltSize - 16);
			}
		}

		private static Aes CreateAes(string control, byte[] salt)
		{
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(control ?? string.Empty, salt, 10000))
				aes.Key = kdf.GetBytes(32);
			return aes;
		}
	}
}
