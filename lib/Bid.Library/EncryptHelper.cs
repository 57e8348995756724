using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Bid.Library
{
	/// <summary>
	/// DES stream encryption with an 8-character key, and MD5 digests.
	/// </summary>
	public static class EncryptHelper
	{
		private const string PasswordChars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";

		/// <summary>
		/// A random 8-character DES key.
		/// </summary>
		public static string CreateDesPassword()
		{
			var bytes = new byte[8];
			using (var rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(bytes);
			}
			var sb = new StringBuilder(8);
			foreach (byte b in bytes)
				sb.Append(PasswordChars[b % PasswordChars.Length]);
			return sb.ToString();
		}

		/// <summary>
		/// Encrypts source from its current position into target. Returns 1 on success, 0 on failure.
		/// </summary>
		public static int EncryptStreamByDes(Stream source, Stream target, string key)
		{
			return TransformByDes(source, target, key, true, CipherMode.CBC);
		}

		/// <summary>
		/// Decrypts source from its current position into target. Returns 1 on success, 0 on failure (e.g. a wrong key).
		/// </summary>
		public static int DecryptStreamByDes(Stream source, Stream target, string key)
		{
			return TransformByDes(source, target, key, false, CipherMode.CBC);
		}

		internal static int TransformByDes(Stream source, Stream target, string key, bool encrypt, CipherMode mode)
		{
			try
			{
				using (var des = new DESCryptoServiceProvider())
				{
					des.Mode = mode;
					des.Padding = PaddingMode.PKCS7;
					des.Key = des.IV = Encoding.ASCII.GetBytes(key);
					using (var transform = encrypt ? des.CreateEncryptor() : des.CreateDecryptor())
					{
						// The crypto stream reads the source; it is not disposed so both streams stay open.
						var crypto = new CryptoStream(source, transform, CryptoStreamMode.Read);
						crypto.CopyTo(target);
						target.Flush();
					}
				}
				return 1;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// Hex MD5 of the whole stream (a seekable stream is read from its start).
		/// </summary>
		public static string GetMd5FromStream(Stream stream)
		{
			if (stream.CanSeek)
				stream.Seek(0, SeekOrigin.Begin);
			using (var md5 = MD5.Create())
			{
				return ToHex(md5.ComputeHash(stream));
			}
		}

		public static string GetMd5FromFile(string path)
		{
			using (var stream = File.OpenRead(path))
			{
				return GetMd5FromStream(stream);
			}
		}

		private static string ToHex(byte[] bytes)
		{
			var sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}
